/*
 * Keeps one shared set of beacons keyed by identifier, loaded lazily from persisted storage and
 * written back after changes. UpdateNearestBeacons uses the distance moved and the time since the
 * last download to choose between fetching the closest beacons from the business service and
 * reusing the persisted list. Either way, ProcessNearestBeacons reconciles that list with the
 * registered set and reports a Diff of new, existing and deleted beacons.
 * ProcessCrossedBeaconRegion sends a check-in or check-out for a registered beacon and stores the
 * returned check-in ID. ClearRegisteredBeacons checks out beacons that hold a check-in ID and
 * wipes the persisted beacon state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms.Maps;

namespace ElteVan.GUI.Helpers
{
    public class BeaconHelper
    {
        public BeaconHelper()
        {
        }

        static object _singletonLock = new object();

        private static BeaconHelper _sharedHelper;

        /// <summary>
        /// Double-checked lazy creation: the outer check skips the lock once the instance exists,
        /// and the inner check stops two threads that both saw null from each creating one.
        /// </summary>
        public static BeaconHelper SharedHelper
        {
            get
            {
                if (_sharedHelper != null)
                {
                    return _sharedHelper;
                }

                lock (_singletonLock)
                {
                    if (_sharedHelper == null)
                    {
                        _sharedHelper = new BeaconHelper();
                    }
                }

                return _sharedHelper;
            }
        }

        /// <summary>
        /// Maps identifier to beacon; it stays null until the RegisteredBeacons property first
        /// loads it, so read it through that property.
        /// </summary>
        private Dictionary<string, Beacon> _registeredBeacons;
        /// <summary>
        /// True while a GetClosestBeacons request is outstanding, so FetchNewBeacons can reject
        /// overlapping fetches; it is checked and set under _fetchLock.
        /// </summary>
        private bool _fetching;

        /// <summary>
        /// _lock guards edits to the dictionary, _creationLock guards its first load, _updateLock
        /// guards whole reconcile and check-in passes, and _fetchLock guards the _fetching flag.
        /// </summary>
        private object _lock = new object();
        private object _creationLock = new object();
        private object _updateLock = new object();
        private object _fetchLock = new object();

        private Dictionary<string, Beacon> RegisteredBeacons
        {
            get
            {
                if (_registeredBeacons != null)
                {
                    return _registeredBeacons;
                }

                lock (_creationLock)
                {
                    if (_registeredBeacons == null)
                    {
                        bool isConsistent;
                        var settings = App.Container.Resolve<IPersistService>();
                        try
                        {
                            // A failed read is logged and the stored value is overwritten with an
                            // empty dictionary, so later loads do not hit the same exception.
                            _registeredBeacons = settings.GetValue<Dictionary<string, Beacon>>(ElteVan.Domain.Constants.PersistedBeacons,
                                out isConsistent);
                        }
                        catch (Exception exception)
                        {
                            App.LoggerService.WriteMessage("Exception: " + exception.Message);
                            settings.SetValue(ElteVan.Domain.Constants.PersistedBeacons, new Dictionary<string, Beacon>());
                        }

                        // Covers both a missing stored value and the catch path, so the property
                        // never returns null.
                        if (_registeredBeacons == null)
                        {
                            _registeredBeacons = new Dictionary<string, Beacon>();
                        }
                    }
                }

                return _registeredBeacons;
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, so callers see later changes and their own edits
        /// reach it.
        /// </summary>
        public Dictionary<string, Beacon> GetRegisteredBeacons()
        {
            return RegisteredBeacons;
        }

        /// <summary>
        /// Behaves like UpdateBeacon: the indexer inserts or overwrites, so adding the same
        /// identifier twice keeps the later beacon.
        /// </summary>
        private void AddBeacon(Beacon beacon)
        {
            UpdateBeacon(beacon);
        }

        private void UpdateBeacon(Beacon beacon)
        {
            if (beacon == null)
            {
                return;
            }

            // Monitor locks are re-entrant, so this does not block when called from
            // ProcessNearestBeacons, which already holds _lock.
            lock (_lock)
            {
                RegisteredBeacons[beacon.Identifier] = beacon;
            }
        }

        /// <summary>
        /// Returns true only if the identifier was registered and is now removed; a null or unknown
        /// beacon gives false.
        /// </summary>
        private bool RemoveBeacon(Beacon beacon)
        {
            if (beacon == null)
            {
                return false;
            }

            lock (_lock)
            {
                if (RegisteredBeacons.ContainsKey(beacon.Identifier))
                {
                    RegisteredBeacons.Remove(beacon.Identifier);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Add, update and remove only change memory; callers must call this afterwards to persist
        /// the dictionary.
        /// </summary>
        private void SaveRegisteredBeacons()
        {
            var settings = App.Container.Resolve<IPersistService>();

            settings.SetValue(ElteVan.Domain.Constants.PersistedBeacons, _registeredBeacons);
        }

        public void ClearRegisteredBeacons()
        {
            lock (_lock)
            {
                var locationService = App.Container.Resolve<ILocationService>();
                var businessMemberActivityService = App.Container.Resolve<IProgramMemberActivityService>();
                var persistService = App.Container.Resolve<IPersistService>();

                bool isConsistent;
                var programID = persistService.GetValue<string>(ElteVan.Domain.Constants.ProgramID, out isConsistent);
                var latitude = locationService.GetLat();
                var longitude = locationService.GetLon();

                var registeredBeacons = GetRegisteredBeacons();

                // Only beacons with a check-in ID are checked out (isExit true). No callbacks are
                // passed, so the results are not observed before the local state is wiped.
                foreach (var beacon in registeredBeacons)
                {
                    if (!string.IsNullOrEmpty(beacon.Value.CheckinID))
                    {
                        businessMemberActivityService.BeaconCheckInOut(beacon.Value, programID, latitude, longitude, true,
                            null, null);
                    }
                }

                // A null time and a zero position make the next UpdateNearestBeacons fetch from
                // the server. A null time forces a fetch when the distance check passes, and the
                // distance from 0,0 forces one otherwise.
                persistService.SetValue<DateTime?>(ElteVan.Domain.Constants.BeaconLastUpdateTime, null);
                persistService.SetValue(ElteVan.Domain.Constants.BeaconLastLatitude, 0.0);
                persistService.SetValue(ElteVan.Domain.Constants.BeaconLastLongitude, 0.0);
                // With the saved list gone, a cached-path ProcessNearestBeacons finds nothing and
                // calls onFail until a fetch succeeds.
                persistService.SetValue<List<Beacon>>(ElteVan.Domain.Constants.SavedBeacons, null);

                RegisteredBeacons.Clear();
                SaveRegisteredBeacons();
            }
        }

        public void UpdateNearestBeacons(double latitude,
            double longitude,
            Action<Diff<Beacon>> onFinish = null,
            Action<Exception> onFail = null)
        {
            var userAccountServiceV2 = App.Container.Resolve<IUserAccountServiceV2>();
            // Without credentials nothing is downloaded. When onFinish is given, every registered
            // beacon is removed from memory and reported as Deleted, with New and Existing left
            // null; this removal is not persisted here.
            if (!userAccountServiceV2.UserHasCredentials())
            {
                App.LoggerService.WriteMessage("Unable to download beacons, no user credentials");
                if (onFinish != null)
                {
                    var keys = new List<string>();
                    var beacons = new List<Beacon>();

                    // Values are copied out first because removing from the dictionary while
                    // enumerating it would throw.
                    foreach (var registeredBeacon in RegisteredBeacons)
                    {
                        keys.Add(registeredBeacon.Key);
                        beacons.Add(registeredBeacon.Value);
                    }

                    foreach (var beacon in beacons)
                    {
                        RemoveBeacon(beacon);
                    }

                    onFinish(new Diff<Beacon>
                    {
                        New = null,
                        Existing = null,
                        Deleted = beacons
                    });
                }
                return;
            }

            bool isConsistent;
            var config = App.Container.Resolve<IPersistService>()
                .GetValue<BeaconConfiguration>(ElteVan.Domain.Constants.BeaconConfig, out isConsistent);
            // A missing configuration falls back to BeaconConfiguration's defaults.
            if (config == null)
            {
                config = new BeaconConfiguration();
            }

            var lastUpdated = App.Container.Resolve<IPersistService>().GetValue<DateTime?>(ElteVan.Domain.Constants.BeaconLastUpdateTime,
                out isConsistent);
            var lastLatitude = App.Container.Resolve<IPersistService>()
                .GetValue<double>(ElteVan.Domain.Constants.BeaconLastLatitude, out isConsistent);
            var lastLongitude = App.Container.Resolve<IPersistService>()
                .GetValue<double>(ElteVan.Domain.Constants.BeaconLastLongitude, out isConsistent);

            var currentPoint = new Position(latitude, longitude);
            var previousPoint = new Position(lastLatitude, lastLongitude);
            var distance = GeoHelper.DistanceBetweenPoints(currentPoint, previousPoint, DistanceUOMSystem.Metric);
            // A refetch happens once the user has moved 90% of the fetch radius from the last
            // fetch point; for example, FetchRadiusKm 5 gives a 4.5 threshold, so a distance of
            // 4.7 fetches. Inside the threshold, a fetch happens only if there was no earlier
            // fetch or RefreshPeriodSecs has elapsed; with 300 s and 200 s elapsed, the cached
            // list is reused.
            if (distance < (config.FetchRadiusKm*0.9))
            {
                // Used only for logging; with no previous update it measures from
                // DateTime.MinValue.
                var timeSpan = DateTime.UtcNow.Subtract(lastUpdated ?? new DateTime()).TotalSeconds;
                if (lastUpdated == null || DateTime.UtcNow.Subtract(lastUpdated.Value).TotalSeconds >= config.RefreshPeriodSecs)
                {
                    App.LoggerService.WriteMessage("###BEACON UPDATE### Time threshold exceeded: " + timeSpan);
                    FetchNewBeacons(latitude, longitude, onFinish, onFail);
                }
                else
                {
                    App.LoggerService.WriteMessage("###BEACON UPDATE### Using cached beacons: (km: " + distance + ", s: " + timeSpan + ")");

                    // Passing null beacons makes ProcessNearestBeacons read the SavedBeacons list
                    // stored by the last successful fetch.
                    ProcessNearestBeacons(latitude, longitude, null, onFinish, onFail);
                }
            }
            else
            {
                App.LoggerService.WriteMessage("###BEACON UPDATE### Distance threshold exceeded: " + distance);
                FetchNewBeacons(latitude, longitude, onFinish, onFail);
            }
        }

        private void FetchNewBeacons(double latitude,
            double longitude,
            Action<Diff<Beacon>> onFinish = null,
            Action<Exception> onFail = null)
        {
            // The check and the set happen under one lock, so only one request is in flight; a
            // second caller gets onFail, if given, and returns.
            lock (_fetchLock)
            {
                if (_fetching)
                {
                    if (onFail != null)
                    {
                        App.LoggerService.WriteMessage("###BEACON UPDATE### Beacon fetch already in progress");
                        onFail(new Exception("Beacon fetch cancelled, already in progress"));
                    }
                    return;
                }
                _fetching = true;
            }

            var businessService = App.Container.Resolve<IBusinessService>();
            // Asks for the nearest NumberOfBeacons beacons around the given point for the business
            // ID taken from AppStrings.
            businessService.GetClosestBeacons(AppStrings.GetString(ElteVan.Domain.Constants.BusinessID),
                ElteVan.Domain.Constants.NumberOfBeacons, latitude, longitude, response =>
                {
                    if (response.Code == DomainResponseCode.Success)
                    {
                        var persistService = App.Container.Resolve<IPersistService>();
                        // This fetch's time and position become the baseline for the next distance
                        // and age checks in UpdateNearestBeacons; the raw payload becomes the
                        // cached list.
                        persistService.SetValue(ElteVan.Domain.Constants.BeaconLastUpdateTime, (DateTime?)DateTime.UtcNow);
                        persistService.SetValue(ElteVan.Domain.Constants.BeaconLastLatitude, latitude);
                        persistService.SetValue(ElteVan.Domain.Constants.BeaconLastLongitude, longitude);

                        App.Container.Resolve<IPersistService>().SetValue(ElteVan.Domain.Constants.SavedBeacons, response.Payload);

                        ProcessNearestBeacons(latitude, longitude, response.Payload, onFinish, onFail);
                    }
                    else if (onFail != null)
                    {
                        onFail(new Exception("Error fetching beacons: " + response.Message));
                    }
                    
                    // The flag is cleared only after processing, so no new fetch starts while this
                    // response is still being reconciled.
                    lock (_fetchLock)
                    {
                        _fetching = false;
                    }
                }, exception =>
                {
                    if (onFail != null)
                    {
                        onFail(exception);
                    }

                    // Also cleared on failure, so a later call can fetch again.
                    _fetching = false;
                });
        }

        private void ProcessNearestBeacons(double latitude,
            double longitude,
            List<Beacon> beacons = null,
            Action<Diff<Beacon>> onFinish = null,
            Action<Exception> onFail = null)
        {
            // Takes _updateLock, then _lock: the first serialises this method against
            // ProcessCrossedBeaconRegion, and the second against direct dictionary edits.
            lock (_updateLock)
            lock (_lock)
            {
                if (beacons == null)
                {
                    bool isConsistent;
                    beacons = App.Container.Resolve<IPersistService>()
                        .GetValue<List<Beacon>>(ElteVan.Domain.Constants.SavedBeacons, out isConsistent);
                }

                // Null here means neither the caller nor storage had a list; onFail is raised and
                // the registered set is left untouched.
                if (beacons == null)
                {
                    if (onFail != null)
                    {
                        onFail(new Exception("No beacons to process"));
                    }
                    return;
                }

                var added = new List<Beacon>();
                var deleted = new List<Beacon>();
                var existing = new List<Beacon>();

                var toDelete = new Dictionary<string, Beacon>();
                var toUpdate = new Dictionary<string, Beacon>();

                // Splits the current registrations: deletable beacons become removal candidates,
                // and the rest are kept whatever the new list holds.
                foreach (var registeredBeacon in RegisteredBeacons)
                {
                    var beacon = registeredBeacon.Value;
                    if (beacon.CanBeDeleted)
                    {
                        toDelete[beacon.Identifier] = beacon;
                    }
                    else
                    {
                        toUpdate[beacon.Identifier] = beacon;
                    }
                }

                // Sorts ascending by distance and keeps the nearest NumberOfBeacons; for example,
                // with a limit of 20 and 25 beacons, RemoveRange(20, 5) drops the five farthest.
                beacons = System.Linq.Enumerable.ToList(beacons.OrderBy(x => x.GetMetersFromPoint(latitude, longitude)));
                if (beacons.Count > ElteVan.Domain.Constants.NumberOfBeacons)
                {
                    beacons.RemoveRange(ElteVan.Domain.Constants.NumberOfBeacons, beacons.Count - ElteVan.Domain.Constants.NumberOfBeacons);
                }

                foreach (var beacon in beacons)
                {
                    App.LoggerService.WriteMessage(beacon.Identifier + " : " +
                                            beacon.GetMetersFromPoint(latitude, longitude) + "  (" + beacon.GeoLat + "," + beacon.GeoLon + ")");
                }

                // New identifiers are registered and reported as New. A deletable beacon that is
                // still near moves from toDelete to toUpdate, keeping the registered instance
                // rather than the fetched one, so its CheckinID survives. Registered non-deletable
                // beacons are already in toUpdate.
                foreach (var beacon in beacons)
                {
                    if (!RegisteredBeacons.ContainsKey(beacon.Identifier))
                    {
                        AddBeacon(beacon);
                        added.Add(beacon);
                    }
                    else if (toDelete.ContainsKey(beacon.Identifier))
                    {
                        toUpdate.Add(beacon.Identifier, toDelete[beacon.Identifier]);
                        toDelete.Remove(beacon.Identifier);
                    }
                }

                // Existing holds every registered beacon that survives, whether or not it appeared
                // in the nearest list.
                foreach (var pair in toUpdate)
                {
                    existing.Add(pair.Value);
                }

                // Each deletable beacon missing from the nearest list is unregistered and reported
                // as Deleted.
                foreach (var pair in toDelete)
                {
                    deleted.Add(pair.Value);
                    RemoveBeacon(pair.Value);
                }

                // The set is saved before onFinish runs. onFinish runs while both locks are held,
                // so it must not wait on another thread that takes them.
                SaveRegisteredBeacons();
                if (onFinish != null)
                {
                    onFinish(new Diff<Beacon>
                    {
                        New = added,
                        Existing = existing,
                        Deleted = deleted
                    });
                }
            }
        }

        /// <summary>
        /// The outcome reaches the caller only through onFinish or onError; the early returns call
        /// neither.
        /// </summary>
        public async void ProcessCrossedBeaconRegion(Beacon detectedBeacon,
            bool isExit,
            double latitude,
            double longitude,
            Action<bool> onFinish = null,
            Action<Exception> onError = null)
        {
            Beacon beacon = null;
            // Only beacons already registered are handled. The registered instance, which carries
            // the check-in ID, is used rather than the detected one.
            lock (_updateLock)
            {
                if (RegisteredBeacons.ContainsKey(detectedBeacon.Identifier))
                {
                    beacon = RegisteredBeacons[detectedBeacon.Identifier];
                }
            }

            if (beacon == null)
            {
                App.LoggerService.WriteMessage("NO BEACON RETRIEVED FROM SAVED SET, THIS SHOULDN'T HAPPEN: " + detectedBeacon);
                return;
            }

            var userAccountServiceV2 = App.Container.Resolve<IUserAccountServiceV2>();
            var businessMemberActivityService = App.Container.Resolve<IProgramMemberActivityService>();
            var persistService = App.Container.Resolve<IPersistService>();

            // Without credentials, only a log line is written and neither callback is called.
            if (userAccountServiceV2.UserHasCredentials())
            {
                bool isConsistent;
                var businessName = persistService.GetValue<string>(ElteVan.Domain.Constants.BusinessName, out isConsistent);
                var programID = persistService.GetValue<string>(ElteVan.Domain.Constants.ProgramID, out isConsistent);

                businessMemberActivityService.BeaconCheckInOut(beacon, programID, latitude, longitude, isExit, response =>
                {
                    if (response.Code == DomainResponseCode.Success)
                    {
                        // Item1 is an optional action: it is handled in-app when the application
                        // is active, and otherwise shown as a local notification titled with the
                        // business name.
                        if (response.Payload.Item1 != null)
                        {
                            var state = App.Container.Resolve<IApplicationState>();
                            if (state.State == ApplicationStatus.Active)
                            {
                                App.PushActionResponder.ProcessPushAction(response.Payload.Item1, true, true);
                            }
                            else
                            {
                                App.Container.Resolve<ILocalNotification>().PresentNotification(businessName, response.Payload.Item1.Message, response.Payload.Item1);
                            }
                        }

                        // Item2 is stored as the beacon's CheckinID, which ClearRegisteredBeacons
                        // later uses to check the beacon out. onFinish(true) runs only after the
                        // change is saved.
                        lock (_updateLock)
                        {
                            beacon.LastUpdated = DateTime.UtcNow;
                            beacon.CheckinID = response.Payload.Item2;
                            UpdateBeacon(beacon);
                            SaveRegisteredBeacons();

                            if (onFinish != null)
                            {
                                onFinish(true);
                            }
                        }
                    }
                    else if (onFinish != null)
                    {
                        // A non-success response reports false, while exceptions go to onError
                        // instead.
                        onFinish(false);
                    }
                }, exception =>
                {
                    if (onError != null)
                    {
                        onError(exception);
                    }
                });
            }
            else
            {
                App.LoggerService.WriteMessage("User doesn't have credentials.");
            }
        }
    }
}
