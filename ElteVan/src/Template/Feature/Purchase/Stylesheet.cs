/*
 * Supplies the purchase feature's colors, fonts and sizes. TemplateStyleSerializer loads a JSON
 * resource once into a shared instance whose properties hold color and font keys as strings and
 * sizes as numbers. TemplateFeaturePurchaseStylesheet reads that instance on every property access
 * and turns the keys into Xamarin.Forms values through AppStylesheet. Pressed-button colors are
 * derived by darkening the matching base color. The form-entry styles use fixed keys and numbers
 * instead of the JSON.
 */
using Xamarin.Forms;


using ElteVan.GUI.Helpers;

using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Template.Feature.Purchase
{
	/// <summary>
	/// Nothing is cached here. Every getter re-reads the shared serializer and resolves the key
	/// again, so a replaced serializer instance shows on the next read.
	/// </summary>
	public static class TemplateFeaturePurchaseStylesheet
	{
		public static Color BackgroundColor { 
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BackgroundColor);
			}
		}
		public static Color FontColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.FontColor);
			}
		}

		public static string DescriptionTitleFont {
			get {
				return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.DescriptionTitleFont);
			}
		}
		/// <summary>
		/// The attributes come from the raw key in the JSON, while DescriptionTitleFont first maps
		/// that same key to a font through FontFromKey.
		/// </summary>
		public static FontAttributes DescriptionTitleFontAttribute {
			get {
				return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.DescriptionTitleFont);
			}
		}

		public static string DescriptionFont {
			get {
				return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.DescriptionFont);
			}
		}
		public static FontAttributes DescriptionFontAttribute {
			get {
				return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.DescriptionFont);
			}
		}

		public static string TotalFont {
			get {
				return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.TotalFont);
			}
		}

		public static FontAttributes TotalFontAttribute {
			get {
				return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.TotalFont);
			}
		}


		/// <summary>
		/// Numeric sizes pass straight through from the shared serializer without conversion.
		/// </summary>
		public static double RewardFontSize {
			get {
				return TemplateStyleSerializer.SharedSerializer.RewardFontSize;
			}
		}
		public static double DescriptionFontSize {
			get {
				return TemplateStyleSerializer.SharedSerializer.DescriptionFontSize;
			}
		}
		public static double TabulationFontSize {
			get {
				return TemplateStyleSerializer.SharedSerializer.TabulationFontSize;
			}
		}
		public static double QtyFontSize {
			get {
				return TemplateStyleSerializer.SharedSerializer.QtyFontSize;
			}
		}
		public static double StackSpacing {
			get {
				return TemplateStyleSerializer.SharedSerializer.StackSpacing;
			}
		}

		public static string BadgeFont {
			get {
				return AppStylesheet.FontFromKey (TemplateStyleSerializer.SharedSerializer.BadgeFont);
			}
		}
		public static FontAttributes BadgeFontAttribute {
			get {
				return AppStylesheet.FontAttributeFromFontKey (TemplateStyleSerializer.SharedSerializer.BadgeFont);
			}
		}
		public static Color BadgeColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BadgeColor);
			}
		}
		public static Color InsufficientBadgeColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.InsufficientBadgeColor);
			}
		}
		public static Color BadgeFontColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.BadgeFontColor);
			}
		}

		public static double RewardItemTotalHeight {
			get {
				return TemplateStyleSerializer.SharedSerializer.RewardItemTotalHeight;
			}
		}

		public static double MaxTextBoxHeight {
			get {
				return TemplateStyleSerializer.SharedSerializer.MaxTextBoxHeight;
			}
		}

		public static double BadgeHorizOffset {
			get {
				return TemplateStyleSerializer.SharedSerializer.BadgeHorizOffset;
			}
		}
		public static double BadgeVertOffset {
			get {
				return TemplateStyleSerializer.SharedSerializer.BadgeVertOffset;
			}
		}

		public static Color PurchaseRedeemButtonColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.PurchaseRedeemButtonColor);
			}
		}
		/// <summary>
		/// The pressed shade is derived rather than stored: it is the base color passed through
		/// DarkenedColorFromColor, so only the base color is configured.
		/// </summary>
		public static Color PurchaseRedeemButtonDepressedColor {
			get{ 
				return AppStylesheet.DarkenedColorFromColor (PurchaseRedeemButtonColor);
			}
		}
		public static Color PurchaseLaterButtonColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.PurchaseLaterButtonColor);
			}
		}
		public static Color PurchaseLaterButtonDepressedColor {
			get{ 
				return AppStylesheet.DarkenedColorFromColor (PurchaseLaterButtonColor);
			}
		}

		public static Color CancelButtonColor {
			get {
				return AppStylesheet.ColorFromKey (TemplateStyleSerializer.SharedSerializer.CancelButtonColor);
			}
		}
		public static Color CancelButtonDepressedColor {
			get{ 
				return AppStylesheet.DarkenedColorFromColor (CancelButtonColor);
			}
		}
			
		public static double TermsButtonHeight {
			get {
				return TemplateStyleSerializer.SharedSerializer.TermsButtonHeight;
			}
		}


		/// <summary>
		/// The form styles use fixed style keys and sizes that do not depend on the JSON resource.
		/// FormFontSize is 20 and FormValueHeight is 40, which the address page doubles to 80 for
		/// its email label.
		/// </summary>
		public static string FormFont {
			get {
				return AppStylesheet.FontFromKey ("Regular");
			}
		}
		public static Color FormFieldBackgroundColor {
			get {
				return AppStylesheet.ColorFromKey ("LightFontColor");
			}
		}
		public static Color FormFontColor{
			get {
				return AppStylesheet.ColorFromKey ("DarkFontColor");
			}
		}
		public static double FormFontSize{
			get {
				return 20;
			}
		}
		public static double FormValueHeight{
			get {
				return 40;
			}
		}

		public static Color NextButtonColor{
			get {
				return AppStylesheet.ColorFromKey ("PrimaryAccentColor");
			}
		}
	}

	/// <summary>
	/// A plain data class that the JSON resource is read into, so its properties are what the
	/// resource can set.
	/// </summary>
	public class TemplateStyleSerializer
	{
		/// <summary>
		/// Backing field for SharedSerializer. Because it is public, assigning it replaces the
		/// styles seen by all later reads.
		/// </summary>
		public static TemplateStyleSerializer _serializer;

		public TemplateStyleSerializer ()
		{
		}
		/// <summary>
		/// Reads "TemplateFeaturePurchaseStylesheet.json" on first access and reuses the result. It
		/// does not reload while _serializer is non-null.
		/// </summary>
		public static TemplateStyleSerializer SharedSerializer{ 
			get {
				if(_serializer == null) {
					var reader = new ResourceReader ("TemplateFeaturePurchaseStylesheet.json");
					_serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
				}
				return _serializer;
			}
		}

		/// <summary>
		/// Color and font properties hold keys, not values. AppStylesheet resolves them each time
		/// the stylesheet is read.
		/// </summary>
		public string BackgroundColor { get; set; }
		public string FontColor { get; set; }

		public string DescriptionTitleFont { get; set; }
		public string DescriptionFont { get; set; }
		public string TotalFont { get; set; }

		public double RewardFontSize { get; set; }
		public double DescriptionFontSize { get; set; }
		public double TabulationFontSize { get; set; }
		public double StackSpacing { get; set; }

		public string BadgeFont { get;set; }
		public string BadgeColor { get;set; }
		public string InsufficientBadgeColor { get;set; }
		public string BadgeFontColor { get;set; }

		public double RewardItemTotalHeight { get;set; }

		public double MaxTextBoxHeight { get;set; }

		public double BadgeHorizOffset { get;set; }
		public double BadgeVertOffset { get;set; }

		public string PurchaseRedeemButtonColor { get; set; }
		public string PurchaseLaterButtonColor { get; set; }
		public string CancelButtonColor { get; set; }

		public double QtyFontSize { get; set; }

		public double TermsButtonHeight { get; set; }

	}


}
