/*
 * Stores values in Application.Current.Properties and saves them on the main thread.
 */
using Xamarin.Forms;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Services.Implementations
{
	public class PersistService : IPersistService
	{
		public PersistService ()
		{
		}

		#region IPersistService implementation

		public void SetValue<T> (string key, T value)
		{
			Application.Current.Properties [key] = value;

			Device.BeginInvokeOnMainThread(()=>{
				// The save is not awaited, so SetValue returns before it completes.
				Application.Current.SavePropertiesAsync ();
			});
		}

		public T GetValue<T> (string key, out bool isForBusiness)
		{
			// No per-business distinction is made here, so the flag is always true.
			isForBusiness = true;
			object value;
			if(Application.Current.Properties.TryGetValue(key, out value))
			{
				if(value is T){
					return (T) value;
				}
			}

			return default(T);
		}

		#endregion
	}
}
