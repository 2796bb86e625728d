/*
 * Signs the user in with Facebook through an OAuth2 web flow, then fetches their profile with the
 * Graph client and passes the caller a Claim built from the token and profile id. Token, expiry,
 * email, id and profile data are kept in public properties on the instance. Because of that, a
 * later LoginFacebook call after success skips the web flow and builds the claim from the stored
 * values. LogoutFacebook clears the sign-in flag, token, expiry and email, and it also runs when
 * the OAuth flow finishes without authenticating.
 */
namespace ElteVan.Droid
{
	using System;
	using System.Collections.Generic;
	using Facebook;
	using Xamarin.Auth;
	using ElteVan.GUI.Services.Contracts;
	using ElteVan.Domain.DTO.User.V2;
	using Newtonsoft.Json;

	public class AndroidFacebook : IFacebook
	{
		#region Attributes

		private AccountStore _accountStore;

		#endregion

		#region Constructor

		public AndroidFacebook()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Created from the current activity on first read and reused afterward.
		/// </summary>
		private AccountStore AccountStore
		{
			get
			{
				if (_accountStore == null)
				{
					_accountStore = AccountStore.Create(MainActivity.GetActivity());
				}

				return _accountStore;
			}
		}

		public bool IsAuthenticated { get; set; }

		public string AccessToken { get; set; }

		public DateTime Expiration { get; set; }

		public string UserEmail { get; set; }

		public string ID { get; set; }

		public Dictionary<string, string> UserData { get; set; }

		public string RawUserData { get; set; }

		#endregion

		#region IFacebook implementation

		public void Initialize()
		{
			// Do nothing...
		}

		public void LoginFacebook(Action<Claim> onFinish, Action onError)
		{
			// Already signed in: the claim comes from stored values without contacting Facebook,
			// and nothing happens if onFinish is null.
			if (IsAuthenticated) {
				if (onFinish != null) {
					Claim claim = new Claim {
						AccountDisplay = UserEmail + " (Facebook)",
						Token = AccessToken,
						ClaimID = ID,
						Type = ClaimType.Facebook
					};

					onFinish(claim);
				}
			} else {
				// Client id, scope, authorize URL and redirect URL all come from app strings, and
				// a malformed URL string makes the Uri constructor throw here.
				var auth = new OAuth2Authenticator(
								AppStrings.GetString("FacebookID"),
								AppStrings.GetString("FacebookScope"),
								new Uri(AppStrings.GetString("FacebookAuthUrl")),
								new Uri(AppStrings.GetString("FacebookRedirect")));

        		var activity = MainActivity.GetActivity();
        		// Errors reach the caller through the Error handler below, not through messages in
        		// the login UI.
        		auth.ShowUIErrors = false;

        		auth.Completed += (sender, eventArgs) => {
        			if (eventArgs.IsAuthenticated)
					{
						IsAuthenticated = true;
						var accountProperties = eventArgs.Account.Properties;

						if (accountProperties.ContainsKey("access_token"))
							AccessToken = accountProperties["access_token"];

						if (accountProperties.ContainsKey("expires_in"))
							Expiration = DateTime.Now.AddSeconds(Convert.ToDouble(accountProperties["expires_in"]));

						// The profile fetch decides whether onFinish or onError is called.
						GetMyInfo(onFinish, onError);
					}
					else
					{
						// A canceled or failed flow resets the state and calls neither callback.
						LogoutFacebook();
					}
        		};

				auth.Error += (sender, e) =>
				{
					if (onError != null)
						onError();
				};

				// Opens the login UI as a new activity, and results come back through the
				// Completed and Error handlers.
				activity.StartActivity(auth.GetUI(activity));
			}
		}

		public void LogoutFacebook()
		{
			IsAuthenticated = false;
			AccessToken = null;
			Expiration = DateTime.MinValue;
			UserEmail = null;
		}

		#endregion

		#region Private Helpers

		private void GetMyInfo(Action<Claim> onFinish, Action onError)
		{
			var fb = new FacebookClient(AccessToken);
			var fields = AppStrings.GetString("FacebookFields");

			// The requested fields come from app strings, and the response is read as a map from
			// field name to value.
			fb.GetTaskAsync("me?fields=" + fields).ContinueWith(t =>
			{
				if (!t.IsFaulted)
				{
					Dictionary<string, string> data = new Dictionary<string, string>();
					var result = (IDictionary<string, object>)t.Result;

					foreach (var obj in result)
					{
						data[obj.Key] = obj.Value.ToString();
					}

					ID = (string)result["id"];
					UserData = data;
					RawUserData = JsonConvert.SerializeObject(data);

					object email = null;
					// Email is optional: when it is absent, UserEmail keeps its earlier value and
					// the claim's UserEmail is null.
					if (result.TryGetValue("email", out email))
						UserEmail = (string)email;

					if (ID != null) {
						Claim claim = new Claim {
							AccountDisplay = UserEmail + " (Facebook)",
							Token = AccessToken,
							ClaimID = ID,
							Type = ClaimType.Facebook,
							UserEmail = (string)email
						};

						if (onFinish != null)
							onFinish(claim);
					} else {
						if (onError != null)
							onError();
					}
				}
				else
				{
					if (onError != null)
						onError();
				}
			});
		}

		#endregion
	}
}
