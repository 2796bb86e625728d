/*
 * Exposes the application's current ApplicationStatus, Active or Background, as read-only state.
 */
namespace ElteVan.GUI.Contracts {

    public interface IApplicationState {

        ApplicationStatus State { get; }
    }

}
