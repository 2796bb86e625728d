namespace ElteVan.GUI.Models
{
    /// <summary>
    /// The version footer at the end of the more-menu.
    /// </summary>
    public class ActionCellFooter : ActionCellModel
    {
        public ActionCellFooter()
        {
        }
    }
}
