/*
 * Returns the business's nearest location and its location count for the first program, caching
 * both in static fields for 120 seconds. Each call either hands back the cache or queries the
 * business service with the device position, when location is enabled, and the postal code. Errors
 * are broadcast through MessagingCenter, and the callback still receives whatever is cached. Reset
 * clears the cache so the next call queries again.
 */
using System;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Services.Contracts;
using System.Globalization;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using Autofac;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// Seconds
        /// </summary>
        private static int UpdateFrequency = 120;

        private static int _numberLocations;
        private static Domain.DTO.Business.V2.Location _nearestLocation;
        private static DateTime _lastUpdate;

        /// <summary>
        /// A zero time and a null location force the next GetNearestLocation to query the server.
        /// </summary>
        public static void Reset()
        {
            _numberLocations = 0;
            _nearestLocation = null;
            _lastUpdate = new DateTime();
        }

        public static void GetNearestLocation(string postalCode, Action<Domain.DTO.Business.V2.Location, int> action)
        {
            if (action == null)
            {
                return;
            }

            // The cache is used only when it is fresh and non-empty; for example, a call 60 s
            // after the last query with a stored location returns at once, while a null location
            // or zero count re-queries.
            if (DateTime.UtcNow.Subtract(_lastUpdate).TotalSeconds < UpdateFrequency && _nearestLocation != null &&
                _numberLocations > 0)
            {
                action(_nearestLocation, _numberLocations);
                return;
            }

            // Stamped before the request, so the 120-second window runs from when the query
            // started, not when it finished.
            _lastUpdate = DateTime.UtcNow;

            DistanceUOMSystem uom = RegionInfo.CurrentRegion.IsMetric ? DistanceUOMSystem.Metric : DistanceUOMSystem.Imperial;

            var locationService = App.Container.Resolve<ILocationService>();
            var businessService = App.Container.Resolve<IBusinessService>();

            double? latitude = null;
            double? longitude = null;
            // When location is disabled, null coordinates are sent and only the postal code can
            // narrow the search.
            if (locationService.IsEnabled())
            {
                latitude = locationService.GetLat();
                longitude = locationService.GetLon();
            }

            //First we must get the business
            App.GetCurrentBusiness(business =>
            {
                // A business with no programs ends here without invoking the callback.
                if (business.Programs == null || business.Programs.Count == 0)
                {
                    return;
                }


                //Then we get the nearest location (unless it isn't the first program that we are supposed to use)
                businessService.GetNearestLocation(business.ID, business.Programs[0].ID, latitude, longitude, postalCode, uom, nearestResponse =>
                {
                    if (nearestResponse.Code == DomainResponseCode.Success)
                    {
                        _nearestLocation = nearestResponse.Payload.Item1;
                        _numberLocations = nearestResponse.Payload.Item2;
                    }
                    else
                    {
                        Xamarin.Forms.MessagingCenter.Send<object, DomainResponse>(business, ElteVan.Domain.Constants.APIError, nearestResponse);
                    }

                    //Then we use them (even if they are not good)
                    action(_nearestLocation, _numberLocations);
                }, exception =>
                {
                    Xamarin.Forms.MessagingCenter.Send<object, Exception>(business, ElteVan.Domain.Constants.APIException, exception);
                    //Then we use them (even if they are not good)
                    action(_nearestLocation, _numberLocations);
                });
            });
        }
    }
}
