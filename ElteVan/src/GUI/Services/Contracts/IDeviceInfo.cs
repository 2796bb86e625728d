/*
 * Device information: device type and advertising ID, plus OS version and model inherited from
 * IVersion.
 */
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Services.Contracts {
   public interface IDeviceInfo : IVersion {

     DeviceType GetDeviceType();
     
     string GetAdvertisingID ();
   } 
}
