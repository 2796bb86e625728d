using Autofac;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Services.Implementations
{
	/// <summary>
	/// Keeps the push token in the persist service. A new token is announced with
	/// PushTokenReceived so the device can be registered for the signed-in user.
	/// </summary>
	public class PushTokenStorage : IPushTokenStorage
	{
		private const string PushTokenKey = "PushToken";

		public PushTokenStorage ()
		{
		}

		#region IPushTokenStorage implementation

		public void SetToken (string value)
		{
			App.Container.Resolve<IPersistService> ().SetValue<string> (PushTokenKey, value);
			MessagingCenter.Send<object, string> (this, Constants.PushTokenReceived, value);
		}

		public string GetToken ()
		{
			bool isForBusiness;
			return App.Container.Resolve<IPersistService> ().GetValue<string> (PushTokenKey, out isForBusiness);
		}

		#endregion
	}
}
