/*
 * Callbacks telling a styled entry helper that its entry gained or lost focus.
 */
namespace ElteVan.GUI.Contracts {
    public interface IStyledEntryHelper {

        void Unfocused();

        void Focused();

    }

}
