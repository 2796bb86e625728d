/*
 * Holds one settable flag, BackButtonHandled, which starts as false.
 */
namespace ElteVan.GUI.Models
{
    public class DeviceBackButton
    {
        public DeviceBackButton()
        {
        }

        public bool BackButtonHandled { set; get; }
    }
}
