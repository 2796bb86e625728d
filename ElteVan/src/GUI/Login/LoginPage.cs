/*
 * Hosts the login screen as a web view whose JavaScript callbacks drive native flows: password
 * login, signup, Facebook and Google sign-in, forgot password, cancel and error reporting. A
 * successful auth response leads to fetching the user account, which either closes the modal or
 * routes to a profile page. A failed one becomes a synthetic error response handled by the same
 * code that handles social signup errors, which may offer account linking or a choice of provider.
 * AttemptedClaim and ShouldLink carry a pending social link across these steps and are cleared on
 * cancel or decline. Errors and exceptions are broadcast through MessagingCenter, and UI work is
 * pushed to the main thread.
 */
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI.AlertHandling;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ElteVan.GUI.Login
{
    public class LoginPage : WebModalPage, ILoginPage
    {
        #region Variables

        /// <summary>
        /// A second activity view, separate from the inherited one, shown while social signup and
        /// account creation calls run; error paths dismiss both views because a response may arrive
        /// from either flow.
        /// </summary>
        ActivityView APIActivity;

        #endregion

        #region Constructor

        public LoginPage()
        {
            // The inherited view is formatted in place, so the return value is ignored; the new
            // view is formatted and kept.
            ActivityViewHelper.FormatActivityView(ActivityView);
            APIActivity = ActivityViewHelper.FormatActivityView(new ActivityView());
            ShouldShowSignOutPrompt = true;
            GetWebView().WebViewBackingColor = AppStylesheet.ColorFromKey("DefaultBackgroundColor");
            // Callback names must match the names the page script invokes; each handler marshals
            // its own UI work to the main thread because the callback thread is not assumed.
            GetWebView().RegisterCallback("ElteVanLogin", str => { ElteVanLogin(); });
            GetWebView().RegisterCallback("ElteVanSignup", str =>
            {
                // The signup payload is read as a JSON object of string values; with no Email key,
                // email stays null and the profile form opens without a prefilled address.
                Dictionary<string, string> dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(str);
                string email = null;
                dictionary.TryGetValue("Email", out email);
                CreateAccount(email);
            });
            GetWebView().RegisterCallback("FacebookLogin", str => { FacebookLogin2(); });
            GetWebView().RegisterCallback("GoogleLogin", str => { GoogleLogin2(); });
            GetWebView().RegisterCallback("HandleAuthResponse", str => { LoginAttempt(str); });
            GetWebView().RegisterCallback("ForgotPassword", str => { ForgotPassword(str); });
            GetWebView().RegisterCallback("CreateAccount", str => { CreateAccount(); });
            GetWebView().RegisterCallback("Cancel", str =>
            {
                // Clearing the query parameters, pending claim, URL and link flag makes the next
                // appearance start from the default login URL with no link pending.
                App.LoggerService.WriteMessage("USER CANCELLED");
                Parameters = null;
                AttemptedClaim = null;
                UrlString = null;
                ShouldLink = false;
            });
            GetWebView().RegisterCallback("Error", str =>
            {
                App.LoggerService.WriteMessage("LOGIN ERROR: " + str);
                // The script error is wrapped as an Error DomainResponse so it goes through the
                // same overridable HandleErrorResponse as service errors.
                WebError error = JsonConvert.DeserializeObject<WebError>(str);
                var erroResponse = new DomainResponse { Code = DomainResponseCode.Error, ErrorCode = error.ErrorCode, Message = error.ErrorMessage };
                Device.BeginInvokeOnMainThread(() =>
                {
                    GetActivityView().DismissActivityView(null);
                    HandleErrorResponse(erroResponse);
                });
            });
        }

        #endregion

        #region ILoginPage

        /// <summary>
        /// Set to true only when the user accepts linking or picks a provider while a claim is
        /// pending; HandleUserAccount reads it to decide whether to call LinkClaim.
        /// </summary>
        public bool ShouldLink { get; set; }

        /// <summary>
        /// The social claim that began the current sign-in attempt; SocialLogin only fills it when
        /// empty, so a second social login made in order to link keeps the first claim as the one
        /// to link.
        /// </summary>
        public Claim AttemptedClaim { get; set; }

        void FacebookLogin2()
        {
            // Facebook logout is called before each login; the failure callback only logs, since
            // no activity view has been shown yet.
            var fbService = App.Container.Resolve<IFacebook>();
            fbService.LogoutFacebook();
            fbService.LoginFacebook(
            (claim) =>
            {
                SocialLogin(fbService.RawUserData, claim);
            }, () =>
            {
                App.LoggerService.WriteMessage("Unable to connect with Facebook");
            });
        }

        void GoogleLogin2()
        {
            var googleService = App.Container.Resolve<IGoogleSignOn>();
            googleService.LoginGoogle(
            (claim) =>
            {
                //Email needs to be updated if user has more than one email.
                var dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(googleService.RawUserData);
                // Google's raw data may list several addresses under "emails" as objects with a
                // "value" key; the first one replaces the claim email, so with two entries the
                // first entry's value is used.
                object emails;
                if (dictionary.TryGetValue("emails", out emails))
                {
                    var tokenArray = emails as JArray;
                    if (tokenArray != null)
                    {
                        var emailList = tokenArray.ToObject<List<Dictionary<string, string>>>();
                        if (emailList.Count > 0)
                        {
                            var emailDict = emailList[0];
                            if (emailDict.ContainsKey("value"))
                            {
                                claim.UserEmail = emailDict["value"];
                            }
                        }
                    }
                }
                // The raw provider data is passed to the signup service unchanged, together with
                // the possibly updated claim.
                SocialLogin(googleService.RawUserData, claim);
            }, () =>
            {
                App.LoggerService.WriteMessage("Unable to connect with Google");
            });
        }

        void SocialLogin(string rawUserData, Claim socialClaim)
        {
            if (AttemptedClaim == null)
            {
                AttemptedClaim = socialClaim;
            }
            // The service call starts only inside the present callback, after the activity view is
            // shown; on success the view is left for HandleUserAccountResponse or the modal
            // dismissal to remove.
            Device.BeginInvokeOnMainThread(() =>
            {
                APIActivity.PresentActivityViewInAbsoluteLayout(GetContainer(), () =>
                {
                    var userService = App.Container.Resolve<IUserAccountServiceV2>();
                    userService.SocialSignupEditV2(AppStrings.GetString("BusinessID"), rawUserData, socialClaim,
                    (socialSignupResponse) =>
                    {
                        HandleUserAccountResponse(socialSignupResponse);
                    }, (error) =>
                    {
                        // After an exception the pending claim is cleared so the next social
                        // attempt starts a new sequence; ShouldLink is left as it was.
                        AttemptedClaim = null;
                        MessagingCenter.Send<object, Exception>(this, Constants.APIException, error);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            APIActivity.DismissActivityView(null);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Overridable hook for script-reported errors; by default it broadcasts the response as an
        /// APIError.
        /// </summary>
        protected virtual void HandleErrorResponse(DomainResponse errorResponse)
        {
            MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, errorResponse);
        }

        /// <summary>
        /// Handles both social signup responses and the synthetic responses built by LoginAttempt
        /// from a failed web login; it runs on the main thread as an async lambda so the alerts can
        /// be awaited.
        /// </summary>
        void HandleUserAccountResponse(DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>> response)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (response.Code == DomainResponseCode.Success)
                {
                    var account = response.Payload.Item1;
                    HandleUserAccount(account);
                }
                else
                {
                    GetActivityView().DismissActivityView(null);
                    APIActivity.DismissActivityView(null);

                    // The address is already registered for a password account: if the user
                    // agrees, the web view is reloaded at the ElteVan login URL, and with a
                    // pending claim that has an email, "email=<address>&linkmode=true" is appended
                    // after "?" or, if the URL already has a query, after "&".
                    if (response.ErrorCode == ErrorCodes.EltevanUserAlreadyExists)
                    {
                        var alertResult = await App.AlertPresenter.DisplayAlert(AppResources.AccountFound, AppResources.LinkAccountText,
                            AppResources.NotNow, AppResources.LinkAccount);
                        // Any result other than Cancel is taken as acceptance; ShouldLink is only
                        // set when a claim is pending, so that a later password login links it.
                        if (alertResult != AlertResult.Cancel)
                        {
                            if (AttemptedClaim != null)
                            {
                                ShouldLink = true;
                            }
                            string url = ApiUrls.ElteVanLogin().ToString();
                            if (AttemptedClaim != null && AttemptedClaim.UserEmail != null)
                            {
                                string separator = null;
                                if (url.Contains("?"))
                                {
                                    separator = "&";
                                }
                                else
                                {
                                    separator = "?";
                                }
                                url += separator + "email=" + AttemptedClaim.UserEmail;
                                url += "&linkmode=true";

                            }
                            GetWebView().Uri = new Uri(url);
                        }
                        else
                        {
                            ShouldLink = false;
                            AttemptedClaim = null;
                        }
                    }
                    else if (response.ErrorCode == ErrorCodes.SocialUserAlreadyExists && response.Payload.Item2 != null)
                    {
                        // Each offered provider is stored under its button index, and the
                        // AlertResult cast to int is used as that index; for example, with
                        // [Facebook, Google], a result of 1 starts Google sign-in.
                        var claimTypeDict = new Dictionary<int, ClaimType>();
                        var choices = new List<string>();
                        for (int i = 0; i < response.Payload.Item2.Count; i++)
                        {
                            var claimType = response.Payload.Item2[i];
                            claimTypeDict[i] = claimType;
                            choices.Add(claimType.ToString());
                        }

                        var buttonResponse = await App.AlertPresenter.DisplayAlert("You already have an account", "This account already exists. Please choose one of these login methods to continue.",
                            AppResources.Cancel, choices.ToArray());
                        if (buttonResponse != AlertResult.Cancel)
                        {
                            var indexChosen = (int)buttonResponse;
                            if (AttemptedClaim != null)
                            {
                                ShouldLink = true;
                            }

                            // Only Facebook and Google start a new login; any other chosen type
                            // does nothing further.
                            var claimChosen = claimTypeDict[indexChosen];
                            if (claimChosen == ClaimType.Facebook)
                            {
                                FacebookLogin2();
                            }
                            else if (claimChosen == ClaimType.Google)
                            {
                                GoogleLogin2();
                            }
                        }
                        else
                        {
                            ShouldLink = false;
                            AttemptedClaim = null;
                        }
                    }
                    else if (response.ErrorCode == ErrorCodes.EmailNotSharedFromSocial)
                    {
                        // Without an email from the provider, the account cannot be created, so
                        // link state is cleared, an alert is shown without awaiting it, and the
                        // error is broadcast.
                        ShouldLink = false;
                        AttemptedClaim = null;
                        App.AlertPresenter.DisplayAlert(AppResources.EmailRequired, AppResources.SocialEmailRequiredMessage,
                            AppResources.Ok, null);
                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, response);
                    }
                    else
                    {
                        // Any other error code shows the server message and broadcasts the
                        // response; link state is left as it was.
                        App.AlertPresenter.DisplayAlert(AppResources.UnableToSignIn, response.Message,
                            AppResources.TryAgain, null);
                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, response);
                    }
                }
            });
        }

        /// <summary>
        /// A valid account marks the user as logged in and closes the modal. An invalid account
        /// without an ID opens the new-profile page with that account. One with an ID opens the
        /// edit-profile page, which is not given the account. Either page is presented only after
        /// the modal has finished dismissing.
        /// </summary>
        void HandleUserAccount(UserAccount account)
        {
            if (account.IsValid)
            {
                App.Container.Resolve<IPersistService>().SetValue(Constants.UserHasLoggedInKey, true);
                PresentingPage.DismissModalPage(null);
            }
            else
            {
                IProfilePage accountView = null;
                if (string.IsNullOrEmpty(account.ID))
                {
                    accountView = ViewFactory.GetViewWithType("ProfilePage") as IProfilePage;
                    if (accountView != null)
                    {
                        accountView.UserAccount = account;
                    }
                }
                else
                {
                    accountView = ViewFactory.GetViewWithType("EditProfilePage") as IProfilePage;
                }
                if (accountView != null)
                {
                    var page = accountView as IPresentationStyle;
                    if (page != null)
                    {
                        PresentingPage.DismissModalPage(() =>
                        {
                            PagePresenter.PresentPage(page);
                        });
                    }
                }
            }


            // Linking runs after either branch, whether the account is valid or not, as long as it
            // has an ID and a link was accepted earlier.
            if (!string.IsNullOrEmpty(account.ID) && ShouldLink)
            {
                LinkClaim(AttemptedClaim);
            }
        }

        /// <summary>
        /// Links the pending claim to the signed-in account; success shows a confirmation, while
        /// error responses and exceptions are broadcast, and the link state is not reset here.
        /// </summary>
        void LinkClaim(Claim claim)
        {
            var userService = App.Container.Resolve<IUserAccountServiceV2>();
            userService.LinkSocialAccount(AppStrings.GetString("BusinessID"), claim,
            (linkResponse) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (linkResponse.Code == DomainResponseCode.Success)
                    {
                        AppAlerts.ShowLinkAccountConfirmation();
                    }
                    else
                    {
                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, linkResponse);
                    }
                });
            }, (linkException) =>
            {
                MessagingCenter.Send<object, Exception>(this, Constants.APIException, linkException);
            });
        }


        #endregion

        #region Privates


        /// <summary>
        /// Used by the CreateAccount script callback, which sends no email.
        /// </summary>
        void CreateAccount()
        {
            CreateAccount(null);
        }

        public void CreateAccount(string email)
        {
            // Trims the address so surrounding spaces from the form are not stored; null stays
            // null.
            email = email != null ? email.Trim() : null;
            Device.BeginInvokeOnMainThread(() =>
            {
                APIActivity.PresentActivityViewInAbsoluteLayout(GetContainer(), () =>
                {

                    var userService = App.Container.Resolve<IUserAccountServiceV2>();
                    // Fetches a blank account from the service, fills in the email and shows the
                    // profile page after the modal closes; the activity view is dismissed here
                    // only on failure.
                    userService.GetEmptyUserAccount(AppStrings.GetString("BusinessID"),
                     (emptyResponse) =>
                     {
                         Device.BeginInvokeOnMainThread(() =>
                         {
                             if (emptyResponse.Code == DomainResponseCode.Success)
                             {
                                 var newAccountView = ViewFactory.GetViewWithType("ProfilePage") as IProfilePage;
                                 if (newAccountView != null)
                                 {
                                     newAccountView.UserAccount = emptyResponse.Payload;
                                     newAccountView.UserAccount.Email = email;
                                     var page = newAccountView as IPresentationStyle;
                                     if (page != null)
                                     {
                                         PresentingPage.DismissModalPage(() =>
                                         {
                                             PagePresenter.PresentPage(page);
                                         });
                                     }
                                 }
                             }
                             else
                             {
                                 MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, emptyResponse);
                                 APIActivity.DismissActivityView(null);
                             }
                         });
                     },
                     (emptyException) =>
                     {
                         // The exception is broadcast right away, while the activity view is
                         // dismissed later on the main thread.
                         Device.BeginInvokeOnMainThread(() =>
                         {
                             APIActivity.DismissActivityView(null);
                         });
                         MessagingCenter.Send<object, Exception>(this, Constants.APIException, emptyException);
                     });
                });
            });
        }

        private void ForgotPassword(string str)
        {
            // The script's parameters are passed unchanged to the forgot-login page.
            var parameters = JsonConvert.DeserializeObject<Dictionary<string, string>>(str);
            Device.BeginInvokeOnMainThread(() =>
            {
                var pagePresenter = PresentingPage as IPagePresenter;
                // Nothing happens unless the presenting page can present pages, since that page
                // must show the forgot-login view once this modal is gone.
                if (pagePresenter != null)
                {
                    PresentingPage.DismissModalPage(() =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var forgotView = ViewFactory.GetViewWithType("ForgotLoginPage") as IPresentationStyle;
                            if (forgotView != null)
                            {
                                var forgetLoginPage = forgotView as IForgotLogin;
                                if (forgetLoginPage != null)
                                {
                                    forgetLoginPage.Parameters = parameters;
                                    pagePresenter.PresentPage(forgotView);
                                }
                            }
                        });
                    });
                }
            });
        }

        /// <summary>
        /// Reuses a stored credential instead of the web form. A credential for this business is
        /// turned directly into a successful AuthResponse. One from another app is used only after
        /// the user confirms, which sets AllowOtherBusinessToken. A refusal, or no credential at
        /// all, is reported back to the script through eltevanLoginUnsuccessful.
        /// </summary>
        private void ElteVanLogin()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var authService = App.Container.Resolve<IAuthService>();
                authService.LoginType = LoginType.ElteVan;
                Credential currentCredential = null;
                if (authService.CredentialExists())
                {
                    var alertResult = AlertResult.Cancel;
                    // The out parameter gives the stored credential, whose AppName is shown in the
                    // prompt when it belongs to another business.
                    if (authService.IsCredentialForThisBusiness(out currentCredential))
                    {
                        var authResponse = new AuthResponse();
                        authResponse.Successful = true;
                        authResponse.AccessToken = authService.AccessToken;
                        authResponse.UserID = authService.UserID;
                        LoginAttempt(authResponse);
                    }
                    else
                    {
                        alertResult = await App.AlertPresenter.DisplayAlert("Login",
                         "Would you like to login using the account from the app listed below?" +
                         "\n\n••• " + currentCredential.AppName + " •••", AppResources.No, AppResources.Yes);
                        if (alertResult != AlertResult.Cancel)
                        {
                            authService.AllowOtherBusinessToken = true;
                            var authResponse = new AuthResponse();
                            authResponse.Successful = true;
                            authResponse.AccessToken = authService.AccessToken;
                            authResponse.UserID = authService.UserID;
                            LoginAttempt(authResponse);
                        }
                        else
                        {
                            GetWebView().CallJsFunction("eltevanLoginUnsuccessful");
                        }
                    }
                }
                else
                {
                    // With no stored credential the login type is reset so nothing is left marked
                    // as a ElteVan login.
                    authService.LoginType = LoginType.NotSet;
                    GetWebView().CallJsFunction("eltevanLoginUnsuccessful");
                }
            });
        }

        /// <summary>
        /// Receives the JSON sent by the HandleAuthResponse script callback and passes the parsed
        /// response to the overload below.
        /// </summary>
        protected virtual void LoginAttempt(string str)
        {
            var authResponse = JsonConvert.DeserializeObject<AuthResponse>(str);
            LoginAttempt(authResponse);
        }

        /// <summary>
        /// On success, stores the tokens, fetches the user account and marks the user as logged in
        /// before routing it through HandleUserAccount. On failure, builds a synthetic error
        /// response and hands it to HandleUserAccountResponse.
        /// </summary>
        protected virtual void LoginAttempt(AuthResponse authResponse)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var authService = App.Container.Resolve<IAuthService>();

                if (authResponse.Successful)
                {
                    authService.LoginType = LoginType.ElteVan;
                    authService.SetTokens(authResponse);
                    var userService = App.Container.Resolve<IUserAccountServiceV2>();
                    userService.GetUserAccount(AppStrings.GetString("BusinessID"),
                    (getUserResponse) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (getUserResponse.Code == DomainResponseCode.Success)
                            {
                                App.Container.Resolve<IPersistService>().SetValue(Constants.UserHasLoggedInKey, true);
                                HandleUserAccount(getUserResponse.Payload);
                            }
                            else
                            {
                                MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, getUserResponse);
                                // Stored tokens are destroyed only for an unauthorized-user error,
                                // so other failures keep them for another try.
                                if (getUserResponse.ErrorCode == ErrorCodes.UnauthorizedUser)
                                {
                                    authService.DestoryAllTokens();
                                }
                                GetActivityView().DismissActivityView(null);
                            }
                        });
                    }, (getUserException) =>
                    {
                        MessagingCenter.Send<object, Exception>(this, Constants.APIException, getUserException);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The login type is reset only after the activity view has finished
                            // dismissing.
                            GetActivityView().DismissActivityView(() =>
                            {
                                authService.LoginType = LoginType.NotSet;
                            });
                        });
                    });
                }
                else
                {
                    // The providers the server accepts become Item2, which the
                    // SocialUserAlreadyExists branch turns into button choices; a missing error
                    // code becomes -1 and is checked against the known codes like any other value.
                    var responseTuple = new Tuple<UserAccount, List<ClaimType>>(null, authResponse.AcceptedAuthenticationProviders);
                    var domainPayload = new DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>
                    {
                        Code = DomainResponseCode.Error,
                        ErrorCode = authResponse.ErrorCode.HasValue ? authResponse.ErrorCode.Value : -1,
                        Message = authResponse.ErrorMessage,
                        Payload = responseTuple
                    };
                    HandleUserAccountResponse(domainPayload);
                }
            });
        }

        /// <summary>
        /// Signs out through the user service and then broadcasts LogoutMessage with no payload.
        /// </summary>
        void Logout()
        {
            var userService = App.Container.Resolve<IUserAccountServiceV2>();
            userService.Signout();
            MessagingCenter.Send<object>(this, Constants.LogoutMessage);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Builds the URL before the base class runs. With no URL set, the default login URL is
        /// used. Any Parameters are appended as a query; for example, {a:1, b:2} gives
        /// "?a=1&amp;b=2", because the counter drops before the check and no trailing "&amp;" is
        /// added. Parameters and UrlString are then cleared so the next appearance starts fresh.
        /// </summary>
        protected override void OnAppearing()
        {
            App.LoggerService.WriteMessage("*** LoginPage OnAppearing ***");

            if (UrlString == null)
            {
                UrlString = ApiUrls.Login().ToString();
            }
            if (Parameters != null)
            {
                UrlString += "?";
                var count = Parameters.Count;
                foreach (var param in Parameters)
                {
                    count--;
                    UrlString += param.Key + "=";
                    UrlString += param.Value;
                    if (count > 0)
                        UrlString += "&";
                }
                Parameters = null;
            }
            App.LoggerService.WriteMessage(UrlString);
            base.OnAppearing();

            UrlString = null;
        }

        /// <summary>
        /// The page accepts any presenter.
        /// </summary>
        public override bool ShouldPresent(IModalPresenter presenter)
        {
            return true;
        }

        public override bool ShowCloseButton
        {
            get
            {
                //Should Always be true.
                return true;
            }
        }

        /// <summary>
        /// Set to true by the constructor.
        /// </summary>
        public bool ShouldShowSignOutPrompt { get; set; }

        #endregion

        /// <summary>
        /// Query parameters used by the next OnAppearing and then cleared; the Cancel callback also
        /// clears them.
        /// </summary>
        public Dictionary<string, string> Parameters { get; set; }

    }
}
