/*
 * Holds the beacon refresh settings; the constructor presets a one-day refresh period and a 100 km
 * fetch radius.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class BeaconConfiguration
    {
        public BeaconConfiguration()
        {
            RefreshPeriodSecs = 86400; //24 hr
            FetchRadiusKm = 100;   //100 km
        }


        public int RefreshPeriodSecs { get; set; }
        public int FetchRadiusKm { get; set; }
        /// <summary>
        /// The constructor leaves this null until it is set.
        /// </summary>
        public DateTime? BeaconUpdateDate { get; set; }
    }
   
}
