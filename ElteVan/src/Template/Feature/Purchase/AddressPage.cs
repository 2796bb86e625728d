/*
 * Collects the delivery details a reward redemption needs and passes them on to the next purchase
 * screen. When the page appears, OnAppearing fills the empty FieldStack according to the reward's
 * fulfillment flags. It adds lazily built, profile-prefilled address entry fields, or a label
 * showing the user's email, or nothing. The Next handler validates every form field in the stack,
 * builds an Address if those fields were shown, and copies Reward, ShippingAddress, Quantity,
 * AvailablePoints and AutoRedeem onto a new page through IPurchaseScreen before asking the
 * presenting page to show it. PurchaseAddressPage only sets a title and an empty styled layout.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ElteVan.GUI.Views;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Profile.FormViews;
using ElteVan.GUI.Contracts;
using System.Collections.Generic;

namespace ElteVan.Template.Feature.Purchase
{
	/// <summary>
	/// A page titled "Delivery" whose content is a lazily created AbsoluteLayout with the purchase
	/// background color.
	/// </summary>
	public class PurchaseAddressPage : GeneralNavigationPage
	{
		private AbsoluteLayout _container;

		public PurchaseAddressPage ()
		{
			Title = "Delivery";
			Content = Container;
		}

		/// <summary>
		/// Built on first read, so the constructor's assignment to Content and any later reads
		/// share one layout instance.
		/// </summary>
		protected AbsoluteLayout Container { get { 
				if(_container == null) {
					_container = new AbsoluteLayout {
						BackgroundColor = TemplateFeaturePurchaseStylesheet.BackgroundColor
					};
				}

				return _container;
			}
		}
	}

	public partial class AddressPage : GeneralNavigationPage, IPurchaseScreen
	{
		/// <summary>
		/// Each entry field is created on first access through its property below, so a null field
		/// means it was never built.
		/// </summary>
		private TextEntryView _firstNameField;
		private TextEntryView _lastNameField;
		private TextEntryView _address1Field;
		private TextEntryView _address2Field;
		private TextEntryView _cityField;
		private TextEntryView _stateField;
		private TextEntryView _postalCodeField;
		private TextEntryView _phoneField;

		private FulfillmentRequirements _requirements;

		public AddressPage ()
		{
			InitializeComponent ();

			Title = ElteVan.Mobile.Localization.AppResources.FulfillPageTitle;

			Container.BackgroundColor = TemplateFeaturePurchaseStylesheet.BackgroundColor;

			// Scroll starts fully transparent and fades in at the end of OnAppearing.
			Scroll.Opacity = 0.0;


			InstructionsLabel.FontFamily = TemplateFeaturePurchaseStylesheet.DescriptionTitleFont;
			InstructionsLabel.FontAttributes = AppStylesheet.FontAttributeFromFontKey (TemplateFeaturePurchaseStylesheet.DescriptionTitleFont);
			InstructionsLabel.TextColor = TemplateFeaturePurchaseStylesheet.FontColor;
			InstructionsLabel.FontSize = TemplateFeaturePurchaseStylesheet.DescriptionFontSize;

			NextButton.Text = ElteVan.Mobile.Localization.AppResources.Next;
			NextButton.StandardBackgroundColor = TemplateFeaturePurchaseStylesheet.NextButtonColor;
			NextButton.DepressedBackgroundColor = AppStylesheet.DarkenedColorFromColor (NextButton.StandardBackgroundColor);
			// Stays disabled unless one of the three cases in OnAppearing matches and enables it.
			NextButton.Enabled = false;

			NextButton.ClickedHandler = () => {

				List<string> errors = new List<string>();

				// Only children that implement IFormField and carry a field definition are
				// checked, so the email label is skipped. Each failing field gets its own errors
				// so it can show them, and all messages are gathered for one alert.
				foreach(var child in FieldStack.Children) {
					var iform = child as IFormField;
					if(iform != null && iform.ProfileField != null && iform.ProfileField.Definition != null){
						var validation = iform.ProfileField.Definition.IsValid(iform.ProfileField.Value);
						if(!validation.IsValid && validation.Errors != null){
							iform.ValidationErrors = validation.Errors;
							errors.AddRange(validation.Errors);
						}
					}
				}

				if(errors.Count == 0){

					// ShowingAddressEntry is true only once the postal code field has been built,
					// which happens only when OnAppearing added the address fields.
					if((ShowingAddressEntry) && (Reward.Fulfillment & FulfillmentRequirements.Address) != 0){
						// Name joins first and last name with one space, e.g. "Ann" and "Lee" give
						// "Ann Lee".
						var address = new Address{
							Name = FirstNameField.GetValue() + " " + LastNameField.GetValue(),
							Line1 = Address1Field.GetValue(),
							Line2 = Address2Field.GetValue(),
							City = CityField.GetValue(),
							State = StateField.GetValue(),
							PostalCode = PostalCodeField.GetValue()
						};

						ShippingAddress = address;
						App.LoggerService.WriteMessage(ShippingAddress.ToString());
					}

					IPresentationStyle page = null;

					// When the address was just entered and the reward also needs email, a second
					// AddressPage follows. It receives the ShippingAddress set above, so its
					// OnAppearing skips the address branch and can show the email confirmation
					// instead.
					if((ShowingAddressEntry) && (Reward.Fulfillment & FulfillmentRequirements.Email) != 0){
						page = new AddressPage();
					} else {
						page = new ConfirmPage();
					}

					// Purchase state travels between screens only through these IPurchaseScreen
					// properties.
					if(page != null && page is IPurchaseScreen){
						var purchasePage = (IPurchaseScreen)page;
						purchasePage.Reward = Reward;
						purchasePage.ShippingAddress = ShippingAddress;
						purchasePage.Quantity = Quantity;
						purchasePage.AvailablePoints = AvailablePoints;
						purchasePage.AutoRedeem = AutoRedeem;
					}

					// The next page is shown only through a presenting page that implements
					// IPagePresenter.
					if(PresentingPage is IPagePresenter){
						((IPagePresenter)PresentingPage).PresentPage (page);
					}
				} else {
					// Joins the messages as "- " bullets separated by newlines, with no trailing
					// newline, e.g. errors "X" and "Y" give "- X\n- Y".
					var bullets = string.Empty;
					for (int i = 0; i < errors.Count; i++) {
						var error = errors [i];
						bullets += "- " + error;
						if (i != errors.Count - 1) bullets += "\n";
					}
					App.AlertPresenter.DisplayAlert (ElteVan.Mobile.Localization.AppResources.FixErrors, 
						ElteVan.Mobile.Localization.AppResources.PurchaseErrorBody + "\n\n" + bullets,
						ElteVan.Mobile.Localization.AppResources.Ok, null);
				}
			};

		}

		protected override async void OnAppearing ()
		{
			base.OnAppearing ();

			// The empty-stack check keeps fields from being added again when the page reappears,
			// e.g. after returning from the next screen. While Reward is null, nothing is built
			// and Next stays disabled.
			if (FieldStack.Children.Count == 0 && Reward != null) {
				// Fulfillment is tested as bit flags. The address form is offered only while no
				// ShippingAddress has been passed in.
				if((Reward.Fulfillment & FulfillmentRequirements.Address) != 0  && ShippingAddress == null){
					InstructionsLabel.Text = ElteVan.Mobile.Localization.AppResources.FulFillConfirmShipping;
					FieldStack.Children.Add (FirstNameField);
					FieldStack.Children.Add (LastNameField);
					FieldStack.Children.Add (Address1Field);
					FieldStack.Children.Add (Address2Field);
					FieldStack.Children.Add (CityField);
					FieldStack.Children.Add (StateField);
					FieldStack.Children.Add (PostalCodeField);

					NextButton.Enabled = true;
				}
				else if((Reward.Fulfillment & FulfillmentRequirements.Email) != 0  && App.CurrentUser != null && !string.IsNullOrEmpty (App.CurrentUser.Email)){

					InstructionsLabel.Text = ElteVan.Mobile.Localization.AppResources.FulfillConfirmEmail;

					FieldStack.Children.Add (new Label{ 
						Text = App.CurrentUser.Email,
						HorizontalTextAlignment = TextAlignment.Center,
						VerticalTextAlignment = TextAlignment.Center,
						LineBreakMode = LineBreakMode.TailTruncation,
						HeightRequest = TemplateFeaturePurchaseStylesheet.FormValueHeight * 2,
						FontFamily = TemplateFeaturePurchaseStylesheet.FormFont,
						FontAttributes = AppStylesheet.FontAttributeFromFontKey (TemplateFeaturePurchaseStylesheet.FormFont),
						TextColor = TemplateFeaturePurchaseStylesheet.FontColor,
						FontSize = TemplateFeaturePurchaseStylesheet.FormFontSize
					});

					NextButton.Enabled = true;

				}
				else if(Reward.Fulfillment == FulfillmentRequirements.None){
					NextButton.Enabled = true;
				}
			}

			// Fades the content in on every appearance, not only the first.
			await Scroll.FadeTo (1.0);
		}

		public override PresentationStyle PreferredPresentationStyle {
			get {
				return GUI.Contracts.PresentationStyle.ModalNavigation;
			}
		}

		/// <summary>
		/// Required fields get "(Required)" in their label, while Address2 and Phone are built as
		/// optional.
		/// </summary>
		protected TextEntryView FirstNameField { get { 
				if (_firstNameField == null) {
					_firstNameField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.FirstName, true));
				}
				return _firstNameField;
			} 
		}
		protected TextEntryView LastNameField { get { 
				if(_lastNameField == null) {
					_lastNameField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.LastName, true));
				}
				return _lastNameField;
			}
		}
		protected TextEntryView Address1Field { get { 
				if(_address1Field == null) {
					_address1Field = NewFormattedEntryView (NewProfileField (ProfileInfoMap.StreetAddress, true));
				}
				return _address1Field;
			}
		}
		protected TextEntryView Address2Field { get { 
				if(_address2Field == null) {
					_address2Field = NewFormattedEntryView (NewProfileField (ProfileInfoMap.StreetAddress2, false));
				}
				return _address2Field;
			}
		}
		protected TextEntryView CityField { get { 
				if(_cityField == null) {
					_cityField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.City, true));
				}
				return _cityField;
			}
		}
		protected TextEntryView StateField { get { 
				if(_stateField == null) {
					_stateField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.State, true));
				}
				return _stateField;
			}
		}
		protected TextEntryView PostalCodeField { get { 
				if(_postalCodeField == null) {
					_postalCodeField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.PostalCode, true));
				}
				return _postalCodeField;
			}
		}
		protected TextEntryView PhoneField { get { 
				if(_phoneField == null) {
					_phoneField = NewFormattedEntryView (NewProfileField (ProfileInfoMap.PhoneNumber, false));
				}
				return _phoneField;
			}
		}
		/// <summary>
		/// Builds a styled entry view for one profile field. Its error button shows that field's
		/// validation errors in an alert.
		/// </summary>
		private TextEntryView NewFormattedEntryView(ProfileField field)
		{
			var newField = new TextEntryView () {
				HeightRequest = TemplateFeaturePurchaseStylesheet.FormValueHeight,
				ProfileField = field
			};

			newField.ErrorButton.ClickedHandler = () => {
				FormFieldHelper.PresentErrorsForFormField(newField, ElteVan.Mobile.Localization.AppResources.FixErrors, ElteVan.Mobile.Localization.AppResources.FulfillErrorBody);
			};

			// The error background is the plain background, so the field keeps its look.
			newField.FormatView (backgroundColor: TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor, 
				backgroundErrorColor: TemplateFeaturePurchaseStylesheet.FormFieldBackgroundColor, 
				textColor: TemplateFeaturePurchaseStylesheet.FormFontColor,
				fontFamily: TemplateFeaturePurchaseStylesheet.FormFont, 
				fontAttributes: AppStylesheet.FontAttributeFromFontKey( TemplateFeaturePurchaseStylesheet.FormFont).ToString(), 
				fontSize: TemplateFeaturePurchaseStylesheet.FormFontSize
			);

			return newField;
		}
		/// <summary>
		/// The label is the localized name of the map entry, marked as required when needed and
		/// then upper-cased. The required-error message is looked up under the entry name plus
		/// "Required", e.g. "CityRequired" for City.
		/// </summary>
		protected ProfileField NewProfileField(ProfileInfoMap map, bool required)
		{
			var display = AppStrings.GetLocalizedString (map.ToString());
			if (required) { 
				display += " (" + ElteVan.Mobile.Localization.AppResources.Required + ")";
			}
			var field = new ProfileField{
				AttributeName = (map).ToString(),
				Definition = new TextProfileField{
					Display = display.ToUpper(),
					IsRequired = required,
					IsRequiredErrorMessage = AppStrings.GetLocalizedString((map).ToString() + "Required")
				}
			};
			// Prefills the value from the signed-in user's profile. The first field whose
			// attribute name matches the entry name, ignoring case, wins. With no user or no
			// match, the value stays unset.
			if (App.CurrentUser != null) {
				foreach(var profileField in App.CurrentUser.Profile.Fields){

					if(string.Equals(profileField.Definition.AttributeName, (map).ToString(), StringComparison.CurrentCultureIgnoreCase)){
						field.Value = profileField.Value;
						break;
					}
				}
			}
			return field;
		}

		/// <summary>
		/// Reads the backing field rather than the property, so checking it never creates the
		/// field.
		/// </summary>
		protected bool ShowingAddressEntry { get { return _postalCodeField != null; } }
			

		#region IPurchaseScreen implementation

		public RewardItem Reward { get; set; }

		public int AvailablePoints { get; set; }

		public int Quantity { get; set; }

		/// <summary>
		/// Null until an address is entered on this page or passed in by the previous screen.
		/// </summary>
		public Address ShippingAddress { get; set; }

		public bool AutoRedeem { get; set; }

		#endregion

	}
}
