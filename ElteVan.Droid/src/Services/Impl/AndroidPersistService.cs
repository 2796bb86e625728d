using Android.Accounts;
using Android.Content;
using Android.Preferences;

using Newtonsoft.Json;
using ElteVan.GUI.Services.Contracts;
using System.Collections.Generic;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidPersistService : IPersistService, IRequiresContext
	{
		private object _read_properties_lock;

		private Dictionary<string, object> _cachedValues;

		public Context _context;
		public Context Context { 
			get {

				if (MainActivity.GetActivity () != null)
					return MainActivity.GetActivity ();
				else
					return _context;

			}
			set {
				_context = value;
			}
		}

		public AndroidPersistService ()
		{ 
			_read_properties_lock = new object();
			_cachedValues = new Dictionary<string, object>();
		}

		// NOTE: Xamarin.Insights does not work with Application or Activity context when reporting
		// errors- them being serializable in the Xamarin.Insights.Report(). This is why you see casting of 
		// these types to strings in the error methods below.
		// Also, we need to make sure we send a <Dictionary<string, string>> instead
		// of <Dictionary<string, object>>.
		public void SetValue<T>(string key, T value)
		{
			SetValue (key, value, null);
		}

		public void SetValue<T>(string key, T value, Android.Content.ISharedPreferences prefs)
		{	
			// Writes share the lock used by reads, so a read and a write never touch the cache
			// at the same time.
			lock (_read_properties_lock) {
				ISharedPreferencesEditor editor = null;
				string jsonValue = null;
				try {
					bool prefsOpenedHere = false;
					// Preferences opened here are disposed here; preferences passed in by the
					// caller are left for the caller to dispose.
					if (prefs == null) {
						prefsOpenedHere = true;
						prefs = PreferenceManager.GetDefaultSharedPreferences (Context);
					}

					jsonValue = JsonConvert.SerializeObject (value);
					editor = prefs.Edit ();

					// Storing the type's default value (null, 0, false) deletes the key from both
					// cache and preferences, so GetValue later returns that default anyway.
					if (object.Equals (value, default(T))) {
						_cachedValues.Remove (key);
						editor.Remove (key);
					} else {
						_cachedValues [key] = value;
						editor.PutString (key, jsonValue);
					}

					editor.Commit ();
					// If Commit or serialisation throws, the editor and any preferences opened
					// here are not disposed; the error is only reported.
					editor.Dispose ();
					if (prefsOpenedHere) {
						prefs.Dispose ();
					}
				} catch (System.Exception exc) {
					var errorData = new Dictionary<string, string> ();
					errorData.Add ("Key", key);
					errorData.Add ("Value", jsonValue != null ? jsonValue : "null");
					errorData.Add ("Context", Context != null ? Context.ToString() : "null");
					errorData.Add ("Prefs", prefs != null && prefs.Handle != System.IntPtr.Zero ? prefs.ToString() : "null");
					errorData.Add ("Message", exc.Message != null ? exc.Message : "null");
					errorData.Add ("StackTrace", exc.StackTrace != null ? exc.StackTrace : "null");
					Xamarin.Insights.Report (exc, errorData, Xamarin.Insights.Severity.Critical);
				}
			}
		}	
			
		/// <summary>
		/// isForThisBusiness is always set to true here.
		/// </summary>
		public T GetValue<T>(string key, out bool isForThisBusiness) {
			object ret;

			lock (_read_properties_lock) {
				isForThisBusiness = true;

				ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences (Context);
				ret = GetValue<T> (key, prefs);
				prefs.Dispose ();

				// Move a value still stored in the activity's private preferences to the default preferences.
				if (object.Equals (ret, default(T))) {
					if (MainActivity.GetActivity () != null) {
						var defaultPrefs = MainActivity.GetActivity ().GetPreferences (FileCreationMode.Private);
						var val = GetValue<T> (key, defaultPrefs);
						if (!object.Equals (ret, val)) {
							ret = val;

							// The value is copied to the default preferences first and then
							// removed from the activity's preferences, so a failure between the
							// two leaves a duplicate rather than losing it.
							this.SetValue (key, val);
							this.SetValue (key, default(T), defaultPrefs);
						}
						defaultPrefs.Dispose();
					}
				}
			}
			return (T)ret;
		}

		/// <summary>
		/// The cache is checked before the given preferences, so a cached key returns its cached
		/// value whichever preferences object is passed in.
		/// </summary>
		T GetValue<T>(string key, Android.Content.ISharedPreferences prefs)
		{
			object val;

			// first check the cache 
			if (!_cachedValues.TryGetValue(key, out val))  { // cache failed, must go to disk

				string json = prefs.GetString (key, null);
				if (json != null) {
					// A deserialised value is cached even when it equals default.
					val = JsonConvert.DeserializeObject<T> (json);
					_cachedValues [key] = val;
				} else { // Ok nothing, just return a default value of whatever was requested!
					val = default(T);
				}
			}
			return (T)val;
		}
	}
}
