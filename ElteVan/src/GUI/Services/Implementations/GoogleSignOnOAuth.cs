using System;
using System.Collections.Generic;
using System.Net.Http;
using ElteVan.Domain;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Services.Contracts;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ElteVan.GUI.Services.Implementations
{
	/// <summary>
	/// Google sign-in with the OAuth 2 code flow: LoginGoogle opens Google's consent page (GoogleAuthUrl) in the
	/// browser, the platform hands the code from the redirect to ReceivedGoogleCode, which trades it for tokens
	/// (GoogleTokenUrl); the platform then asks for the profile in RequestUserProfile.
	/// </summary>
	public abstract class GoogleSignOnOAuth : IGoogleSignOn
	{
		protected bool _isAuthenticated;
		protected Dictionary<string, string> _userData;
		Action<Claim> _onFinish;
		Action _onError;

		public bool IsAuthenticated => _isAuthenticated;

		public string ID => Field ("id");

		public string Email
		{
			get
			{
				var emails = Field ("emails");
				return emails == null ? null : (string)JArray.Parse (emails) [0] ["value"];
			}
		}

		public Dictionary<string, string> UserData => _userData;

		public string RawUserData { get; set; }

		public void LoginGoogle (Action<Claim> onFinish, Action onError)
		{
			_onFinish = onFinish;
			_onError = onError;
			Device.OpenUri (new Uri (AppStrings.GetString ("GoogleAuthUrl") + "?response_type=code&client_id=" + Uri.EscapeDataString (AppStrings.GetString (Constants.GoogleAndroidClientID) ?? "")
				+ "&redirect_uri=" + Uri.EscapeDataString (AppStrings.GetString (Constants.GoogleRedirect) ?? "")
				+ "&scope=" + Uri.EscapeDataString (AppStrings.GetString (Constants.GoogleScope) ?? "")));
		}

		public void LogoutGoogle (Action onFinish = null)
		{
			_isAuthenticated = false;
			_userData = null;
			RawUserData = null;
			onFinish?.Invoke ();
		}

		public async void ReceivedGoogleCode (string code)
		{
			string tokenResponse;
			try
			{
				using (var client = new HttpClient ())
				{
					var response = await client.PostAsync (AppStrings.GetString ("GoogleTokenUrl"), new FormUrlEncodedContent (new Dictionary<string, string> {
						{ "code", code },
						{ "client_id", AppStrings.GetString (Constants.GoogleAndroidClientID) ?? "" },
						{ "redirect_uri", AppStrings.GetString (Constants.GoogleRedirect) ?? "" },
						{ "grant_type", "authorization_code" },
					}));
					response.EnsureSuccessStatusCode ();
					tokenResponse = await response.Content.ReadAsStringAsync ();
				}
			}
			catch (Exception e)
			{
				App.LoggerService.WriteMessage ("Google token request failed: " + e.Message);
				_onError?.Invoke ();
				return;
			}
			RequestUserProfile (tokenResponse, _onFinish, _onError);
		}

		/// <summary>
		/// Fetches the profile with the token response's tokens, fills the user data and calls onFinish with the claim.
		/// </summary>
		protected abstract void RequestUserProfile (string tokenResponse, Action<Claim> onFinish, Action onError);

		string Field (string key)
		{
			string value = null;
			_userData?.TryGetValue (key, out value);
			return value;
		}
	}
}
