/*
 * Supplies colors, fonts and sizes for a scan screen's modal header, cancel button and
 * instructions text. Header values are read through a TemplateBottomBarStylesheet that is created
 * on first use. Cancel button and instructions values come from app-wide AppStylesheet keys and
 * sizes.
 */
using XLabs.Forms.Controls;
using Xamarin.Forms;
using ElteVan.GUI.Contracts;
using ElteVan.GUI;

namespace ElteVan.Template.BottomBar
{
	public class ScanStyle : IScanStyle
	{
		private TemplateBottomBarStylesheet _stylesheet;

		public ScanStyle ()
		{
		}

		public TemplateBottomBarStylesheet Stylesheet 
		{
			get 
			{ 
				// The stylesheet is created on first read. Setting the property to null makes the
				// next read create a new default instance.
				if (_stylesheet == null) {
					_stylesheet = new TemplateBottomBarStylesheet ();
				}
				return _stylesheet;
			}
			set 
			{ 
				_stylesheet = value; 
			}
		}

		public Color HeaderColor { get { return Stylesheet.ModalBackgroundColor; } }
		public Color FontColor { get { return Stylesheet.ModalHeaderFontColor; } }
		/// <summary>
		/// This reads a fixed app key rather than the bottom bar stylesheet, so it stays the same
		/// whatever stylesheet is assigned.
		/// </summary>
		public Color CancelButtonColor { get { return AppStylesheet.ColorFromKey ("DisableCancelColor"); } } 

		public string FontFamily { get { return Stylesheet.ModalHeaderFont; } }
		public FontAttributes FontAttribute { get { return Stylesheet.ModalHeaderFontAttribute; } }
		public double FontSize { get { return Stylesheet.ModalHeaderFontSize; } }

		public string InstructionsFont { get { return AppStylesheet.FontFromKey("Regular"); } }
		public FontAttributes InstructionsFontAttribute { get { return AppStylesheet.FontAttributeFromFontKey("Regular"); } }
		public double InstructionsFontSize { get { return AppStylesheet.SmallFontSize; } }
	}
}
