// Stand-in for Xamarin.Forms.Platform.Android: the Android signature of Forms.Init. The headless platform
// services themselves are set up by Init() (stubs/Android/Forms).
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
	public static partial class Forms
	{
		public static Context Context { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			Init();
		}
	}
}
