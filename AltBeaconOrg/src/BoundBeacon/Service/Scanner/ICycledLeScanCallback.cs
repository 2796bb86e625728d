using Android.Runtime;

namespace AltBeaconOrg.BoundBeacon.Service.Scanner {

	[Register ("org/altbeacon/beacon/service/scanner/CycledLeScanCallback", "", "")]
	public partial interface ICycledLeScanCallback : IJavaObject {
	}
}
