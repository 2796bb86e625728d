/*
 * Turns the raw values read from TemplateStyleSerializer.SharedSerializer into Xamarin.Forms
 * values for the reward history feature. Colour keys are resolved to Color and font keys to a
 * family name and FontAttributes through AppStylesheet. Numeric sizes are passed through
 * unchanged. Each getter reads the shared serializer on every access, so the JSON is loaded the
 * first time any style is requested. The button pressed colour is derived from the button colour,
 * and the cell margin and spacing are fixed values rather than JSON entries.
 */
using Xamarin.Forms;
/// <summary>
/// Stylesheet for ElteVan.Template.Feature.RewardHistory
/// </summary>
namespace ElteVan.Template.Feature.RewardHistory
{
	public static class TemplateFeatureRewardHistoryStylesheet
	{
		#region background
		public static Color BackgroundColor
		{
			get
			{
				// Each colour property resolves its stored key through AppStylesheet.ColorFromKey.
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.BackgroundColor);
			}
		}

		public static Color CellBackgroundColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.CellBackgroundColor);
			}
		}


		public static Color FontColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.FontColor);
			}
		}

		public static double TitleFontSize
		{
			get
			{
				// Sizes are returned as read from the JSON, with no conversion.
				return TemplateStyleSerializer.SharedSerializer.TitleFontSize;
			}
		}


		public static string TitleFont
		{
			get
			{
				return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.TitleFont);
			}
		}

		public static FontAttributes TitleFontAttribute
		{
			get
			{
				// Uses the same TitleFont key as TitleFont, so the family and the attributes both
				// come from one JSON entry.
				return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.TitleFont);
			}
		}


		public static string DateFont
		{
			get
			{
				return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DateFont);
			}
		}

		public static FontAttributes DateFontAttribute
		{
			get
			{
				// Shares the DateFont key with DateFont.
				return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DateFont);
			}
		}

		public static double DateFontSize
		{
			get
			{
				return TemplateStyleSerializer.SharedSerializer.DateFontSize;
			}
		}


		public static string DealNameFont
		{
			get
			{
				return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.DealNameFont);
			}
		}

		public static FontAttributes DealNameFontAttribute
		{
			get
			{
				// Shares the DealNameFont key with DealNameFont.
				return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.DealNameFont);
			}
		}

		public static double DealNameFontSize
		{
			get
			{
				return TemplateStyleSerializer.SharedSerializer.DealNameFontSize;
			}
		}

		//Quantity 
		public static Color QuantityButtonColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.QuantityButtonColor);
			}
		}

		public static Color QuantityButtonDepressedColor
		{
			get
			{
				// Has no key of its own; it is computed by darkening QuantityButtonColor.
				return AppStylesheet.DarkenedColorFromColor(QuantityButtonColor);
			}
		}

		//Badge
		public static string QuantityBadgeFont
		{ 
			get
			{
				return AppStylesheet.FontFromKey(TemplateStyleSerializer.SharedSerializer.QuantityBadgeFont);
			}
		}

		public static FontAttributes QuantityBadgeFontAttributes
		{
			get
			{
				// Shares the QuantityBadgeFont key with QuantityBadgeFont.
				return AppStylesheet.FontAttributeFromFontKey(TemplateStyleSerializer.SharedSerializer.QuantityBadgeFont);
			}
		}

		public static Color QuantityBadgeColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.QuantityBadgeColor);
			}
		}

		public static Color QuantityBadgeTextColor
		{
			get
			{
				return AppStylesheet.ColorFromKey(TemplateStyleSerializer.SharedSerializer.QuantityBadgeTextColor);
			}
		}

		#endregion

		public static Thickness RewardHistoryCellMargin
		{
			get
			{
				// A new converter is created on each read.
				TypeConverter converter = new ThicknessTypeConverter();
				// Four values parse as left, top, right and bottom, giving a 20-unit margin on the
				// left and right and 10 on the top and bottom.
				return (Thickness)converter.ConvertFromInvariantString("20, 10, 20, 10");
			}
		}

		public static double Spacing
		{
			get
			{
				// Fixed at 5 and not read from the JSON.
				return 5;
			}
		}

		public static double CellHeight
		{
			get
			{
				// Read straight from the JSON's CellHeight value.
				return TemplateStyleSerializer.SharedSerializer.CellHeight;
			}
		}
	}
}
