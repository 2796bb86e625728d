/*
 * Contract for a home module whose HomeCellModelStylesheet can be read and replaced.
 */
namespace ElteVan.GUI.Models
{
    public interface IHomeModuleStyle
    {
        HomeCellModelStylesheet Stylesheet{ get; set;}
    }
}
