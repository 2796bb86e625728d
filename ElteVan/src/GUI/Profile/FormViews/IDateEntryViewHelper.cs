/*
 * Entry helper that adds hiding and showing of text to the focus callbacks of IStyledEntryHelper.
 */
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Profile.FormViews {
    public interface IDateEntryViewHelper : IStyledEntryHelper {

        void HideText();
        void ShowText();
    }

}
