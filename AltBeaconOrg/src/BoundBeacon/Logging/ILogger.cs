using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Logging {

	[Register ("org/altbeacon/beacon/logging/Logger", "", "")]
	public partial interface ILogger : IJavaObject {
	}
}
