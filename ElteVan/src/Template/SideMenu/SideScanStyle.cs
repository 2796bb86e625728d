/*
 * Supplies the scan screen's header styling from the side menu stylesheet's modal header values.
 * The cancel button color and the instruction fonts come from app-wide AppStylesheet keys instead.
 */
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using Xamarin.Forms;

namespace ElteVan.Template.SideMenu
{
	public class SideScanStyle : IScanStyle
	{
		private TemplateSideMenuStylesheet _stylesheet;

		public SideScanStyle ()
		{
		}

		public TemplateSideMenuStylesheet Stylesheet {
			get {
				// The stylesheet is created on first use, so assigning null just makes the next
				// read build a fresh default one.
				if (_stylesheet == null) {
					_stylesheet = new TemplateSideMenuStylesheet ();
				}
				return _stylesheet;
			}
			set {
				_stylesheet = value;
			}
		}

		public Color HeaderColor {
			get {
				return Stylesheet.ModalBackgroundColor;
			}
		}

		public Color FontColor {
			get {
				return Stylesheet.ModalHeaderFontColor;
			}
		}

		public Color CancelButtonColor {
			get {
				return AppStylesheet.ColorFromKey ("DisableCancelColor");
			}
		}

		public string FontFamily {
			get {
				return Stylesheet.ModalHeaderFont;
			}
		}

		public FontAttributes FontAttribute {
			get {
				return Stylesheet.ModalHeaderFontAttribute;
			}
		}

		public double FontSize {
			get {
				return Stylesheet.ModalHeaderFontSize;
			}
		}

		/// <summary>
		/// The instruction text uses the app's "Regular" font key and its small font size rather
		/// than any stylesheet value.
		/// </summary>
		public string InstructionsFont {
			get {
				return AppStylesheet.FontFromKey ("Regular");
			}
		}

		public FontAttributes InstructionsFontAttribute {
			get {
				return AppStylesheet.FontAttributeFromFontKey ("Regular");
			}
		}

		public double InstructionsFontSize {
			get {
				return AppStylesheet.SmallFontSize;
			}
		}
	}
}
