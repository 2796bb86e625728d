/*
 * Completes Google sign-in on Android. The token response from the base GoogleSignOnOAuth flow is
 * parsed into an Account, which is used to fetch the signed-in user's profile, and the result
 * becomes a Claim passed to onFinish. Profile fields are flattened to strings in the inherited
 * _userData, and the raw text is kept in RawUserData. A failed profile request calls LogoutGoogle
 * with onError.
 */
using System;
using System.Collections.Generic;

using Xamarin.Auth;
using Android.App;

using Newtonsoft.Json;

using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Droid.Services.Impl
{
	public class AndroidGoogleSignOnOAuth : GoogleSignOnOAuth, IGoogleSignOn
	{	
		public AndroidGoogleSignOnOAuth ()
		{
		}

		protected override void RequestUserProfile(string tokenResponse, Action<Claim> onFinish, Action onError)
		{
			Dictionary<string, string> dict = null;
			try {
				dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(tokenResponse);
			} catch(Exception exc) {
				App.LoggerService.WriteMessage ("Error deserializing token response from Google: " + exc.Message);
			}

			// If the token response could not be parsed, neither onFinish nor onError is called.
			if (dict == null)
				return;

			Account account = new Account(string.Empty, dict);

			var request = new OAuth2Request("GET", new Uri("https://www.googleapis.com/plus/v1/people/me"), null, account);
			request.GetResponseAsync ().ContinueWith (response => {
				if (!response.IsFaulted) {
					_isAuthenticated = true;
					_userData = new Dictionary<string, string>();

					var data = response.Result.GetResponseText ();
					RawUserData = data.Replace("\n", string.Empty); 

					var json = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(data);
					foreach (var item in json) {
						// Each profile value is stored as its ToString(), so nested JSON objects
						// become their JSON text.
						_userData[item.Key] = item.Value.ToString();
					}

					var claim = new Claim {
						Type = ClaimType.Google,
						ClaimID = ID,
						Token = account.Properties.ContainsKey("id_token") ? account.Properties["id_token"] : null,
						AccountDisplay = "Google SignOn: " + (_userData.ContainsKey("displayName") ? _userData["displayName"] : string.Empty),
					};

					if (onFinish != null)
						onFinish (claim);

				} else {
					LogoutGoogle(onError);
				}
			});
		}
	}
}
