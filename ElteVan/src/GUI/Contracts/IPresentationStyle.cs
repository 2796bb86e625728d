/*
 * Lets a page declare the PresentationStyle it prefers when a page presenter shows it.
 */
namespace ElteVan.GUI.Contracts {
    public interface IPresentationStyle {

        PresentationStyle PreferredPresentationStyle {get;}
    }

}
