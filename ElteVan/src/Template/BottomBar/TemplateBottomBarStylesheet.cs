/*
 * Provides the bottom-bar template's theme values by reading raw entries from the shared
 * TemplateStyleSerializer and converting them through AppStylesheet. AppStylesheet turns colour
 * keys into Colors and font keys into a family and attributes. Nothing is cached: every getter
 * reads the serializer on each access, so separate instances return the same values. A few values
 * are fixed in code instead of read, such as both margins and the bold badge font. Overlay colours
 * have their alpha scaled to 75 percent, and the depressed font colour to 50 percent.
 */
using Xamarin.Forms;

namespace ElteVan.Template.BottomBar
{
    public class TemplateBottomBarStylesheet
    {
        public TemplateBottomBarStylesheet()
        {
            // Every instance starts on the same shared serializer, so building a new stylesheet
            // per call costs only the object.
            this.Serializer = TemplateStyleSerializer.SharedSerializer;
        }

        /// <summary>
        /// The protected setter lets subclasses read from a different serializer.
        /// </summary>
        protected TemplateStyleSerializer Serializer { get; set; }

        public Color BackgroundColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(Serializer.BackgroundColor);
			}
		}

        public bool UpperCaseHeaderTitleText
        {
            get
            {
                return Serializer.UpperCaseHeaderTitleText;
            }
        }

        public Color DefaultActivityIndicator
		{
			get
			{
				return AppStylesheet.ColorFromKey(Serializer.DefaultActivityIndicator);
			}
		}

        public Color DefaultActivityOverlayColor
		{
			get
			{
				// MultiplyAlpha scales the existing alpha: an opaque colour ends at 0.75, and one
				// already at 0.5 ends at 0.375.
				return AppStylesheet.ColorFromKey(Serializer.DefaultActivityOverlayColor).MultiplyAlpha(.75);
			}
		}

        public Color HomeActivityIndicatorColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(Serializer.HomeActivityIndicatorColor);
			}
		}

        public Color HomeActivityOverlayColor
		{
			get
			{
				// Same 75 percent alpha scaling as the default overlay; HomePageList uses this for
				// its activity overlay.
				return AppStylesheet.ColorFromKey(Serializer.HomeActivityOverlayColor).MultiplyAlpha(.75);
			}
		}

        public double NavigationBarHeight
        {
            get
            {
                return Serializer.NavigationBarHeight;
            }
        }

        public Color NavigationBarColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.NavigationBarColor);
            }
        }

        public Color HomeNavigationBarColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.HomeNavigationBarColor);
            }
        }

        public Thickness NavigationBarMargin
        {
            get 
            { 
                // Fixed at 6 on all sides; it is not read from the serializer.
                return new Thickness(6); 
            }
        }

        public string NavigationBarFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.NavigationBarFont);
            }
        }

        public double NavigationBarFontSize
        {
            get
            {
                return Serializer.NavigationBarFontSize;
            }
        }

        public FontAttributes NavigationBarFontAttribute
        {
            get
            {
                // Derived from the same font key as NavigationBarFont, so one key gives both
                // family and weight.
                return AppStylesheet.FontAttributeFromFontKey(Serializer.NavigationBarFont);
            }
        }

        public Color NavigationBarFontColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.NavigationBarFontColor);
            }
        }

        public Color ModalBackgroundColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.ModalBackgroundColor);
            }
        }

        public double ModalHeaderHeight
        {
            get
            {
                return Serializer.ModalHeaderHeight;
            }
        }

        public string ModalHeaderFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.ModalHeaderFont);
            }
        }

        public Color ModalHeaderFontColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.ModalHeaderFontColor);
            }
        }

        public FontAttributes ModalHeaderFontAttribute
        {
            get
            {
                // Weight comes from the ModalHeaderFont key, as with the navigation bar font.
                return AppStylesheet.FontAttributeFromFontKey(Serializer.ModalHeaderFont);
            }
        }

        public double ModalHeaderFontSize
        {
            get
            {
                return Serializer.ModalHeaderFontSize;
            }
        }

        public double HomeStackSpacing
        {
            get
            {
                return Serializer.HomeStackSpacing;
            }
        }

        public double BottomBarHeight
        {
            get
            {
                // MoreBar uses this as its HeightRequest when the stylesheet is assigned.
                return Serializer.BottomBarHeight;
            }
        }

        public double BottomBarBadgeFontSize
        {
            get
            {
                return Serializer.BottomBarBadgeFontSize;
            }
        }

        public double BottomBarFontSize
        {
            get
            {
                return Serializer.BottomBarFontSize;
            }
        }

        public double BottomBarUserImageSize
        {
            get
            {
                // Icon width and height in MoreBar.LayoutChildren, which falls back to 20 without
                // a stylesheet.
                return Serializer.BottomBarUserImageSize;
            }
        }

        public string BottomBarFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.BottomBarFont);
            }
        }

        public string BottomBarBadgeFont
        {
            get
            {
                return AppStylesheet.FontFromKey(Serializer.BottomBarBadgeFont);
            }
        }

        public FontAttributes BottomBarBadgeFontAttribute
        {
            get
            {
                // Always bold, whatever the serializer holds.
                return FontAttributes.Bold;
            }
        }

        public FontAttributes BottomBarFontAttribute
        {
            get
            {
                return AppStylesheet.FontAttributeFromFontKey(Serializer.BottomBarFont);
            }
        }

        public Color BottomBarColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.BottomBarColor);
            }
        }

        public Color BottomBarFontColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.BottomBarFontColor);
            }
        }

        public Color BottomBarFontDepressedColor
        {
            get
            {
                // Derived rather than read: the normal font colour at half its alpha, so an opaque
                // colour becomes 0.5.
                return this.BottomBarFontColor.MultiplyAlpha(0.50);
            }
        }

        public Color BottomBarBadgeColor
        {
            get
            {
                return AppStylesheet.ColorFromKey(Serializer.BottomBarBadgeColor);
            }
        }

        public Thickness BottomBarMargin
        {
            get
            {
                // Fixed 20 left and right, 10 top and bottom; MoreBar.LayoutChildren uses it to
                // place the user and reveal buttons.
                return new Thickness(20, 10, 20, 10);
            }
        }

        public bool ShowNavigationHeaderOnHome
        {
            get
            {
                // HomePageList.ShowsNavigationBar returns this value directly.
                return Serializer.ShowNavigationHeaderOnHome;
            }
        }
    }
}
