/*
 * Cell selection styles: the default styling, or no selection styling at all.
 */
namespace ElteVan.GUI.Views {
    public enum ConfigurableCellSelectionStyle {

        Default,
        None
    }
}
