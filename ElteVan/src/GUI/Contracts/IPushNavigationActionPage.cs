namespace ElteVan.GUI.Contracts {

    /// <summary>
    /// A page that a push navigation action can open: it navigates to the action's item and is
    /// presented by the navigation manager.
    /// </summary>
    public interface IPushNavigationActionPage : IDrilldown, IPresentationStyle {
    }

}
