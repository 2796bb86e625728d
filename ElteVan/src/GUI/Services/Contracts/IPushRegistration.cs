/*
 * Registers or unregisters this device; neither call takes arguments or returns a value.
 */
namespace ElteVan.GUI.Services.Contracts {
    public interface IPushRegistration {

        void RegisterDevice();

        void UnregisterDevice();
    }

}
