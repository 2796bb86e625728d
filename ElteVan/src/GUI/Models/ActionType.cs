namespace ElteVan.GUI.Models
{
    /// <summary>
    /// What a row of the more-menu does when tapped.
    /// </summary>
    public enum ActionType
    {
        Header,
        PresentPage,
        PresentWebPage,
        AdjustSetting,
        SignIn,
        SignOut
    }
}
