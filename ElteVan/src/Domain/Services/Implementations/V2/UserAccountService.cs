/*
 * Wraps the account, sign-up, social-login, notification-settings and device-registration calls to
 * the ElteVan web API behind callback-style methods. Most operations build a request from the
 * caller's business ID and the tokens held by the auth service, then send it through a new
 * RequestHandler inside a task started by the base class. They report results through the caller's
 * onFinish and onError callbacks. Most successful calls pass the response to SetTokens so the
 * stored tokens follow the server, and several also change the login type. Sign-out unregisters
 * the device's push token first when an access token and a push token both exist, and destroys the
 * tokens afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Autofac;

using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Services.Contracts;

using Newtonsoft.Json;

using NodaTime.Serialization.JsonNet;

namespace ElteVan.Domain.Services.Implementations.V2
{
	/// <summary>
	/// Holds no request state of its own beyond two lazily resolved services, so each call reads
	/// the current tokens from the auth service at the moment it builds its request.
	/// </summary>
	public class UserAccountService : ServiceBase, IUserAccountServiceV2
	{
		/// <summary>
		/// Filled either by the AuthService setter or on first read from the Autofac container;
		/// once filled it is never replaced.
		/// </summary>
		private IAuthService _authService;
		/// <summary>
		/// Backing field for PushStorageService, resolved on first read.
		/// </summary>
		private IPushTokenStorage _pushStorageService;

		public UserAccountService()
		{
		}

		/// <summary>
		/// Lazily resolves the auth service from App.Container the first time it is read, then
		/// returns the same instance on every later read.
		/// </summary>
		public IAuthService AuthService
		{
			get
			{
				if (this._authService == null)
				{
					this._authService = App.Container.Resolve<IAuthService>();
				}

				return _authService;
			}
			// The setter only takes effect while the field is still null. A value assigned after
			// the getter has already resolved one, or after an earlier assignment, is silently
			// ignored.
			set
			{
				if (this._authService == null)
				{
					this._authService = value;
				}
			}
		}

		/// <summary>
		/// Read-only and resolved on demand from the container. The methods below resolve
		/// IPushTokenStorage from the container directly instead of going through this property.
		/// </summary>
		public IPushTokenStorage PushStorageService
		{
			get
			{
				if (this._pushStorageService == null)
				{
					this._pushStorageService = App.Container.Resolve<IPushTokenStorage>();
				}
				return _pushStorageService;
			}
		}

		/// <summary>
		/// Requires both a non-empty access token and user ID in memory and the persisted logged-in
		/// flag to exist; the flag's stored value itself does not affect the result.
		/// </summary>
		public bool UserHasCredentials()
		{
			var loggedInCredentials = !string.IsNullOrEmpty(AuthService.AccessToken) && !string.IsNullOrEmpty(AuthService.UserID);

			bool loggedInPreference;
			// The flag is only ever stored as true, so its value tells whether it was saved.
			bool loggedInPreferenceHasValue = App.Container.Resolve<IPersistService>().GetValue<bool>(Constants.UserHasLoggedInKey, out loggedInPreference);

			// Example: the tokens are present but the key was never saved gives false, and the key
			// is saved but the access token is empty also gives false.
			return loggedInCredentials && loggedInPreferenceHasValue;
		}

		/// <summary>
		/// Asks the server whether the current access token and user ID are still accepted for the
		/// given business. The return value is whatever SpawnTask reports, not the outcome of the
		/// request, which arrives only through the callbacks.
		/// </summary>
		public bool CheckCredentials(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					//Create Url
					var requestUri = ApiUrls.CheckCredentials();
					var requestUriString = requestUri.ToString();

					RequestHandler requestHandler = new RequestHandler();
					RequestWithAuth request = new RequestWithAuth()
					{
						AccessToken = this.AuthService.AccessToken,
						UserID = this.AuthService.UserID,
						BusinessID = businessID
					};
					var httpContent = request.ToHttpContent();
					// A null serializer setting is passed because AuthResponse is read without the
					// NodaTime configuration the account calls use.
					var userResponse = requestHandler.Post<RequestWithAuth, AuthResponse>(requestUriString, httpContent, null);
					// Tokens are stored before onFinish runs, so a caller reacting to success
					// already sees the refreshed tokens.
					if (userResponse.Successful)
					{
						//Save Tokens in memory
						this.AuthService.SetTokens(userResponse);
						// This is the only method here that also sets Success to true; the others
						// signal success through Code alone.
						onFinish(new DomainResponse() { Success = true, Code = DomainResponseCode.Success });
					}
					else
					{
						// A failed response with no error code is reported as ErrorCode -1.
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = userResponse.ErrorCode ?? -1,
							Message = userResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					// onFinish is called inside the try block, so an exception thrown by the
					// caller's own onFinish also ends up here. OnError must not be null, because
					// it is invoked without a check.
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Fetches the signed-in user's full account with the current tokens. The JSON settings are
		/// configured for NodaTime with the TZDB provider and passed to Post, so date and time
		/// values in the response can be read.
		/// </summary>
		public bool GetUserAccount(string businessID, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					//Create Url
					var requestUri = ApiUrls.GetUserAccount();
					var requestUriString = requestUri.ToString();

					RequestHandler requestHandler = new RequestHandler();
					RequestWithAuth request = new RequestWithAuth()
					{
						AccessToken = this.AuthService.AccessToken,
						UserID = this.AuthService.UserID,
						BusinessID = businessID
					};
					var settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);

					var httpContent = request.ToHttpContent();

					// The request body is serialized by ToHttpContent. The settings only apply to
					// the AuthUserAccountResponse that comes back.
					var userResponse = requestHandler.Post<RequestWithAuth, AuthUserAccountResponse>(requestUriString, httpContent, settings);
					if (userResponse.Successful)
					{
						// Login type is upgraded only from NotSet, and only for a full
						// account; an account that is an auth claim only leaves it unchanged, and
						// an existing social login type is never overwritten here.
						if (this.AuthService.LoginType == GUI.Models.LoginType.NotSet && !userResponse.Account.IsAuthClaimOnly)
						{
							this.AuthService.LoginType = GUI.Models.LoginType.ElteVan;
						}

						// The login type is adjusted before SetTokens, so both are in place by the
						// time onFinish reports success.
						this.AuthService.SetTokens(userResponse);

						onFinish(new DomainPayloadResponse<UserAccount>() { Code = DomainResponseCode.Success, Payload = userResponse.Account });
					}
					else
					{
						// On failure the response's Account is still passed on as the payload,
						// which may be null if the server sent none.
						onFinish(new DomainPayloadResponse<UserAccount>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = userResponse.ErrorCode ?? -1,
							Message = userResponse.ErrorMessage,
							Payload = userResponse.Account
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Fetches a blank account template for a business with a plain GET: no access token is
		/// sent and SetTokens is not called. Unlike the other methods, both callbacks may be null,
		/// and then the outcome is simply dropped.
		/// </summary>
		public bool GetEmptyUserAccount(string businessID, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> onError)
		{
			return SpawnTask(() =>
			{
				try
				{
					//Create Url
					var requestUri = ApiUrls.GetEmptyUserAccount();
					//Convert Url to string explicitly to see where we are executing.  Hidden by dotnet portable assembly.
					var requestUriString = requestUri.ToString() + businessID;

					RequestHandler requestHandler = new RequestHandler();
					//Create our own Json serializer to handle the Nodatime deserialization.
					var settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);

					// The business ID is appended to the URL string directly, with no separator
					// added, so any slash must already end the ApiUrls value.
					var userResponse = requestHandler.Get<UserAccountResponse>(requestUriString, settings);
					if (onFinish != null)
					{
						if (userResponse.Successful)
						{
							// On success the login type is set to ElteVan unconditionally, unlike
							// GetUserAccount, which only upgrades it from NotSet. The auth service
							// is resolved from the container here instead of through the cached
							// property.
							App.Container.Resolve<IAuthService>().LoginType = GUI.Models.LoginType.ElteVan;
							onFinish(new DomainPayloadResponse<UserAccount>() { Code = DomainResponseCode.Success, Payload = userResponse.Account });
						}
						else
						{
							onFinish(new DomainPayloadResponse<UserAccount>()
							{
								Code = DomainResponseCode.Error,
								ErrorCode = userResponse.ErrorCode ?? -1,
								Message = userResponse.ErrorMessage,
								Payload = userResponse.Account
							});
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions are dropped when no error callback was supplied.
					if (onError != null)
						onError(ex);
				}
			});
		}

		/// <summary>
		/// Posts the caller's modified account, converted to SimplifiedUserAccountDTO, together
		/// with the current access token and user ID. The conversion runs inside the try block, so
		/// a failure there is reported through OnError.
		/// </summary>
		public bool Edit(string businessID, UserAccount modifiedAccount, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();

					var submitChangesUrl = ApiUrls.EditProfileUri();
					var requestString = submitChangesUrl.ToString();
					UpdateUserAccountRequest request = new UpdateUserAccountRequest()
					{
						AccessToken = AuthService.AccessToken,
						UserID = AuthService.UserID,
						BusinessID = businessID,
						Account = (SimplifiedUserAccountDTO)modifiedAccount
					};

					var settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);
					var httpContent = request.ToHttpContent();

					// The same AuthUserAccountResponse shape as GetUserAccount comes back, so the
					// refreshed account and tokens can be taken from it.
					var postUserChangesResponse = requestHandler.Post<UpdateUserAccountRequest, AuthUserAccountResponse>(requestString, httpContent, settings);

					if(postUserChangesResponse.Successful)
					{
						this.AuthService.SetTokens(postUserChangesResponse);
						onFinish(new DomainPayloadResponse<UserAccount>() { Code = DomainResponseCode.Success, Payload = postUserChangesResponse.Account });
					}
					else
					{
						onFinish(new DomainPayloadResponse<UserAccount>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = postUserChangesResponse.ErrorCode ?? -1,
							Message = postUserChangesResponse.ErrorMessage,
							Payload = postUserChangesResponse.Account
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Behaves like Edit but against the sign-up endpoint. It also returns the list of
		/// authentication providers the server accepts for the account.
		/// </summary>
		public bool SignupEditV2(string businessID, UserAccount modifiedAccount, Action<DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();

					var submitChangesUrl = ApiUrls.SignupEditV2();
					var requestString = submitChangesUrl.ToString();
					UpdateUserAccountRequest request = new UpdateUserAccountRequest()
					{
						AccessToken = AuthService.AccessToken,
						UserID = AuthService.UserID,
						BusinessID = businessID,
						Account = (SimplifiedUserAccountDTO)modifiedAccount
					};

					var settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);
					var httpContent = request.ToHttpContent();

					var postUserChangesResponse = requestHandler.Post<UpdateUserAccountRequest, AuthUserAccountResponse>(requestString, httpContent, settings);
					// The tuple is built before Successful is checked, so both branches carry the
					// account and the accepted provider list. Either item may be null if the
					// server omitted it.
					var responsePayload = new Tuple<UserAccount, List<ClaimType>>(postUserChangesResponse.Account, postUserChangesResponse.AcceptedAuthenticationProviders);

					if (postUserChangesResponse.Successful)
					{
						this.AuthService.SetTokens(postUserChangesResponse);
						onFinish(new DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>() { Code = DomainResponseCode.Success, Payload = responsePayload });
					}
					else
					{
						onFinish(new DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = postUserChangesResponse.ErrorCode ?? -1,
							Message = postUserChangesResponse.ErrorMessage,
							Payload = responsePayload
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Creates or updates an account from a social sign-in: the request carries no access
		/// token, only a fresh DTO holding the one claim and the raw provider data.
		/// </summary>
		public bool SocialSignupEditV2(string businessID, string rawUserData, Claim claim, Action<DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();

					var submitChangesUrl = ApiUrls.SocialSignupEditV2();
					var requestString = submitChangesUrl.ToString();

					// The claims dictionary holds exactly one entry, keyed by the claim's own
					// Type. A null claim throws here and is reported through OnError.
					var account = new SimplifiedUserAccountDTO();
					account.Claims = new Dictionary<ClaimType, Claim>();
					account.Claims.Add(claim.Type, claim);
					account.RawUserData = rawUserData;

					CreateUserAccountRequest request = new CreateUserAccountRequest()
					{
						BusinessID = businessID,
						Account = account
					};

					var httpContent = request.ToHttpContent();
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);

					var postUserChangesResponse = requestHandler.Post<CreateUserAccountRequest, AuthUserAccountResponse>(requestString, httpContent, settings);
					var responsePayload = new Tuple<UserAccount, List<ClaimType>>(postUserChangesResponse.Account, postUserChangesResponse.AcceptedAuthenticationProviders);

					// The login type follows the claim: Facebook and Google map to their own login
					// types, and any other claim type leaves the current login type unchanged.
					// Here the type is set before SetTokens, the reverse of SocialSignup.
					if (postUserChangesResponse.Successful)
					{
						if (claim.Type == ClaimType.Facebook)
						{
							AuthService.LoginType = GUI.Models.LoginType.Facebook;
						}
						else if (claim.Type == ClaimType.Google)
						{
							AuthService.LoginType = GUI.Models.LoginType.Google;
						}
						AuthService.SetTokens(postUserChangesResponse);
						onFinish(new DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>() { Code = DomainResponseCode.Success, Payload = responsePayload });
					}
					else
					{
						var response = new DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = postUserChangesResponse.ErrorCode ?? -1,
							Message = postUserChangesResponse.ErrorMessage,
							Payload = responsePayload
						};
						onFinish(response);
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Same social sign-up shape as SocialSignupEditV2, but the provider's user information
		/// goes into Profile as key/value pairs instead of RawUserData. Only the account is
		/// returned.
		/// </summary>
		public bool SocialSignup(string businessID, Dictionary<string, string> userInfo, Claim claim, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();

					var submitChangesUrl = ApiUrls.SocialSignup();
					var requestString = submitChangesUrl.ToString();

					var account = new SimplifiedUserAccountDTO();
					account.Claims = new Dictionary<ClaimType, Claim>();
					account.Claims.Add(claim.Type, claim);
					account.Profile = userInfo;

					CreateUserAccountRequest request = new CreateUserAccountRequest()
					{
						BusinessID = businessID,
						Account = account
					};

					var httpContent = request.ToHttpContent();
					JsonSerializerSettings settings = new JsonSerializerSettings();
					settings.ConfigureForNodaTime(NodaTime.DateTimeZoneProviders.Tzdb);

					var postUserChangesResponse = requestHandler.Post<CreateUserAccountRequest, AuthUserAccountResponse>(requestString, httpContent, settings);

					if (postUserChangesResponse.Successful)
					{
						AuthService.SetTokens(postUserChangesResponse);
						// Login type is changed only after SetTokens, and only for Facebook or
						// Google claims.
						if (claim.Type == ClaimType.Facebook)
						{
							AuthService.LoginType = GUI.Models.LoginType.Facebook;
						}
						else if (claim.Type == ClaimType.Google)
						{
							AuthService.LoginType = GUI.Models.LoginType.Google;
						}
						onFinish(new DomainPayloadResponse<UserAccount>() { Code = DomainResponseCode.Success, Payload = postUserChangesResponse.Account });
					}
					else
					{
						onFinish(new DomainPayloadResponse<UserAccount>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = postUserChangesResponse.ErrorCode ?? -1,
							Message = postUserChangesResponse.ErrorMessage,
							Payload = postUserChangesResponse.Account
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
			});
		}

		/// <summary>
		/// Asks the server to send the verification email again for the signed-in user. Only tokens
		/// are refreshed, and no payload is returned.
		/// </summary>
		public bool ResendEmailVerification(string businessID, Action<DomainResponse> onFinish, Action<Exception> onError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					var verificationUri = ApiUrls.ResendVerification();
					var uriString = verificationUri.ToString();
					RequestWithAuth request = new RequestWithAuth()
					{
						AccessToken = AuthService.AccessToken,
						UserID = AuthService.UserID,
						BusinessID = businessID,
					};
					var requestContent = request.ToHttpContent();

					var authResponse = requestHandler.Post<RequestWithAuth, AuthResponse>(uriString, requestContent, null);
					if (authResponse.Successful)
					{
						AuthService.SetTokens(authResponse);

						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = authResponse.ErrorCode ?? -1,
							Message = authResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					onError(ex);
				}
			});
		}

		/// <summary>
		/// Attaches a social provider claim to the already signed-in account, identified by the
		/// current access token and user ID.
		/// </summary>
		public bool LinkSocialAccount(string businessID, Claim claim, Action<DomainResponse> onFinish, Action<Exception> onError)
		{
			return SpawnTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					var verificationUri = ApiUrls.LinkSocialAccount();
					var uriString = verificationUri.ToString();
					LinkSocialAccountRequest request = new LinkSocialAccountRequest()
					{
						AccessToken = AuthService.AccessToken,
						UserID = AuthService.UserID,
						BusinessID = businessID,
						Claim = claim
					};
					var requestContent = request.ToHttpContent();

					var authResponse = requestHandler.Post<LinkSocialAccountRequest, AuthResponse>(uriString, requestContent, null);
					if (authResponse.Successful)
					{
						AuthService.SetTokens(authResponse);

						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = authResponse.ErrorCode ?? -1,
							Message = authResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					onError(ex);
				}
			});
		}

		/// <summary>
		/// Unlike the account calls, this runs through QueueTask with a lambda that returns true
		/// and an argument of 1, and it also sends the refresh token.
		/// </summary>
		public bool GetUserSettings(string businessID, Action<DomainPayloadResponse<Dictionary<NotificationType, NotificationPreference>>> onFinish, Action<Exception> onError)
		{
			return QueueTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					var url = ApiUrls.GetUserSettings();
					var uriString = url.ToString();
					GetUserSettingsRequest request = new GetUserSettingsRequest()
					{
						BusinessID = businessID,
						UserID = AuthService.UserID,
						AccessToken = AuthService.AccessToken,
						RefreshToken = AuthService.RefreshToken
					};
					var requestContent = request.ToHttpContent();

					var authResponse = requestHandler.Post<GetUserSettingsRequest, GetUserSettingsResponse>(uriString, requestContent, null);
					if (authResponse.Successful)
					{
						AuthService.SetTokens(authResponse);

						var domainResponsePayload = new DomainPayloadResponse<Dictionary<NotificationType, NotificationPreference>>() { Code = DomainResponseCode.Success };
						// NotificationPreferences is preferred when present. If both
						// NotificationPreferences and NotificationSettings are null, the success
						// payload is left null.
						if (authResponse.NotificationPreferences != null)
						{
							domainResponsePayload.Payload = authResponse.NotificationPreferences;
						}
						else if (authResponse.NotificationSettings != null)
						{
							Dictionary<NotificationType, NotificationPreference> settings = new Dictionary<NotificationType, NotificationPreference>();
							foreach (var notificationSetting in authResponse.NotificationSettings)
							{
								// Each plain on/off setting becomes a preference marked as not set
								// by the user. Example: a setting for type K with value true
								// becomes { Type = K, On = true, UserSet = false }.
								settings[notificationSetting.Key] = new NotificationPreference() { Type = notificationSetting.Key, On = notificationSetting.Value, UserSet = false };
							}
							domainResponsePayload.Payload = settings;
						}

						onFinish(domainResponsePayload);
					}
					else
					{
						// On failure an empty dictionary is returned instead of null, so callers
						// can enumerate the payload without a null check.
						onFinish(new DomainPayloadResponse<Dictionary<NotificationType, NotificationPreference>>()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = authResponse.ErrorCode ?? -1,
							Message = authResponse.ErrorMessage,
							Payload = new Dictionary<NotificationType, NotificationPreference>()
						});
					}
				}
				catch (Exception ex)
				{
					onError(ex);
				}
				// The lambda returns true whether the request succeeded, failed or threw.
				return true;
			}, 1);
		}

		/// <summary>
		/// Sends plain on/off values per notification type, along with all three auth values,
		/// through the same QueueTask path as GetUserSettings.
		/// </summary>
		public bool SaveUserSettings(string businessID, Dictionary<NotificationType, bool> settings, Action<DomainResponse> onFinish, Action<Exception> onError)
		{
			return QueueTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					var url = ApiUrls.SaveUserSettings();
					var uriString = url.ToString();
					SaveUserSettingsRequest request = new SaveUserSettingsRequest()
					{
						BusinessID = businessID,
						UserID = AuthService.UserID,
						AccessToken = AuthService.AccessToken,
						RefreshToken = AuthService.RefreshToken,
						NotificationSettings = settings
					};
					var requestContent = request.ToHttpContent();

					var authResponse = requestHandler.Post<SaveUserSettingsRequest, SaveUserSettingsResponse>(uriString, requestContent, null);
					if (authResponse.Successful)
					{
						AuthService.SetTokens(authResponse);

						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = authResponse.ErrorCode ?? -1,
							Message = authResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					onError(ex);
				}
				return true;
			}, 1);
		}

		/// <summary>
		/// Returns true at once. When a device unregistration is queued, the tokens are destroyed
		/// later inside its callbacks, not before this method returns.
		/// </summary>
		public bool Signout()
		{
			var pushStore = App.Container.Resolve<IPushTokenStorage>();
			string pushToken = pushStore.GetToken();
			// Unregistration is attempted only when both the access token and the stored push
			// token are non-empty. Otherwise the tokens are destroyed immediately.
			if (!string.IsNullOrEmpty(AuthService.AccessToken) && !string.IsNullOrEmpty(pushToken))
			{
				this.UnregisterMobileDevice(AppStrings.GetString("BusinessID"), (response) =>
				{
					// The result handling is marshalled to the UI thread. The tokens are destroyed
					// there after the success log or the APIError broadcast, whichever applies.
					Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
					{
						if (response.Code == DomainResponseCode.Success)
						{
							App.LoggerService.WriteMessage("Unregistration Succeeded!");
						}
						else
						{
							Xamarin.Forms.MessagingCenter.Send<Object, DomainResponse>(this, Constants.APIError, response);
						}
						//destroy our original stuff.
						this.AuthService.DestroyTokens();
					});
				}, (unregistrationException) =>
				{
					// On an exception the error is broadcast and the tokens are still destroyed.
					Xamarin.Forms.MessagingCenter.Send<Object, Exception>(this, Constants.APIException, unregistrationException);
					// This exception path runs on whatever thread raised it, not on the UI thread.
					this.AuthService.DestroyTokens();
				});
			}
			else
			{
				//otherwise just destroy stuffs
				this.AuthService.DestroyTokens();
			}

			return true;
		}

		/// <summary>
		/// Registers the stored push token for the current user. The token is read when the queued
		/// task runs, not when this method is called.
		/// </summary>
		public bool RegisterMobileDevice(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError)
		{
			return QueueTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					//Create Url
					var requestUri = ApiUrls.RegisterMobileDevice();
					//Convert request url to string
					var requestUriString = requestUri.ToString();
					var pushStore = App.Container.Resolve<IPushTokenStorage>();

					RegisterMobileDeviceRequest request = new RegisterMobileDeviceRequest()
					{
						BusinessID = businessID,
						AccessToken = AuthService.AccessToken,
						RefreshToken = AuthService.RefreshToken,
						UserID = AuthService.UserID,
						MobileDeviceKey = pushStore.GetToken()
					};
					var httpContent = request.ToHttpContent();

					var registerResponse = requestHandler.Post<RegisterMobileDeviceRequest, RegisterMobileDeviceResponse>(requestUriString, httpContent, null);
					if (registerResponse.Successful)
					{
						AuthService.SetTokens(registerResponse);

						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = registerResponse.ErrorCode ?? -1,
							Message = registerResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
				return true;
			}, 1);
		}

		/// <summary>
		/// Access token and user ID are captured here, before queueing. The refresh token and the
		/// push token are read only when the task runs.
		/// </summary>
		public bool UnregisterMobileDevice(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError)
		{
			//since this is a potential logout request which can set our tokens to null,
			//queue it in the background to make sure every thing else processes first

			//make sure to grab local references to the stored member variables
			string accessTokenHolder = this.AuthService.AccessToken;
			string userIdHolder = this.AuthService.UserID;
			// A successful response is reported without calling SetTokens, so the stored tokens
			// are left for the caller to destroy.
			return QueueTask(() =>
			{
				try
				{
					RequestHandler requestHandler = new RequestHandler();
					//Create Url
					var requestUri = ApiUrls.UnregisterMobileDevice();
					//Convert request url to string
					var requestUriString = requestUri.ToString();
					var pushStore = App.Container.Resolve<IPushTokenStorage>();

					RegisterMobileDeviceRequest request = new RegisterMobileDeviceRequest()
					{
						BusinessID = businessID,
						AccessToken = accessTokenHolder,
						RefreshToken = AuthService.RefreshToken,
						UserID = userIdHolder,
						MobileDeviceKey = pushStore.GetToken()
					};
					var httpContent = request.ToHttpContent();

					var unregisterResponse = requestHandler.Post<RegisterMobileDeviceRequest, RegisterMobileDeviceResponse>(requestUriString, httpContent, null);
					if (unregisterResponse.Successful)
					{
						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = unregisterResponse.ErrorCode ?? -1,
							Message = unregisterResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
				return true;
			}, 1);
		}

		/// <summary>
		/// Sends only the auth values and the business ID to the app-info endpoint. A successful
		/// response refreshes the tokens like the other authenticated calls.
		/// </summary>
		public bool RegisterAppInfo(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError)
		{
			return QueueTask(() =>
			{
				try
				{
					//Create Url
					var requestUri = ApiUrls.RegisterAppInfo();
					//Convert request url to string
					var requestUriString = requestUri.ToString();

					RequestWithAuth request = new RequestWithAuth()
					{
						BusinessID = businessID,
						AccessToken = AuthService.AccessToken,
						RefreshToken = AuthService.RefreshToken,
						UserID = AuthService.UserID
					};
					RequestHandler requestHandler = new RequestHandler();
					var httpContent = request.ToHttpContent();

					var registerResponse = requestHandler.Post<RegisterMobileDeviceRequest, RegisterMobileDeviceResponse>(requestUriString, httpContent, null);
					if (registerResponse.Successful)
					{
						AuthService.SetTokens(registerResponse);

						onFinish(new DomainResponse() { Code = DomainResponseCode.Success });
					}
					else
					{
						onFinish(new DomainResponse()
						{
							Code = DomainResponseCode.Error,
							ErrorCode = registerResponse.ErrorCode ?? -1,
							Message = registerResponse.ErrorMessage
						});
					}
				}
				catch (Exception ex)
				{
					OnError(ex);
				}
				return true;
			}, 1);
		}

		/// <summary>
		/// Blocks the calling thread for about one second and then hands payload to completion on
		/// that same thread.
		/// </summary>
		public void Delay<T>(T payload, Action<T> completion)
		{
			try
			{
				Task task = Task.Delay(1000);
				// The result of Wait is not checked, so completion runs even if the wait ends
				// before the delay completes.
				task.Wait(1001);
				completion(payload);
			}
			catch (Exception ex)
			{
				// Any exception, including one thrown by completion, is only logged and never
				// passed back to the caller.
				App.LoggerService.WriteMessage("Something blew up: " + ex);
			}
		}
	}
}
