/*
 * Shows a modal page where the user edits a beacon's message, starting from the first active
 * incentive's description, with a live character counter against a 140-character limit. Every view
 * is built lazily by its property: Container holds Stack, which holds Editor, CharCountLabel and
 * Button, so setting Content in the constructor builds the whole tree. Both the Save button and
 * the save choice in the dismiss prompt call UpdateMessage. UpdateMessage checks the text and the
 * beacon, shows an activity view, loads the business and sends the text for its first program,
 * then handles the reply on the main thread. _initialText and _shouldCheckForChanges decide
 * whether closing the page asks to save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using ElteVan.Domain.DTO;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.BeaconManager.Message
{
	public class SetBeaconMessagePage : GeneralNavigationPage
	{
		/// <summary>
		/// Stays null unless the Beacon setter finds a non-empty first incentive description;
		/// ShouldDismiss compares the editor text against it.
		/// </summary>
		private string _initialText;
		private Beacon _beacon;
		/// <summary>
		/// Public static and writable; the counter handler and UpdateMessage read it each time they
		/// run, so a change applies at once.
		/// </summary>
		public static int MessageMaxLength = 140;

		public SetBeaconMessagePage ()
		{
			Title = "Set Message";

			Content = Container;

			// Enables the unsaved-changes prompt in ShouldDismiss; it is cleared once any server
			// reply arrives.
			_shouldCheckForChanges = true;
		}

		public Beacon Beacon
		{
			get
			{
				return _beacon;
			}
			set
			{
				_beacon = value;

				// Only the first incentive is used; when there are none or its description is
				// empty, the editor text and _initialText keep their previous values.
				if (_beacon.ActiveIncentives != null && _beacon.ActiveIncentives.Count > 0 && !string.IsNullOrEmpty (_beacon.ActiveIncentives [0].Description))
				{
					_initialText = _beacon.ActiveIncentives [0].Description;

					// Setting the text fires TextChanged, so the counter fills in straight away,
					// e.g. a 30-character description shows "30/140".
					Editor.Text = _beacon.ActiveIncentives [0].Description;
				}
			}
		}

		AbsoluteLayout _container;
		protected AbsoluteLayout Container
		{
			get
			{
				if (_container == null)
				{
					_container = new AbsoluteLayout ();
					_container.BackgroundColor = AppStylesheet.ColorFromKey ("DefaultBackgroundColor");

					_container.Children.Add (Stack);

					AbsoluteLayout.SetLayoutFlags (_container, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds (_container, new Rectangle (0, 0, 1, 1));
				}

				return _container;
			}
		}

		StackLayout _stack;
		protected StackLayout Stack
		{
			get
			{
				if (_stack == null)
				{
					_stack = new StackLayout ();
					_stack.Padding = new Thickness (20);

					AbsoluteLayout.SetLayoutFlags (_stack, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds (_stack, new Rectangle (0, 0, 1, 1));

					_stack.Children.Add (Editor);
					_stack.Children.Add (CharCountLabel);
					_stack.Children.Add (Button);
				}

				return _stack;
			}
		}

		Editor _editor;
		protected Editor Editor
		{
			get
			{
				if (_editor == null)
				{
					_editor = new Editor ();
					_editor.FontFamily = AppStylesheet.FontFromKey ("Regular");
					_editor.FontAttributes = AppStylesheet.FontAttributeFromFontKey ("Regular");
					_editor.FontSize = 18;
					_editor.HeightRequest = 180;

					// Null or empty text counts as 0. At 141 characters the label reads "141/140"
					// in AlertColor, while 140 or fewer use the dimmed dark font color.
					_editor.TextChanged += (sender, e) =>
					{
						int currentLength = 0;

						if (!string.IsNullOrEmpty (_editor.Text))
						{
							currentLength = _editor.Text.Length;
						}

						CharCountLabel.Text = currentLength + "/" + MessageMaxLength;

						if (currentLength > MessageMaxLength)
						{
							CharCountLabel.TextColor = AppStylesheet.ColorFromKey ("AlertColor");
						}
						else
						{
							CharCountLabel.TextColor = AppStylesheet.ColorFromKey ("DarkFontColor").MultiplyAlpha (0.5);
						}
					};
				}

				return _editor;
			}
		}

		Label _charCountLabel;
		protected Label CharCountLabel
		{
			get
			{
				if (_charCountLabel == null)
				{
					_charCountLabel = new Label ();
					_charCountLabel.FontFamily = AppStylesheet.FontFromKey ("Bold");
					_charCountLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey ("Bold");
					_charCountLabel.FontSize = 18;
					_charCountLabel.TextColor = AppStylesheet.ColorFromKey ("DarkFontColor").MultiplyAlpha (0.5);
					_charCountLabel.HorizontalTextAlignment = TextAlignment.End;
					_charCountLabel.VerticalOptions = LayoutOptions.StartAndExpand;
				}

				return _charCountLabel;
			}
		}

		public override PresentationStyle PreferredPresentationStyle
		{
			get
			{
				return PresentationStyle.Modal;
			}
		}

		BadgedStateTextButton _button;
		protected BadgedStateTextButton Button
		{
			get
			{
				if (_button == null)
				{
					_button = new BadgedStateTextButton ();
					_button.StandardBackgroundColor = AppStylesheet.ColorFromKey ("PrimaryAccentColor");
					_button.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor (_button.StandardBackgroundColor);
					_button.VerticalOptions = LayoutOptions.End;
					_button.Text = "SAVE";

					_button.ClickedHandler = () =>
					{
						UpdateMessage ();
					};

					AbsoluteLayout.SetLayoutFlags (_button, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds (_button, new Rectangle (0, 0, 1, 1));
				}

				return _button;
			}
		}

		bool _shouldCheckForChanges;

		/// <summary>
		/// string.Equals treats two nulls as equal, so an untouched page with no initial text
		/// closes without a prompt.
		/// </summary>
		public async override Task<bool> ShouldDismiss (IModalPresenter presenter)
		{
			if (!_shouldCheckForChanges || string.Equals (_initialText, Editor.Text))
			{
				return true;
			}
			else
			{
				var result = await App.AlertPresenter.DisplayAlert (Mobile.Localization.AppResources.SaveChanges, Mobile.Localization.AppResources.SaveChangesBody, Mobile.Localization.AppResources.No, new[] { Mobile.Localization.AppResources.Save });

				// Cancel, the No button, closes the page and discards the edit.
				if (result == AlertResult.Cancel)
				{
					return true;
				}
				else
				{
					// Returns false to keep the page open; UpdateMessage closes it itself when the
					// save succeeds, and stays open if the length check fails.
					UpdateMessage();

					return false;
				}
			}
		}

		ActivityView _activityView;
		protected ActivityView ActivityView
		{
			get
			{
				if (_activityView == null)
				{
					_activityView = ActivityViewHelper.FormatActivityView (new ElteVan.GUI.Views.ActivityView ());
				}

				return _activityView;
			}
		}

		protected void UpdateMessage ()
		{
			// Over-length text is refused with an alert before any network call; null text passes
			// this check.
			if (Editor.Text != null && Editor.Text.Length > MessageMaxLength)
			{
				App.AlertPresenter.DisplayAlert ("UNABLE TO SAVE", "Beacon message exceeds " + MessageMaxLength + " character limit.", Mobile.Localization.AppResources.Ok);

				return;
			}

			// Without a beacon only a log entry is written, and the user sees nothing.
			if (Beacon == null)
			{
				App.LoggerService.WriteMessage ("A beacon isn't specified");

				return;
			}

			ActivityView.PresentActivityViewInAbsoluteLayout (Container, () =>
				{
					var authService = App.Container.Resolve<IAuthService> ();

					var adminService = App.Container.Resolve<IProgramAdminService> ();

					App.GetBusiness (authService.BusinessID, (business) =>
						{
							// The message goes to the first program in the business, so Programs
							// needs at least one entry.
							adminService.SetMessage (authService.BusinessID, business.Programs [0].ID, Beacon.BeaconId, Editor.Text, (response) =>
								{
									// The service callbacks are marshalled to the main thread
									// because they update views and present pages.
									Device.BeginInvokeOnMainThread (() =>
										{
											// Cleared before the branches, so after any reply,
											// even a failure, closing the page no longer prompts.
											_shouldCheckForChanges = false;

											if (response.Code == Domain.DTO.Core.DomainResponseCode.Success)
											{
												// On success the modal is dismissed first, and
												// BeaconChanged is broadcast with the beacon once
												// dismissal completes.
												PresentingPage.DismissModalPage (() =>
													{
														MessagingCenter.Send<object, ElteVan.Domain.DTO.Business.V2.Beacon> (this, Domain.Constants.BeaconChanged, Beacon);
													});
											}
											else if (response.ErrorCode == (int)System.Net.HttpStatusCode.Unauthorized)
											{
												// For Unauthorized only APIError is broadcast; the
												// activity view is not dismissed here.
												MessagingCenter.Send<object, ElteVan.Domain.DTO.Core.DomainResponse> (this, Domain.Constants.APIError, response);
											}
											else
											{
												// Other failures remove the activity view, then show
												// the server's message and broadcast APIError.
												ActivityView.DismissActivityView (() =>
														{
															App.AlertPresenter.DisplayAlert ("Unable to set message", response.Message, Mobile.Localization.AppResources.Ok);

															MessagingCenter.Send<object, ElteVan.Domain.DTO.Core.DomainResponse> (this, Domain.Constants.APIError, response);
														});
											}
										});
								}, (exception) =>
									{
										// Exceptions get the same treatment, with the exception's
										// message and an APIException broadcast.
										Device.BeginInvokeOnMainThread (() =>
											{
												ActivityView.DismissActivityView (() =>
													{
														App.AlertPresenter.DisplayAlert ("Exception", exception.Message, Mobile.Localization.AppResources.Ok);

														MessagingCenter.Send<object, Exception> (this, Domain.Constants.APIException, exception);
													});
											});
									});
						});
				});
		}
	}
}
