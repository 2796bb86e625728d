using System;
using System.IO;
using System.Linq;
using ElteVan.Stubs.Server;
using Xunit;

namespace ElteVan.Tests
{
	/// <summary>
	/// Background beacon check-ins of the member app as the Launcher runs it (its own process), against the
	/// collection's server.
	/// </summary>
	[Collection (ServerCollection.Name)]
	public class BeaconCheckInTests : IDisposable
	{
		readonly AppSession _session;
		readonly string _data = Path.Combine (Path.GetTempPath (), "eltevan-beacons-" + Guid.NewGuid ().ToString ("N"));

		public BeaconCheckInTests (AppSession session)
		{
			_session = session;
		}

		public void Dispose ()
		{
			try { Directory.Delete (_data, true); } catch (IOException) { }
		}

		CheckIn LastCheckIn (string beaconID)
		{
			lock (_session.Server) {
				var member = _session.Server.FindEmail (AppSession.Email);
				return _session.Server.CheckIns.Values.Where (c => c.UserID == member.ID && c.BeaconID == beaconID).OrderBy (c => c.In).LastOrDefault ();
			}
		}

		[Fact]
		public void EnteringABeaconRegionChecksInAndPostsItsMessageAndLeavingChecksOut ()
		{
			using (var run = new LauncherTests.Run (_data)) {
				run.SignIn ();
				run.Do ("home");
				run.Do ("location 52.3752 4.8960");
				run.Do ("beacon 6f1c2a4e-0b7d-4c1e-9a53-2d8e5b7c1a01 100 1 -60");

				Assert.Contains ("Welcome to ElteVan Centrum! Ask for today's coffee.", run.Do ("notifications"));
				var checkIn = LastCheckIn ("bcn-centrum-door");
				Assert.NotNull (checkIn);
				Assert.Null (checkIn.Out);
				// Nothing is sighted any more: the region is left once the exit period has passed.
				_session.WaitFor (() => checkIn.Out != null, "the check-out", 30);
				Assert.Same (checkIn, LastCheckIn ("bcn-centrum-door"));
			}
		}
	}
}
