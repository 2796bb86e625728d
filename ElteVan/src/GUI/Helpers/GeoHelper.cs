using System;
using ElteVan.Domain.DTO.Business;
using ElteVan.Domain.DTO.Business.V2;
using Xamarin.Forms.Maps;

namespace ElteVan.GUI.Helpers
{
    public static class GeoHelper
    {
        /// <summary>
        /// Flat approximation that treats the latitude and longitude difference as a straight-line
        /// angle; returns miles for Imperial and kilometres otherwise.
        /// </summary>
        public static double DistanceBetweenPoints(
            Position pos0, 
            Position pos1,
            DistanceUOMSystem uom = DistanceUOMSystem.Metric
            )
        {
            var Δlat = pos1.Latitude - pos0.Latitude;
            var Δlon = pos1.Longitude - pos0.Longitude; 

            var radialDistance = Math.Sqrt(Δlat * Δlat + Δlon * Δlon);
            // Converts degrees to radians, e.g. a difference of 1 degree gives 0.01745, which
            // times 6371 is about 111 km.
            var angularDistance = radialDistance * Math.PI / 180;

            if (uom == DistanceUOMSystem.Imperial)
            {
                var radiusOfEarth = 3959d;
                return angularDistance * radiusOfEarth;
            } 

            var metricRadiusOfEarth = 6371d;
            return angularDistance * metricRadiusOfEarth;
        }
 
    }
}
