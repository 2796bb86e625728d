/*
 * Loads pages of locations for the current business's first program into an infinite list, passing
 * device coordinates when location services are enabled. PageLoadHandler picks where the postal
 * code comes from: none when the user has no credentials, the cached _userAccount, or an account
 * fetched once and then cached. Every path ends in the same local loader, which asks the business
 * service for one page and hands the result to the list's callback on the main thread. Failures
 * are not passed to the callback; they are broadcast through MessagingCenter as API error or
 * exception messages. Setting GroupID or receiving the location-permission message reloads the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Locations
{
    /// <summary>
    ///     Displays a list of locations for the current program.
    /// </summary>
    public class LocationListView : InfiniteListView<Location>
    {
        /// <summary>
        /// Cached after the first successful account request, so later pages reuse its postal code
        /// instead of fetching the account again.
        /// </summary>
        UserAccount _userAccount;
        Guid? _groupID;

        public LocationListView()
        {
            // Page size, also sent to GetLocations as the number of items to request.
            ItemsPerPage = Constants.LocationItemsPerPage;

            // When location permission is granted, the list reloads so the next requests can
            // include the device's coordinates.
            MessagingCenter.Subscribe<object>(
                this,
                Constants.LocationPermissionGranted,
                (sender) =>
                {
                    ReloadListView();
                }
            );
        }
        
        public Guid? GroupID
        {
            get => _groupID;
            set
            {
                _groupID = value;

                // The reload is queued on the main thread; the new value reaches the server as the
                // last argument of GetLocations.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ReloadListView();
                });
            }
        }

        protected override void PageLoadHandler(int pageNum, Action<List<Location>, bool> onFinish)
        {
            ILocationService locationService = App.Container.Resolve<ILocationService>();
            IBusinessService businessService = App.Container.Resolve<IBusinessService>();
            IUserAccountServiceV2 userService = App.Container.Resolve<IUserAccountServiceV2>();

            // Shared loader taking a postal code (null when there is no signed-in user), the flag
            // passed as the callback's second argument, and the callback itself.
            Action<string, bool, Action<List<Location>, bool>> loadPageOfLocations = (postalCode, success, callback) =>
            {
                // Distances are requested in metric or imperial units depending on the device's
                // current region.
                DistanceUOMSystem uom = (RegionInfo.CurrentRegion.IsMetric ? DistanceUOMSystem.Metric : DistanceUOMSystem.Imperial);

                App.GetCurrentBusiness((businessDetail) =>
                {
                    // Coordinates stay null when location services are disabled, so the request
                    // then carries no position.
                    double? lat = null, lon = null;

                    if (locationService.IsEnabled())
                    {
                        lat = locationService.GetLat();
                        lon = locationService.GetLon();
                    }

                    // Reads Programs[0], so the current business must have at least one program.
                    businessService.GetLocations(
                        businessDetail.ID,
                        businessDetail.Programs[0].ID,
                        lat,
                        lon,
                        -1.0,
                        uom,
                        postalCode,
                        pageNum,
                        ItemsPerPage,
                        (locationResponse) =>
                        {
                            // The response is handled on the main thread before the list callback
                            // runs.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (locationResponse.Code == DomainResponseCode.Success)
                                {
                                    callback(locationResponse.Payload, success);
                                }
                                else
                                {
                                    // On a non-success code the callback is not called, so this
                                    // page is never reported back to the list.
                                    MessagingCenter.Send((object) this, Constants.APIError, (DomainResponse) locationResponse);
                                }
                            });
                        },
                        (locationException) =>
                        {
                            MessagingCenter.Send((object) this, Constants.APIException, locationException);
                        },
                        _groupID
                    );
                });
            };

            // Three cases: no credentials loads without a postal code, a cached account supplies
            // its postal code, otherwise the account is fetched first.
            if (!userService.UserHasCredentials())
            {
                loadPageOfLocations(null, true, onFinish);
            }
            else if (_userAccount != null)
            {
                loadPageOfLocations(
                    _userAccount.Profile.GetPostalCode(),
                    true,
                    onFinish
                );
            }
            else
            {
                App.GetCurrentBusiness((businessDetail) =>
                {
                    userService.GetUserAccount(
                        businessDetail.ID,
                        (userResponse) =>
                        {
                            if (userResponse.Code == DomainResponseCode.Success)
                            {
                                // Cached here so the next PageLoadHandler call takes the
                                // cached-account branch.
                                _userAccount = userResponse.Payload;
                                loadPageOfLocations(
                                    _userAccount.Profile.GetPostalCode(),
                                    true,
                                    onFinish
                                );
                            }
                            else
                            {
                                MessagingCenter.Send((object)this, Constants.APIError, (DomainResponse)userResponse);
                            }
                        },
                        (userException) =>
                        {
                            MessagingCenter.Send((object)this, Constants.APIException, userException);
                        }
                    );
                });
            }
        }
    }
}
