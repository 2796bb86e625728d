/*
 * Responder that handles the action carried by a given ActionCellModel.
 */
using ElteVan.GUI.Models;

namespace ElteVan.GUI.Services.Contracts {
    public interface IActionCellResponder {

        void HandleAction(ActionCellModel model);
    }

}
