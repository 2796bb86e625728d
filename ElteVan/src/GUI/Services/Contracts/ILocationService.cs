using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Services.Contracts {

	/// <summary>
	/// Device location and beacon monitoring and ranging.
	/// </summary>
	public interface ILocationService {
		
		/// <summary>
		/// Latest known latitude.
		/// </summary>
		double GetLat();
		
		/// <summary>
		/// Latest known longitude.
		/// </summary>
		double GetLon();
		
		/// <summary>
		/// Whether location is turned on.
		/// </summary>
		bool IsEnabled();
		
		/// <summary>
		/// Begins location updates.
		/// </summary>
		void StartLocationUpdates();
		
		/// <summary>
		/// Ends location updates.
		/// </summary>
		void StopLocationUpdates();

		/// <summary>
		/// Call this before any beacon method; devices without beacon support return false.
		/// </summary>
		bool SupportsBeacons();

		/// <summary>
		/// Begins monitoring beacon regions.
		/// </summary>
		void StartMonitoringBeacons();

		/// <summary>
		/// Ends beacon monitoring.
		/// </summary>
		void StopMonitoringBeacons();
		
		/// <summary>
		/// True while a ranging session is running.
		/// </summary>
		bool RangingBeacons { get; }
	
		/**
     * This method initiates a beacon ranging session and pings the given
     * detection handler whenever the beacon is detected. This systems iterates through a list of UUIDs and attempts to find the target beacon.
     * The system may directly call into the library here or might just call the monitor beacon service directly.
     *
     * @since 5.34
     * @param beacon The beacon that is to be ranged per this request
     * @param detect Method to execute when the beacon has been detected (note that if the beacon is lost, the implementation should conintue to detect
     *    the same beacon in the future) 
     */
		bool StartRangingBeacon(Beacon beacon, Action<IEnumerable<Beacon>> detect = null);

		/**
         * This method stops ranging for the given beacon if the system recognizes the beacon to be a valid ranged beacon. This method halts ranging for the
         * given beacon. If the beacon is not in the ranging service, then this method does not do anything at all.
         *
         * @since 5.34
         * @param beacon The beacon that is to be ranged
         */
		void StopRangingBeacon(Beacon beacon = null);
	}

}
