/*
 * Holds the reward history style settings deserialized from the embedded JSON resource.
 * SharedSerializer reads and caches one instance on first access. The properties keep raw colour
 * and font keys and numeric sizes; TemplateFeatureRewardHistoryStylesheet converts them into
 * usable values.
 */
using ElteVan.GUI.Helpers;

namespace ElteVan.Template.Feature.RewardHistory
{
	public class TemplateStyleSerializer
	{
		/// <summary>
		/// Holds the cached instance; setting it to null makes the next SharedSerializer read load
		/// the JSON again.
		/// </summary>
		public static TemplateStyleSerializer _serializer;

		public TemplateStyleSerializer()
		{
		}

		public static TemplateStyleSerializer SharedSerializer
		{
			get
			{
				if (_serializer == null)
				{
					ResourceReader reader =  new ResourceReader("TemplateFeatureRewardHistoryStylesheet.json");
					// If deserialization yields null, nothing is cached and the next access reads
					// the file again.
					_serializer = reader.ReadJsonAs<TemplateStyleSerializer>();
				}
				return _serializer;
			}
		}


		#region Background
		/// <summary>
		/// Colour values are keys that AppStylesheet.ColorFromKey resolves rather than colour
		/// literals.
		/// </summary>
		public  string BackgroundColor { get; set; }
		#endregion


		#region RewardHistoryCell

		public string CellBackgroundColor { get; set; }
		#endregion

		#region Colors
		public string FontColor { get; set; }
		#endregion

		#region  Title Font
		public double TitleFontSize { get; set; }
		/// <summary>
		/// One font key supplies both the family and the attributes for titles.
		/// </summary>
		public string TitleFont { get; set; }
		#endregion

		#region DateFont
		public string DateFont { get; set; }
		public double DateFontSize { get; set; }
		#endregion

		#region DealNameFont
		public string DealNameFont { get; set; }
		public double DealNameFontSize { get; set; }
		#endregion

		public double CellHeight { get; set; }

		#region Quantity
		public string QuantityButtonColor { get; set; }
		public string QuantityBadgeFont { get; set; }
		public string QuantityBadgeColor { get; set; }
		public string QuantityBadgeTextColor { get; set; }
		#endregion
	}
}
