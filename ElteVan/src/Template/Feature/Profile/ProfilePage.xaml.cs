/*
 * Builds a Xamarin.Forms modal page that signs up a new user account or edits an existing one,
 * with email and password entries plus one generated view per profile field, all bound to the
 * assigned account. Setting UserAccount picks the submit label. OnAppearing, which PageWasShown
 * also triggers, calls Load, and Load rebuilds the form only when an account is set. SubmitProfile
 * validates locally, hands the account to the resolved user service, and on the main thread
 * handles success, server validation errors and several "already exists" codes; the social case
 * retries through a Facebook or Google claim. ShouldDismiss and PageWasHidden read the flags and
 * login fields set along the way to decide whether closing prompts to save and whether the login
 * page follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.GUI.Views;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Contracts;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Services.Contracts;
using Autofac;
using ElteVan.GUI.Models;
using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.Profile
{
	public partial class ProfilePage : ContentPage, IPresentationStyle, IModalPage, IProfilePage, IPageAppearing
	{
		/// <summary>
		/// Sets the page's defaults: required indicators hidden, no validation when a field gets
		/// its binding context, no unsaved-changes prompt on dismiss, and a login check once the
		/// page is hidden. A derived page's constructor runs after this one and can change these
		/// protected flags before the page appears.
		/// </summary>
		public ProfilePage()
		{
			InitializeComponent();


			ShowRequiredIndicator = false;
			// These are assigned through the type name before any account exists, so they set the
			// localized texts that UserAccount offers for a missing email and for mismatched
			// passwords.
			UserAccount.EmailRequired = AppResources.EmailRequired;
			UserAccount.PasswordMismatch = AppResources.PasswordsDontMatch;
			this.ShouldPerformInitialFieldValidation = false;
			this.ShouldCheckForChanges = false;
			this.CheckToShowLogin = true;

			// The page starts in sign-up wording; the UserAccount setter switches the label to
			// Save once an account with an ID is assigned.
			this.Title = AppResources.CreateAnAccount;
			SubmitButtonLabel.Text = AppResources.SignUp;
			SubmitButtonLabel.FontSize = AppStylesheet.ButtonFontSize;
			SubmitButtonLabel.FontFamily = AppStylesheet.ButtonFont;
			SubmitButtonLabel.FontAttributes = AppStylesheet.ButtonFontAttribute;
			SubmitButtonLabel.StandardColor = AppStylesheet.ButtonFontColor;
			SubmitButtonLabel.DepressedColor = AppStylesheet.ButtonFontColor;

			this.SubmitButton.HeightRequest = AppStylesheet.ButtonHeight;
			SubmitButton.StandardBackgroundColor = TemplateFeatureProfileStylesheet.ButtonColor;
			// The pressed colour is derived from the standard one, so changing the stylesheet
			// colour also changes the pressed state.
			SubmitButton.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor(SubmitButton.StandardBackgroundColor);
			SubmitButton.ClickedHandler = delegate
			{
				SubmitProfile();
			};

			// The form stays invisible until LayoutFields dismisses the activity view and fades it
			// in.
			ScrollView.Opacity = 0;

			TermsButtonLabel.FontFamily = TemplateFeatureProfileStylesheet.TermsOfUseFont;
			TermsButtonLabel.FontAttributes = TemplateFeatureProfileStylesheet.TermsOfUseFontAttribute;
			TermsButtonLabel.FontSize = TemplateFeatureProfileStylesheet.TermsOfUseFontSize;
			TermsButtonLabel.TextColor = TemplateFeatureProfileStylesheet.TermsOfUseFontColor;
			TermsButton.ClickedHandler = delegate
			{
				var uri = ApiUrls.Terms();
				Device.OpenUri(uri);
			};

			// The spinner is shown at construction and covers the layout until LayoutFields or a
			// submit callback dismisses it.
			ApiActivityView = ActivityViewHelper.FormatActivityView(new ActivityView());
			ApiActivityView.PresentActivityViewInAbsoluteLayout(AbsoluteLayout);

			// These flags are set on the view types rather than on instances, so every text, date,
			// picker and radio view, including the lazily built email and password entries,
			// follows the stylesheet's upper-case setting.
			TextEntryView.UseUpperCaseText = TemplateFeatureProfileStylesheet.UseUpperCase;
			DateEntryView.UseUpperCaseText = TemplateFeatureProfileStylesheet.UseUpperCase;
			PickerEntryView.UseUpperCaseText = TemplateFeatureProfileStylesheet.UseUpperCase;
			RadioEntryView.UseUpperCaseText = TemplateFeatureProfileStylesheet.UseUpperCase;

			RadioEntryView.SelectedButtonColor = TemplateFeatureProfileStylesheet.ButtonColor;
			RadioEntryView.SelectedTextColor = TemplateFeatureProfileStylesheet.SelectedButtonTextColor;
			RadioEntryView.UnselectedTextColor = TemplateFeatureProfileStylesheet.UnselectedButtonTextColor;
		}

		#region properties

		protected ActivityView ApiActivityView  { get; set; }
		protected bool ShouldPerformInitialFieldValidation { get; set; }
		protected bool ShouldCheckForChanges { get; set; }
		protected bool CheckToShowLogin { get; set; }
		protected bool ShareClaimWithLogin { get; set; }
		/// <summary>
		/// Read after a successful save: when true, a link-account confirmation is shown once the
		/// modal is dismissed.
		/// </summary>
		protected bool _receivedClaim { get; set; }
		/// <summary>
		/// Filled only when the user agrees to use an existing account; PageWasHidden uses it and
		/// _claimForLogin to prefill and link the login page it presents.
		/// </summary>
		private string _emailForLogin { get; set; }
		private Claim _claimForLogin { get; set; }

		/// <summary>
		/// if set to false will not show required indicator in profile fields 
		/// </summary>
		protected bool ShowRequiredIndicator { get; set; }

		private UserAccount _userAccount;
		/// <summary>
		/// Assigning an account only changes the submit label (Sign Up without an ID, Save with
		/// one); the fields are rebuilt on the next Load. Assigning null leaves the label as it
		/// was.
		/// </summary>
		public UserAccount UserAccount
		{
			get
			{
				return _userAccount;
			}

			set
			{
				_userAccount = value;
				if (_userAccount != null)
				{
					if (string.IsNullOrEmpty(_userAccount.ID))
					{
						SubmitButtonLabel.Text = AppResources.SignUp;
					}
					else
					{
						SubmitButtonLabel.Text = AppResources.Save;
					}
				}
			}
		}

		private IPersistEnvironmentService _persistEnvironmentService;
		/// <summary>
		/// Resolved from the Autofac container on first use and cached for the page's lifetime.
		/// </summary>
		public IPersistEnvironmentService PersistEnvironmentService
		{
			get
			{
				if (_persistEnvironmentService == null)
				{
					_persistEnvironmentService = App.Container.Resolve<IPersistEnvironmentService>();
				}

				return _persistEnvironmentService;
			}
		}

		protected AbsoluteLayout GetAbsoluteLayoutContainer()
		{
			return AbsoluteLayout;
		}

		protected Label GetSubmitButtonLabel()
		{
			return SubmitButtonLabel;
		}


		#endregion



		#region load

		/// <summary>
		/// Rebuilds both field containers from _userAccount, then dismisses the activity view and
		/// fades the form in; it runs on every appearance through Load.
		/// </summary>
		protected void LayoutFields()
		{
			// The email and password views are cached and re-added on every rebuild, so their
			// binding contexts are nulled first to detach them from the previous account before
			// the containers are cleared.
			foreach (View v in UserAccountFields.Children)
			{
				v.BindingContext = null;
			}

			foreach (View v in UserProfileFields.Children)
			{
				v.BindingContext = null;
			}

			UserAccountFields.Children.Clear();
			UserProfileFields.Children.Clear();

			// With no account both containers stay empty, but the activity view below is still
			// dismissed so the page does not stay blocked.
			if (_userAccount != null)
			{
				UserAccountFields.Children.Add(EmailEntryView);
				EmailEntryView.BindingContext = _userAccount;

				// Claim-only accounts get no password entries; if such an account already has an
				// email, the email entry is disabled so it cannot be edited.
				if (!_userAccount.IsAuthClaimOnly)
				{
					// The complexity hint is shown above the password entries only when the
					// account provides a non-empty message.
					if (_userAccount.PasswordComplexityMessage != null && _userAccount.PasswordComplexityMessage.Length > 0)
					{
						TextPassRequirementLabel.Text = _userAccount.PasswordComplexityMessage;
						UserAccountFields.Children.Add(TextPassRequirementLabel);
					}
					UserAccountFields.Children.Add(PrimaryPasswordEntryView);
					PrimaryPasswordEntryView.BindingContext = _userAccount;

					UserAccountFields.Children.Add(ConfirmPasswordEntryView);
					ConfirmPasswordEntryView.BindingContext = _userAccount;
				}

				else if (!string.IsNullOrEmpty(_userAccount.Email))
				{
					EmailEntryView.GetEntry().IsEnabled = false;
				}

				foreach (var profileField in _userAccount.Profile.Fields)
				{
					// This changes the definition held by the account itself, not just the view,
					// so the field stays marked as optional after the page is gone.
					if (!ShowRequiredIndicator && profileField.Definition.IsRequired)
					{
							profileField.Definition.IsRequired = false;
					}

					IFormField newView = null;

					// Field type picks the view: Text gives TextEntryView, Date gives
					// DateEntryView, Option gives PickerEntryView for DropDown or RadioEntryView
					// for Radio.
					if (profileField.Definition.FieldType == ProfileFieldType.Text)
					{
						newView = new TextEntryView();
					}
					else if (profileField.Definition.FieldType == ProfileFieldType.Date)
					{
						var dateEntryView = new DateEntryView();
						var dateDefinition = profileField.Definition as DateProfileField;
						// For the "Birthday" attribute, the picker starts RelativeMinimum.Years
						// before today and cannot go past today; for example, 18 years makes the
						// initial date today minus 18 years. The cast to int drops any fractional
						// years.
						if (profileField.AttributeName != null && profileField.AttributeName == "Birthday") 
						{
							dateEntryView.GetDatePicker().Date = DateTime.Now.AddYears(-1 * (int)dateDefinition.RelativeMinimum.Years);
							dateEntryView.GetDatePicker().MaximumDate = DateTime.Now;
						}

						newView = dateEntryView;
					}

					else if (profileField.Definition.FieldType == ProfileFieldType.Option)
					{
						var optionDefinition = profileField.Definition as OptionProfileField;
						if (optionDefinition != null)
						{
							if (optionDefinition.DisplayType == OptionDisplayType.DropDown)
							{
								newView = new PickerEntryView();
							}
							else if (optionDefinition.DisplayType == OptionDisplayType.Radio)
							{
								newView = new RadioEntryView();
							}


						}


					}

					// Set before the profile field and value are assigned, so the view knows
					// whether to validate when they arrive.
					newView.ShouldValidateOnBindingContextChange = ShouldPerformInitialFieldValidation;


					var newFormField = newView as View;

					if (newFormField != null)
					{
						// Order matters: the view is styled, given its profile field, added to the
						// container, and only then receives the stored value.
						FormatValueEntry(newView);
						newView.ProfileField = profileField;
						UserProfileFields.Children.Add(newFormField);

						newView.SetValue(profileField.Value);
					}
				}



			


				// The environment switcher appears for developer users, or whenever any
				// non-production endpoint flag is already active.
				if(_userAccount.IsDeveloperUser || ApiUrls.debugUris || ApiUrls.qaUris || ApiUrls.uatUris) 
				{
					StackLayout switchView = new StackLayout
					{
						Orientation = StackOrientation.Horizontal
					};

					var prodButton = new Button
					{
						Text = "Production",
						HorizontalOptions = LayoutOptions.StartAndExpand,
					};

					// A button is red only when its environment is the single active one;
					// Production is red when no flag is set. If more than one flag is set, all
					// four buttons are gray.
					if(!ApiUrls.debugUris && !ApiUrls.qaUris && !ApiUrls.uatUris)
					{
						prodButton.TextColor = Color.Red;
					}
					else
					{
						prodButton.TextColor = Color.Gray;
					}


					// Each environment button writes all three flags, so at most one stays true,
					// and then closes the modal.
					prodButton.Clicked += (sender, e) =>
					{
						PersistEnvironmentService.DebugFlag = false;
						PersistEnvironmentService.QAFlag = false;
						PersistEnvironmentService.UATFlag = false;
						PresentingPage.DismissModalPage();

					};



					var qaButton = new Button
					{
						Text = "QA",
						HorizontalOptions = LayoutOptions.CenterAndExpand,
					};

					if(!ApiUrls.debugUris && ApiUrls.qaUris && !ApiUrls.uatUris)
					{
						qaButton.TextColor = Color.Red;
					}
					else
					{
						qaButton.TextColor = Color.Gray;
					}

					qaButton.Clicked += (sender, e) =>
					{
						PersistEnvironmentService.QAFlag = true;
						PersistEnvironmentService.DebugFlag = false;
						PersistEnvironmentService.UATFlag = false;
						PresentingPage.DismissModalPage();
					};


					var devButton = new Button
					{
						Text = "Dev",
						HorizontalOptions = LayoutOptions.EndAndExpand,
					};

					if(ApiUrls.debugUris && !ApiUrls.qaUris && !ApiUrls.uatUris)
					{
						devButton.TextColor = Color.Red;
					}
					else
					{
						devButton.TextColor = Color.Gray;
					}

					devButton.Clicked += (sender, e) =>
					{
						PersistEnvironmentService.DebugFlag = true;
						PersistEnvironmentService.QAFlag = false;
						PersistEnvironmentService.UATFlag = false;
						PresentingPage.DismissModalPage();
					};

					var uatButton = new Button
					{
						Text = "UAT",
						HorizontalOptions = LayoutOptions.CenterAndExpand,
					};

					if(!ApiUrls.debugUris && !ApiUrls.qaUris && ApiUrls.uatUris)
					{
						uatButton.TextColor = Color.Red;
					}
					else
					{
						uatButton.TextColor = Color.Gray;
					}

					uatButton.Clicked += (sender, e) =>
					{
						PersistEnvironmentService.DebugFlag = false;
						PersistEnvironmentService.QAFlag = false;
						PersistEnvironmentService.UATFlag = true;
						PresentingPage.DismissModalPage();
					};

					// The buttons are laid out in the order Production, UAT, QA, Dev, regardless
					// of the order they were built in.
					switchView.Children.Add(prodButton);
					switchView.Children.Add(uatButton);
					switchView.Children.Add(qaButton);
					switchView.Children.Add(devButton);

					ProfilePageContent.Children.Add(switchView);

				}

			}

			// The fade runs in the dismissal callback, so the form becomes visible over 250 ms
			// only after the spinner is gone.
			ApiActivityView.DismissActivityView(() =>
			{
				ScrollView.FadeTo(1, 250, Easing.Linear);
			});
		}

		/// <summary>
		/// Virtual so a derived page can supply or fetch the account first; the base version lays
		/// out fields only when an account is already assigned.
		/// </summary>
		protected virtual void Load()
		{
			if (this.UserAccount != null)
			{
				LayoutFields();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Load();
		}
		#endregion load

		#region form fields

		/// <summary>
		/// Applies the stylesheet's colours, font and size to any form field; the font attribute is
		/// passed as its string name. A height is set only on fields that are ContentViews.
		/// </summary>
		private void FormatValueEntry(IFormField formField)
		{
			if (formField == null)
			{
				return;
			}
			formField.FormatView(TemplateFeatureProfileStylesheet.FormValueBackgroundColor,
				TemplateFeatureProfileStylesheet.FormValueErrorColor,
				TemplateFeatureProfileStylesheet.FormValueFontColor,
				TemplateFeatureProfileStylesheet.FormValueFont,
				TemplateFeatureProfileStylesheet.FormValueFontAttribute.ToString(),
				TemplateFeatureProfileStylesheet.FormValueFontSize);

			var formFieldView = formField as ContentView;
			if (formFieldView != null)
			{
				formFieldView.HeightRequest = TemplateFeatureProfileStylesheet.FormValueHeight;
			}

		}

		TextEntryView _emailEntryView;
		/// <summary>
		/// Built once on first access. The placeholder joins the localized Email and Required
		/// texts, for example "Email (Required)", and is upper-cased when text views use upper
		/// case. The TwoWay binding shows the account's email and writes edits back to it.
		/// </summary>
		public TextEntryView EmailEntryView
		{
			get
			{
				if (_emailEntryView == null)
				{
					_emailEntryView = new TextEntryView();

					string emailPlaceholderText = AppResources.Email +" ("+ AppResources.Required + ")";
					if (TextEntryView.UseUpperCaseText)
					{
						emailPlaceholderText = emailPlaceholderText.ToUpper();
					}
					_emailEntryView.GetEntry().Placeholder = emailPlaceholderText;
					_emailEntryView.GetEntry().Keyboard = Keyboard.Email;
					_emailEntryView.GetEntry().SetBinding(Entry.TextProperty, "Email", BindingMode.TwoWay);

					FormatValueEntry(_emailEntryView);
				}

				return _emailEntryView;
			}
		}

		TextEntryView _primaryPasswordEntryView;
		public virtual TextEntryView PrimaryPasswordEntryView
		{
			get
			{
				if (_primaryPasswordEntryView == null)
				{
					_primaryPasswordEntryView = new TextEntryView();

					string passwordPlaceholderText = AppResources.Password +" ("+ AppResources.Required + ")";
					if (TextEntryView.UseUpperCaseText)
					{
						passwordPlaceholderText = passwordPlaceholderText.ToUpper();
					}
					_primaryPasswordEntryView.GetEntry().Placeholder = passwordPlaceholderText;
					_primaryPasswordEntryView.GetEntry().IsPassword = true;
					// Editing the primary password wipes the confirmation, so a confirmation typed
					// for an earlier password cannot be submitted with a new one.
					_primaryPasswordEntryView.GetEntry().TextChanged += (sender, e) =>
					{
						ConfirmPasswordEntryView.SetValue(null);
					};
					// OneWayToSource means typed text flows into the account's Password, but the
					// account's value is never shown in the entry.
					_primaryPasswordEntryView.GetEntry().SetBinding(Entry.TextProperty, "Password", BindingMode.OneWayToSource);

					FormatValueEntry(_primaryPasswordEntryView);
				}

				return _primaryPasswordEntryView;
			}
		}


		TextEntryView _confirmPasswordEntryView;
		public virtual TextEntryView ConfirmPasswordEntryView
		{
			get
			{
				if (_confirmPasswordEntryView == null)
				{
					_confirmPasswordEntryView = new TextEntryView();

					string confirmPasswordPlaceholderText = AppResources.ConfirmPassword +" ("+ AppResources.Required + ")";
					if(TextEntryView.UseUpperCaseText)
					{
						confirmPasswordPlaceholderText = confirmPasswordPlaceholderText.ToUpper();
					}
					_confirmPasswordEntryView.GetEntry().Placeholder = confirmPasswordPlaceholderText;
					_confirmPasswordEntryView.GetEntry().IsPassword = true;
					// Like the primary password, the confirmation only writes into the account's
					// ConfirmPassword and is never filled from it.
					_confirmPasswordEntryView.GetEntry().SetBinding(Entry.TextProperty, "ConfirmPassword", BindingMode.OneWayToSource);

					FormatValueEntry(_confirmPasswordEntryView);
				}

				return _confirmPasswordEntryView;
			}
		}

		Label _textPassRequirementLabel;
		/// <summary>
		/// The requirement hint reuses the terms-of-use font and colour, centred; LayoutFields sets
		/// its text only when the account provides a complexity message.
		/// </summary>
		public virtual Label TextPassRequirementLabel
		{
			get
			{
				if(_textPassRequirementLabel == null)
				{
					_textPassRequirementLabel = new Label();

					_textPassRequirementLabel.FontFamily = TemplateFeatureProfileStylesheet.TermsOfUseFont;
					_textPassRequirementLabel.FontSize = TemplateFeatureProfileStylesheet.TermsOfUseFontSize;
					_textPassRequirementLabel.FontAttributes = TemplateFeatureProfileStylesheet.TermsOfUseFontAttribute;
					_textPassRequirementLabel.HorizontalTextAlignment = TextAlignment.Center;
					_textPassRequirementLabel.TextColor = TemplateFeatureProfileStylesheet.TermsOfUseFontColor;

				}

				return _textPassRequirementLabel;
			}
		}

		#endregion

		#region submit


		/// <summary>
		/// Unfocuses every field so pending edits reach the bound account, stops if local
		/// validation fails, then shows the spinner and sends the account. Every service callback
		/// is marshalled to the main thread before it touches the UI.
		/// </summary>
		protected void SubmitProfile()
		{
			App.LoggerService.WriteMessage("SUBMIT PROFILE");
			UnfocusAllFields();

			// validate with the account first. If validation passes, 
			// then allow the api to attempt save. If it still fails upon save
			// the account should have an up to date list of validation problems
			// based on the client enforced required fields. The server then validates
			// all fields whose values we sent up. If it is valid, we check to see
			// if the user exists already
			if (!ValidateUserAccount())
			{
				return;
			}


			// The service call is made in the presentation callback, so the spinner is already
			// showing when the request starts.
			ApiActivityView.PresentActivityViewInAbsoluteLayout(AbsoluteLayout, () =>
			{
				var userService = App.Container.Resolve<IUserAccountServiceV2>();
				userService.SignupEditV2(
					AppStrings.GetString("BusinessID"),
					this.UserAccount,
					delegate (DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>accountResponse)
					{
						Device.BeginInvokeOnMainThread(delegate {
							if (accountResponse.Code == DomainResponseCode.Success)
							{
								var userAccount = accountResponse.Payload.Item1;
								App.CurrentUser = userAccount;
								// A saved account counts as a success even with remaining profile
								// errors, as long as none concern email or password.
								if (userAccount.IsValid || !userAccount.ContainsEmailPasswordValidationErrors())
								{
									App.LoggerService.WriteMessage("EDIT SUCCESS");

									// Turning both flags off makes the dismissal below skip the
									// save prompt and the login page.
									CheckToShowLogin = false;
									ShouldCheckForChanges = false;

									// set the has logged in flag so that the user
									// will always be logged in from here on out
									App.Container.Resolve<IPersistService>().SetValue<bool>(Domain.Constants.UserHasLoggedInKey, true);

									PresentingPage.DismissModalPage(() =>
									{
										if (_receivedClaim)
										{
											GUI.AlertHandling.AppAlerts.ShowLinkAccountConfirmation();
										}

										FinishedSuccessfulAccountSubmission(userAccount);
									});
								}
								else
								{
									// On failure, the returned ID is copied into the page's
									// account so the next submit is treated as an edit, and only
									// the non-profile errors are shown.
									ApiActivityView.DismissActivityView(() =>
									{
										if(accountResponse.Payload != null)
										{
											this.UserAccount.ID = userAccount.ID;
											PresentValidationErrorsFromAccount(userAccount, false);
										}
									});
								}
							}

							else
							{

								// The API error is broadcast first; the branches below then add a
								// specific alert for known error codes.
								MessagingCenter.Send<object, DomainResponse>(this, Domain.Constants.APIError, accountResponse);

								ApiActivityView.DismissActivityView(async () => 
								{
									// our first guess is that the service was very upset about
									// an email address already being registered
									if (accountResponse.ErrorCode == Domain.ErrorCodes.UserAlreadyExists)
									{
										string messageText = TemplateFeatureProfileStylesheet.UseUpperCase ? AppResources.AccountExists.ToUpper() : AppResources.AccountExists;
										AlertResult loginResult = await App.AlertPresenter.DisplayAlert(messageText, accountResponse.Message, AppResources.Ok, AppResources.SignIn);
										if (loginResult != AlertResult.Cancel)
										{
											PresentingPage.DismissModalPage();
										}

									}

									else if (accountResponse.ErrorCode == Domain.ErrorCodes.SocialUserAlreadyExists && accountResponse.Payload.Item2 != null)
									{
										// Maps each offered claim type to its zero-based index;
										// for example, [Facebook, Google] gives keys 0 and 1. The
										// alert's chosen result is cast to int and used as the
										// key.
										var options = new Dictionary<int, ClaimType>();
										var optionStrings = new List<string>();
										for(int i = 0; i < accountResponse.Payload.Item2.Count; i++)
										{
											var option = accountResponse.Payload.Item2[i];
											options[i] = option;
											optionStrings.Add(option.ToString());
										}

										AlertResult result = await App.AlertPresenter.DisplayAlert("Account Exists", "This email already has an account. Please choose one of these login methods to continue.", AppResources.Cancel, optionStrings.ToArray());
										if(result != AlertResult.Cancel)
										{
											var authTypeSelected = options[(int)result];
											// Signs up again with the chosen provider's claim and
											// raw data. On success, the existing account's ID is
											// copied into this account and SubmitProfile runs
											// again, this time as an edit.
											Action<Claim, string> reattemptSignupWithSocial = (claim, rawData) =>
											{
												userService.SocialSignupEditV2(AppStrings.GetString(Domain.Constants.BusinessID), rawData, claim,
													delegate (DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>> socialResponse)
													{
														Device.BeginInvokeOnMainThread(async () =>
														{
															if (socialResponse.Code == DomainResponseCode.Success)
															{
																// Merge with existing account and sign in.
																// sign up rules don't apply so just update this account with an ID
																// so the api knows its an edit. On the next pass all should validate
																// and will be an edit
																this.UserAccount.ID = socialResponse.Payload.Item1.ID;
																GUI.AlertHandling.AppAlerts.ShowLinkAccountConfirmation();
																SubmitProfile();
															}

															else
															{
																MessagingCenter.Send<object, DomainResponse>(this, Domain.Constants.APIError, socialResponse);
																if(socialResponse.ErrorCode == Domain.ErrorCodes.EmailNotSharedFromSocial)
																{
																	await App.AlertPresenter.DisplayAlert(AppResources.EmailRequired, AppResources.SocialEmailRequiredMessage, AppResources.Ok, null);
																	MessagingCenter.Send<object, DomainResponse>(this, Domain.Constants.APIError, socialResponse);
																}
															}
														});
													},

													delegate (Exception socialException)
													{
														MessagingCenter.Send<object, Exception>(this, Domain.Constants.APIException, socialException);
													}
												);
											};

											// Logging out of Facebook first forces a new login, so
											// the claim comes from the account the user picks now.
											if (authTypeSelected == ClaimType.Facebook)
											{
												var facebook = App.Container.Resolve<IFacebook>();
												facebook.LogoutFacebook();
												facebook.LoginFacebook(
													delegate (Claim claim)
													{
														reattemptSignupWithSocial(claim, facebook.RawUserData);
													},

													delegate
													{
														App.LoggerService.WriteMessage("*** FACEBOOK ERROR ***");
														Device.BeginInvokeOnMainThread(() =>
															App.AlertPresenter.DisplayAlert(AppResources.AuthorizationFailed, AppResources.TryAgainLater, AppResources.Ok, null));
													}
												);
											}

											else if (authTypeSelected == ClaimType.Google)
											{
												var google = App.Container.Resolve<IGoogleSignOn>();
												google.LoginGoogle(
													delegate (Claim claim)
													{
														reattemptSignupWithSocial(claim, google.RawUserData);
													},
													delegate
													{ Device.BeginInvokeOnMainThread(() =>
														App.AlertPresenter.DisplayAlert(AppResources.AuthorizationFailed, AppResources.TryAgainLater, AppResources.Ok, null));
													}
												);
											}
										}
									}

									else if (accountResponse.ErrorCode == Domain.ErrorCodes.EltevanUserAlreadyExists)
									{
										// No is the cancel choice. On Yes, the email and, when the
										// account holds exactly one claim, that claim are kept for
										// the login page shown after dismissal.
										AlertResult result = await App.AlertPresenter.DisplayAlert(AppResources.AccountExists, "An account already exists with this email address. Would you like to use this existing account?", AppResources.No, AppResources.Yes);
										if(result != AlertResult.Cancel)
										{
											_emailForLogin = this.UserAccount.Email;
											if(this.UserAccount.Claims != null && this.UserAccount.Claims.Count == 1)
											{
												// The dictionary has exactly one entry here, so the
												// loop simply picks its only claim.
												foreach (KeyValuePair<Domain.DTO.User.V2.ClaimType, Claim> entry in this.UserAccount.Claims)
												{
													// can either use .Key or .Value here to get the claim
													_claimForLogin = entry.Value;
												}
											}
											PresentingPage.DismissModalPage();
										}
									}

									else if(accountResponse.ErrorCode == Domain.ErrorCodes.EmailNotSharedFromSocial)
									{
										// The alert is awaited before the error is broadcast again
										// for this code.
										await App.AlertPresenter.DisplayAlert(AppResources.EmailRequired, AppResources.SocialEmailRequiredMessage, AppResources.Ok, null);
										MessagingCenter.Send<object, DomainResponse>(this, Domain.Constants.APIError, accountResponse);
									}

									else
									{
										// if all else fails, give a generic failure message
										string messageText = TemplateFeatureProfileStylesheet.UseUpperCase ? AppResources.UnableToSignIn.ToUpper() : AppResources.UnableToSignIn;
										// Generic fallback: the message is shown with one button,
										// and the modal is dismissed only when the alert returns
										// Cancel.
										AlertResult signInResult = await App.AlertPresenter.DisplayAlert(messageText, accountResponse.Message, AppResources.Ok);
										if (signInResult == AlertResult.Cancel)
										{
											PresentingPage.DismissModalPage();
										}
									}
							});
							}
						});
					},

					delegate (Exception accountException)
					{
						// On a transport exception, the spinner is hidden on the main thread and
						// the exception is broadcast; no alert is shown here.
						Device.BeginInvokeOnMainThread(() => ApiActivityView.DismissActivityView(() => { }));
						MessagingCenter.Send<object, Exception>(this, Domain.Constants.APIException, accountException);
					}
				);
			});
		}

		/// <summary>
		/// Signup was successful and user account was returned, so go to work if needed
		/// </summary>
		/// <param name="account">Account.</param>
		protected virtual void FinishedSuccessfulAccountSubmission(UserAccount account)
		{
			
		}

		/// <summary>
		/// Maps server error keys ("Email", "Password", "ConfirmPassword" and "Profile." plus an
		/// attribute name) to their views, attaches each field's messages to its view, and shows
		/// one alert listing them all. Every error key left in the account must have a mapping,
		/// because the lookup below has no fallback.
		/// </summary>
		protected virtual void PresentValidationErrorsFromAccount(UserAccount account, bool includeProfileFields = true)
		{
			if (account == null)
			{
				return;
			}

			var formFieldValidationErrors = new Dictionary<string, IFormField>();

			formFieldValidationErrors["Email"] = EmailEntryView;
			formFieldValidationErrors["Password"] = PrimaryPasswordEntryView;
			formFieldValidationErrors["ConfirmPassword"] = ConfirmPasswordEntryView;



			if (includeProfileFields)

			{

				foreach (View v in UserProfileFields.Children)

				{

					var formField = v as IFormField;

					if (formField != null)

					{

						formFieldValidationErrors["Profile." + formField.ProfileField.AttributeName] = formField;

					}

				}

			}

			string errors = string.Empty;

			// Without profile fields, keys containing "Profile." are removed from the account's
			// own error dictionary. They are collected first because a dictionary cannot be
			// changed while it is being enumerated.
			if (!includeProfileFields)
			{
				var profileErrors = new List<string>();
				foreach (KeyValuePair<string, List<string>> error in account.ValidationErrors)
				{
					if (error.Key.Contains("Profile."))
					{
						profileErrors.Add(error.Key);

					}
				}

				foreach (string error in profileErrors)
				{
					account.ValidationErrors.Remove(error);
				}
			}

			if (account != null && account.ValidationErrors != null)

			{

				//Builds the error string 

				int totalCount = 0;

				foreach (KeyValuePair<string, List<string>> errorPair in account.ValidationErrors)

				{

					formFieldValidationErrors[errorPair.Key].ValidationErrors = errorPair.Value;

					int count = 0;

					// loop through and display all validation errors from the server

					foreach (string error in errorPair.Value)

					{

						// Each message gets a "- " prefix and a newline between entries; for
						// example, Email:[a,b] and Password:[c] give "- a\n- b\n- c".
						errors += "- " + error;

						//Last Error?

						if (count + 1 != errorPair.Value.Count)

						{

							errors += "\n";

						}

						count++;

					}

					//Last Error Field?

					if (totalCount + 1 != account.ValidationErrors.Count)

					{

						errors += "\n";

					}

					totalCount++;

				}

			}

			if (errors.Length > 0)

			{
				// Singular or plural is chosen by the number of fields with errors, not by the
				// number of messages.
				var subject = account.ValidationErrors.Count == 1 ? AppResources.FixError : AppResources.FixErrors;
				var preBody = string.Empty;

				if (includeProfileFields)

				{

					preBody = AppResources.IncompleteProfileBody + "\n\n";

				}


				// crashes on Android explaining that this needs to be ran on the UI thread.
				Device.BeginInvokeOnMainThread(() => App.AlertPresenter.DisplayAlert(subject, preBody + errors, AppResources.Ok, null));

			}
		}

		/// <summary>
		/// The email entry is unfocused as a plain View, while the other fields use the form-field
		/// unfocus.
		/// </summary>
		protected void UnfocusAllFields()
		{
			EmailEntryView.Unfocus();
			PrimaryPasswordEntryView.UnfocusField();
			ConfirmPasswordEntryView.UnfocusField();
			foreach (View childView in UserProfileFields.Children)
			{
				var formField = childView as IFormField;

				if (formField != null)
				{
					formField.UnfocusField();
				}
			}
		}

		/// <summary>
		/// Clears errors on the account and on every view, so a new validation pass starts from an
		/// empty state.
		/// </summary>
		private void ClearValidationErrors()
		{
			if (this.UserAccount == null)
			{
				return;
			}
			this.UserAccount.ValidationErrors.Clear();
			EmailEntryView.ValidationErrors = null;
			PrimaryPasswordEntryView.ValidationErrors = null;
			ConfirmPasswordEntryView.ValidationErrors = null;
			foreach (View childView in this.UserProfileFields.Children)
			{
				var formField = childView as IFormField;
				if (formField != null)
				{
					formField.ValidationErrors = null;
				}
			}
		}

		/// <summary>
		/// Runs the account's own validations with false as the argument; on failure, only the
		/// non-profile errors are shown and the submit stops.
		/// </summary>
		protected bool ValidateUserAccount()
		{
			ClearValidationErrors();

			if (UserAccount.RunValidations(false))
			{
				return true;
			}

			else
			{
				PresentValidationErrorsFromAccount(this.UserAccount, false);
				return false;
			}
		}


		#endregion

		#region field changes

		/// <summary>
		/// True if any entry or profile field reports a changed value; the profile loop stops at
		/// the first change it finds.
		/// </summary>
		protected bool FieldsChanged
		{
			get
			{
				var fieldsChanged = false;

				if (EmailEntryView.ValueChanged())
				{
					fieldsChanged = true;
				}

				else if (PrimaryPasswordEntryView.ValueChanged())
				{
					fieldsChanged = true;
				}

				else if (ConfirmPasswordEntryView.ValueChanged())
				{
					fieldsChanged = true;
				}

				if (this.UserProfileFields.Children.Count > 0)
				{
					foreach (View childView in this.UserProfileFields.Children)
					{
						var formField = childView as IFormField;
						if (formField != null && formField.ValueChanged())
						{
							fieldsChanged = true;
							break;
						}
					}
				}

				return fieldsChanged;
			}
		}

		#endregion

		#region IPresentationStyle

		public PresentationStyle PreferredPresentationStyle
		{
			get
			{
				return PresentationStyle.Modal;
			}
		}

		public View ModalContent
		{
			get
			{
				return AbsoluteLayout;
			}
		}

		#endregion

		#region IModalPage

		public bool ShowCloseButton
		{
			get
			{
				return true;
			}
		}

		public bool ShouldPresent(IModalPresenter presenter)
		{
			return true;
		}

		/// <summary>
		/// Keeps the required-information check in ShouldDismiss to one pass; it is reset only when
		/// the user chooses to fix the errors.
		/// </summary>
		private bool isDismissingPage = false;

		/// <summary>
		/// Determines whether this modal page should be dismissed from a timing/context standpoint.
		/// </summary>
		/// <returns><c>true</c> if this instance is context appropriate; otherwise, <c>false</c>.</returns>
		/// <param name="presenter">Presenter.</param>
		public async Task<bool> ShouldDismiss(IModalPresenter presenter)
		{
			if(UserAccount == null)
			{
				return true;
			}

			if(this.ShouldCheckForChanges)
			{
				if(FieldsChanged)
				{
					var alertResult = await App.AlertPresenter.DisplayAlert(AppResources.SaveChanges, AppResources.SaveChangesBody, AppResources.No, AppResources.Save);

					if(alertResult != AlertResult.Cancel)
					{
						SubmitProfile();
						return false;
					}
						
					else
					{
						this.CheckToShowLogin = false;
						return true;
					}
				}

				else if(!isDismissingPage)
				{
					isDismissingPage = true;
					ClearValidationErrors();
					if (!this.UserAccount.RunValidations(false))
					{
						var alertResult = await App.AlertPresenter.DisplayAlert(AppResources.InformationRequired, AppResources.InformationRequiredMessage, AppResources.SignOutVerb, AppResources.Ok);

						if(alertResult != AlertResult.Cancel)
						{
							PresentValidationErrorsFromAccount(this.UserAccount);
							this.isDismissingPage = false;
							return false;
						}

						else
						{
							// take the message and do not dismiss
							MessagingCenter.Send<object>(this, Domain.Constants.InvalidProfileFields);
							return false;
						}
					}
				}
			}

			return true;
		}




		#endregion

		#region IModalPresenter

		/// <summary>
		/// Set by whoever presents the modal; used to dismiss it and, when it is also an
		/// IPagePresenter, to present the login page.
		/// </summary>
		public IModalPresenter PresentingPage { get; set; }

		#endregion

		#region IPageAppearing

		public void PageWillBeShown()
		{
		}

		/// <summary>
		/// Routes presenter notifications into OnAppearing, so Load also runs when the page is
		/// shown modally.
		/// </summary>
		public void PageWasShown()
		{
			OnAppearing();
		}

		public void PageWillBeHidden()
		{
		}

		// we do not want to check if validation errors are present if the login page is first shown

		public virtual void PageWasHidden()
		{
			if (!this.CheckToShowLogin)
			{
				return;
			}

			var userService = App.Container.Resolve<IUserAccountServiceV2>();
			var hasCredentials = userService.UserHasCredentials();
			if (!hasCredentials)
			{
				var pagePresenter = this.PresentingPage as IPagePresenter;

				if (pagePresenter != null)
				{
					var loginPage = ViewFactory.GetViewWithType("LoginPage") as GUI.Login.LoginPage;

					if (loginPage != null)
					{
						loginPage.ShouldShowSignOutPrompt = false;

						if (_emailForLogin != null)
						{
							loginPage.UrlString = GUI.Helpers.ApiUrls.ElteVanLogin().ToString();
							loginPage.Parameters = new Dictionary<string,string>();
							loginPage.Parameters["email"] = _emailForLogin;
						}

						if(_claimForLogin != null)
						{
							loginPage.ShouldLink = true;
							loginPage.AttemptedClaim = _claimForLogin;
						}

						pagePresenter.PresentPage(loginPage);
					}
				}

			}



		}
		#endregion 
		#region gui events
		/// <summary>
		/// Only writes a log message.
		/// </summary>
		public void ClickedProd(EventArgs evt)
		{
			App.LoggerService.WriteMessage("CLICKED PROD");
		}
		#endregion
		}

}
