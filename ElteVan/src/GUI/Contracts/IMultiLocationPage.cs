namespace ElteVan.GUI.Contracts {

    /// <summary>
    /// Marks a page that lists many locations; the menu opens the location detail in its place
    /// when there is only one business.
    /// </summary>
    public interface IMultiLocationPage {
    }

}
