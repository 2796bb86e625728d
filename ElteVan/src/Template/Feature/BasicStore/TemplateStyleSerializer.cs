/*
 * Holds the store feature's raw style values, deserialized once from an embedded JSON resource and
 * then shared through a static property. Json.NET fills each public property from the JSON entry
 * of the same name. String properties hold keys that the stylesheet converts to colors and fonts,
 * while doubles are sizes used as they are.
 */
using ElteVan.GUI.Helpers;
using Newtonsoft.Json;

namespace ElteVan.Template.Feature.BasicStore
{
	public class TemplateStyleSerializer
	{
        #region fields

        /// <summary>
        /// Cached instance behind SharedSerializer; it stays null until the first read and, being
        /// public, can be replaced directly.
        /// </summary>
        public static TemplateStyleSerializer _serializer = null;
        #endregion fields

        #region constructors and initialization

        /// <summary>
        /// Parameterless constructor that Json.NET uses to create the instance before setting its
        /// properties.
        /// </summary>
        public TemplateStyleSerializer()
        {
        }

        public static TemplateStyleSerializer SharedSerializer 
        {
            get {

                // Reads and deserializes the JSON resource on the first access only; later reads
                // return the cached object.
                if(_serializer == null) {
                    var resourceReader = new ResourceReader("TemplateFeatureBasicStoreStylesheet.json");
                    _serializer = resourceReader.ReadJsonAs<TemplateStyleSerializer>();
                }
                return _serializer;
            }
        }
        #endregion constructors and initlization

        #region properties

        #region general
        /// <summary>
        /// Property names must match the JSON keys, or the value stays at its default: null for
        /// strings, 0 for doubles.
        /// </summary>
        public string BackgroundColor {get; set;}
        #endregion general
        #region header
        public string HeaderCellFont { get; set; }
        public string HeaderCellFontColor { get; set; }
        public double HeaderCellFontSize { get; set; }
        public double HeaderCellHeight { get; set; }
        public string HeaderCellContainerColor { get; set; }
        #endregion header

        #region purchased cell
        public string PurchasedCellFont { get; set; }
        public string PurchasedCellExpireFont { get; set; }
        public double PurchasedCellImageSize { get; set; }
        public string PurchasedCellFontColor { get; set; }
        public string PurchasedCellButtonColor { get; set; }
        public double PurchasedCellHeight { get; set; }
        public double PurchasedCellFontSize { get; set; }
        public double PurchasedCellExpireFontSize { get; set; }
        #endregion purchased cell

        #region available reward cell
        public string AvailableCellFont { get; set; }
        public string AvailableCellFontColor { get; set; }
        public double AvailableCellFontSize { get; set; }
        public double AvailableCellMaxTextBoxHeight { get; set; }
        public double AvailableCellHeight { get; set; }

        #region badge 

        public string AvailableCellBadgeFont { get; set; }
        public string AvailableCellBadgeColor { get; set; }
        public string AvailableCellInsufficientBadgeColor { get; set; }
        public string AvailableCellBadgeFontColor { get; set; }
        public double AvailableCellBadgeHorizOffset { get; set; }
        public double AvailableCellBadgeVertOffset { get; set; }

        public double EmptyCellHeight { get; set; }
        public string EmptyFont { get; set; }
        public string EmptyFontColor { get; set; }
        public double EmptyFontSize { get; set; }
        public string TypeSelectorButtonColor { get; set; }

        #endregion badge
        #endregion available cell
        #region badge
        public string BadgeFont { get; set; }
        public double BadgeFontSize { get; set; }
        public string BadgeColor { get; set; }
        public string BadgeFontColor { get; set; }
		#endregion badge
		#endregion properties
	}
}
