/*
 * Launcher activity shown with the splash theme that at once starts MainActivity. NoHistory drops
 * it from the back stack, so it is not shown again on return.
 */
namespace SplashScreen {
	using Android.App;
	using Android.Content.PM;
	using Android.OS;
	using Android.Widget;
	using Android.Content;
	using Android.Graphics;

	[Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
	public class SplashActivity : Activity
	{
		#region Constructor

		public SplashActivity()
		{
		}

		#endregion

		#region Override Methods

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			this.StartActivity(typeof(ElteVan.Droid.MainActivity));
		}

		#endregion
	}
}
