/*
 * Event handler delegate for a paged scroll's current page change, passing a PagedScrollEvent.
 */
namespace ElteVan.GUI.Views {

    public delegate void ChangedCurrentPageHandler(object sender, PagedScrollEvent e);

}
