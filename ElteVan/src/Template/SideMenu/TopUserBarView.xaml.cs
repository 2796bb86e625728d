/*
 * Draws the user bar at the top of the side menu: a button made of a badged user icon and a label,
 * plus a separator line along the bottom edge. The label shows the localized LoginVerb text until
 * a UserAccount binding context supplies a name. A "!" badge marks an account that is unverified
 * or fails its validations. Tapping opens the profile editor when the user has stored credentials;
 * otherwise it broadcasts a logout and opens the login page. Stylesheet must be set before a
 * binding context arrives or layout runs, because both read it without a null check.
 */
using System;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.Mobile.Localization;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.SideMenu
{
	public partial class TopUserBarView : ContentView
	{
		/// <summary>
		/// Category under which taps on this bar are recorded by App.Tracker.
		/// </summary>
		public static readonly string TrackingCategory = "Homepage";

		private TemplateSideMenuStylesheet _stylesheet;

		public TopUserBarView ()
		{
			InitializeComponent ();

			UserButtonImage.BadgeText = null;
			UserButtonImage.CenterBadgeOnCorner = true;
			UserButtonImage.GetStateImage ().StandardImageSource = ImageSource.FromFile ("user.png");
			UserLabel.Text = AppResources.LoginVerb;

			// Nothing happens on tap until a PagePresenter has been assigned.
			UserButton.ClickedHandler = () => {
				if (PagePresenter != null) {
					
					var userService = App.Container.Resolve<IUserAccountServiceV2> ();

					if (userService.UserHasCredentials ()) {
						App.Tracker.RecordEvent (TrackingCategory, AnalyticsActions.Tapped, "EditProfileButton", 0);

						var page = ViewFactory.GetViewWithType ("EditProfilePage") as IPresentationStyle;

						if (page != null) {
							PagePresenter.PresentPage (page);
						}
					} else {
						var page = ViewFactory.GetViewWithType ("LoginPage") as IPresentationStyle;

						// If the factory's view is not an IPresentationStyle, neither the logout
						// message nor the presentation happens.
						if (page != null) {
							MessagingCenter.Send <object> (this, Domain.Constants.LogoutMessage);
							PagePresenter.PresentPage (page);
						}
					}
				}

			};
		}

		public IPagePresenter PagePresenter { get; set; }

		public TemplateSideMenuStylesheet Stylesheet {
			get {
				return _stylesheet;
			}
			set {
				_stylesheet = value;
				if (_stylesheet != null) {
					this.HeightRequest = _stylesheet.UserBarHeight;
					this.BackgroundColor = _stylesheet.UserBarBackgroundColor;

					//UserLabel, BadgeByUserButtonImage will be resized/measured in later method

					UserButtonStack.Spacing = _stylesheet.UserBarSpacing;

					UserLabel.FontFamily = _stylesheet.UserBarFont;
					UserLabel.FontAttributes = _stylesheet.UserBarFontAttributes;
					UserLabel.StandardColor = _stylesheet.UserBarFontColor;
					UserLabel.DepressedColor = _stylesheet.UserBarFontDepressedColor;
					UserLabel.FontSize = _stylesheet.UserBarFontSize;

					Separator.BackgroundColor = _stylesheet.UserBarSeparatorColor;

					UserButtonImage.GetBadge ().IsVisible = true;
					UserButtonImage.GetBadge ().GetLabel ().FontFamily = _stylesheet.BadgeFont;
					UserButtonImage.GetBadge ().GetLabel ().FontAttributes = _stylesheet.BadgeFontAttributes;
					UserButtonImage.GetBadge ().GetLabel ().FontSize = _stylesheet.BadgeFontSize;
					UserButtonImage.GetBadge ().GetLabel ().TextColor = _stylesheet.BadgeFontColor;
					UserButtonImage.GetBadge ().BadgeColor = _stylesheet.BadgeColor;

					// Upper-cases whatever text the label holds at assignment time;
					// OnBindingContextChanged redoes this for the user name.
					UserLabel.Text = _stylesheet.UpperCaseHeaderTitleText ? UserLabel.Text.ToUpper () : UserLabel.Text;
				}
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			string userName = AppResources.LoginVerb;

			if (BindingContext != null) {
				var userAccount = BindingContext as UserAccount;

				if (userAccount != null) {
					userName = userAccount.GetUserName (false);
				}

				// The badge is cleared when the context is not a UserAccount. It is also cleared
				// when the account is email-verified and RunValidations(true) returns true. Any
				// other account gets "!".
				if (userAccount == null || (userAccount.IsEmailVerified && userAccount.RunValidations (true))) {
					UserButtonImage.BadgeText = null;
				} else {
					UserButtonImage.BadgeText = "!";
				}
			} else {
				UserButtonImage.BadgeText = null;
			}
			UserLabel.Text = _stylesheet.UpperCaseHeaderTitleText ? userName.ToUpper () : userName;
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			var margin = Stylesheet.UserBarMargin;
			var iconSize = Stylesheet.UserBarImageSize;

			var maxHeight = (height) - (margin.Top + margin.Bottom);

			// A single action passed to Device.OnPlatform runs on iOS only, so the 20-point status
			// bar allowance applies there alone.
			Device.OnPlatform (() => {
				//Compensate for non-changeable positioning of status bar
				maxHeight -= 20;
			});
			//UserButton: Too stupid to use nested autoresizing stack layouts, so have to manually figure
			//out Label preferred size
			var maxButtonWidth = width - margin.Left - margin.Right - Stylesheet.UserBarSpacing - iconSize;

			var labelSize = UserLabel.Measure (maxButtonWidth, maxHeight);

			// The label width is clamped to the room left after the margins, the spacing and the
			// icon. With width 280, margins of 10 on each side, spacing 8 and a 30 icon, the limit
			// is 222, so a 100-wide label gives a 138-wide button.
			var buttonTextWidth = labelSize.Request.Width > maxButtonWidth ? maxButtonWidth : labelSize.Request.Width;

			UserButtonImage.WidthRequest = iconSize;
			UserButtonImage.MinimumWidthRequest = iconSize;
			UserButtonImage.HeightRequest = iconSize;
			UserButtonImage.MinimumHeightRequest = iconSize;

			UserButton.WidthRequest = buttonTextWidth + iconSize + UserButtonStack.Spacing;
			UserButton.HeightRequest = iconSize;

			var xPos = margin.Left;
			// This centers the button vertically. With height 64, no margins and a 30 icon on iOS,
			// maxHeight is 44 and yPos is 7, which the 20 offset then raises to 27.
			var yPos = ((maxHeight - UserButton.HeightRequest) / 2) + margin.Top;

			Device.OnPlatform (() => {
				yPos += 20;
			});

			AbsoluteLayout.SetLayoutBounds (UserButton, new Rectangle (xPos, yPos, UserButton.WidthRequest, iconSize));

			//Separator
			xPos = 0;
			yPos = (height) - Separator.HeightRequest;
			AbsoluteLayout.SetLayoutBounds (Separator, new Rectangle (xPos, yPos, width, Separator.HeightRequest));
		}



	}

}
