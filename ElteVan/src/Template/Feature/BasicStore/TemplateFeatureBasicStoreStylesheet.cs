/*
 * Exposes the store feature's styles as typed values, each read from the shared
 * TemplateStyleSerializer on every access. String entries are keys that AppStylesheet turns into
 * colors, font names or font attributes. Numbers pass through unchanged, and margins are parsed
 * from fixed strings. Nothing is cached here, so each get repeats the lookup and conversion
 * against whatever SharedSerializer currently holds.
 */
using Xamarin.Forms;

namespace ElteVan.Template.Feature.BasicStore
{
	public static class TemplateFeatureBasicStoreStylesheet
	{
        #region General 
        /// <summary>
        /// Background of the content scroll view in SelectorStoreLayout.
        /// </summary>
        public static Color BackgroundColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor); } }

        #region store header

        /// <summary>
        /// The font name and the font attributes are both derived from the same HeaderCellFont key,
        /// so one entry sets the family and any bold or italic attribute together.
        /// </summary>
        public static string HeaderCellFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.HeaderCellFont); } }

        public static FontAttributes HeaderCellFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.HeaderCellFont); } }

        public static Color HeaderCellFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderCellFontColor); } }

        public static double HeaderCellFontSize { get { return TemplateStyleSerializer.SharedSerializer.HeaderCellFontSize; } }

        public static Color HeaderCellContainerColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.HeaderCellContainerColor); } }

        public static double HeaderCellHeight { get { return TemplateStyleSerializer.SharedSerializer.HeaderCellHeight; } }

        /// <summary>
        /// A new Thickness is parsed on every get; "20, 5, 20, 5" gives left 20, top 5, right 20
        /// and bottom 5.
        /// </summary>
        public static Thickness HeaderCellMargin { get { return (Thickness) new ThicknessTypeConverter().ConvertFromInvariantString("20, 5, 20, 5"); } }

        #endregion store header

        #region purchased cell

        public static string PurchasedCellFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellFont); } }
        public static FontAttributes PurchasedCellFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellFont); } }
        public static string PurchasedCellExpireFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellExpireFont); } }
        public static FontAttributes PurchasedCellExpireFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellExpireFont); } }
        /// <summary>
        /// Upper bound for the purchased row's image; StorePurchasedCellView shrinks it to fit the
        /// row's inner height.
        /// </summary>
        public static double PurchasedCellImageSize { get { return TemplateStyleSerializer.SharedSerializer.PurchasedCellImageSize; } }
        public static Color PurchasedCellFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellFontColor); } }
        public static Color PurchasedCellButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.PurchasedCellButtonColor); } }
        /// <summary>
        /// The pressed color is computed from PurchasedCellButtonColor rather than read from its
        /// own entry.
        /// </summary>
        public static Color PurchasedCellButtonDepressedColor { get { return AppStylesheet.DarkenedColorFromColor(PurchasedCellButtonColor); } }
        /// <summary>
        /// Used as the purchased row's HeightRequest; a numeric entry absent from the JSON stays 0
        /// after Json.NET deserialization.
        /// </summary>
        public static double PurchasedCellHeight { get { return TemplateStyleSerializer.SharedSerializer.PurchasedCellHeight; } }
        public static double PurchasedCellFontSize { get { return TemplateStyleSerializer.SharedSerializer.PurchasedCellFontSize; } }
        public static double PurchasedCellExpireFontSize { get { return TemplateStyleSerializer.SharedSerializer.PurchasedCellExpireFontSize; } }
        /// <summary>
        /// Same values as HeaderCellMargin; StorePurchasedCellView uses it to inset the image, text
        /// and button.
        /// </summary>
        public static Thickness PurchasedCellMargin { get { return (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString("20, 5, 20, 5"); } }

        #endregion purchased cell
        #region available reward cell

        public static string AvailableCellFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellFont); } }

        public static FontAttributes AvailableCellFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.AvailableCellFont); } }

        /// <summary>
        /// Also drives the mode selector: it sets the unselected text color and, with alpha scaled
        /// by 0.25, the border color.
        /// </summary>
        public static Color AvailableCellFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellFontColor); } }

        public static double AvailableCellFontSize { get { return TemplateStyleSerializer.SharedSerializer.AvailableCellFontSize; } }

        public static double AvailableCellMaxTextBoxHeight { get { return TemplateStyleSerializer.SharedSerializer.AvailableCellMaxTextBoxHeight; } }

        public static double AvailableCellHeight { get { return TemplateStyleSerializer.SharedSerializer.AvailableCellHeight; } }

        /// <summary>
        /// The four values are in left, top, right, bottom order, so this margin has no bottom
        /// inset.
        /// </summary>
        public static Thickness AvailableCellMargin { get { return (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString("20, 20, 20, 0"); } }

        #endregion available reward cell

        #region badge 

        public static string AvailableCellBadgeFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeFont); } }

        public static FontAttributes AvailableCellBadgeFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeFont); } }

        public static Color AvailableCellBadgeColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeColor); } }

        public static Color AvailableCellInsufficientBadgeColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellInsufficientBadgeColor); } }

        public static Color AvailableCellBadgeFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeFontColor); } }

        public static double AvailableCellBadgeHorizOffset { get { return TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeHorizOffset; } }

        public static double AvailableCellBadgeVertOffset { get { return TemplateStyleSerializer.SharedSerializer.AvailableCellBadgeVertOffset; } }

        public static double EmptyCellHeight { get { return TemplateStyleSerializer.SharedSerializer.EmptyCellHeight; } }

        public static string EmptyFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.EmptyFont); } }

        public static FontAttributes EmptyFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.EmptyFont); } }

        public static Color EmptyFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.EmptyFontColor); } }

        public static double EmptyFontSize { get { return TemplateStyleSerializer.SharedSerializer.EmptyFontSize; } }

        /// <summary>
        /// Fill color of the selected button in the mode selector of SelectorStoreLayout.
        /// </summary>
        public static Color TypeSelectorButtonColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.TypeSelectorButtonColor); } }

        #endregion badge

        #endregion General

        #region badge 
        /// <summary>
        /// These badge styles are shared by the redeem button's badge in purchased rows and by the
        /// mode selector's badges.
        /// </summary>
        public static string BadgeFont { get { return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.BadgeFont); } }
        public static FontAttributes BadgeFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.BadgeFont); } }
        public static double BadgeFontSize { get { return TemplateStyleSerializer.SharedSerializer.BadgeFontSize; } }
        public static Color BadgeColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BadgeColor); } }
        public static Color BadgeFontColor { get { return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BadgeFontColor); } }

		#endregion badge
	}
}
