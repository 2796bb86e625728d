/*
 * Exposes the OS version and device model strings and compares the system version against a major
 * and minor number.
 */
namespace ElteVan.GUI.Services.Contracts {
    public interface IVersion {

        bool IsSystemVersionGreaterThanOrEqualTo(int major, int minor);
        
        string GetOSVersion();
        string GetDeviceModel();
    }


}
