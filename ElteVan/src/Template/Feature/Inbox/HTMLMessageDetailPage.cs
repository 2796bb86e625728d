/*
 * Shows one inbox message as HTML in a web view and lets the user delete it. The list page or a
 * push action (`Navigate`) sets `MessageID`. `OnAppearing` then builds the detail URL from that
 * ID. The trash button asks for confirmation, covers the page with an activity view, and calls the
 * delete service for the first program of the current business. On success, error or exception it
 * pops the page and broadcasts the deleted ID on `DeletedMessage`.
 */
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using ElteVan.Mobile.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using ElteVan.GUI.Helpers;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Domain;
using ElteVan.Domain.Services.Contracts.V2;
using Autofac;
using ElteVan.GUI.Models;
using System.Runtime.CompilerServices;

namespace ElteVan.Template.Feature.Inbox
{
  public class HTMLMessageDetailPage : GUI.Views.WebNavigationPage,
	   IMessageDetailScreen, IPushNavigationActionPage, IAuthPage
  {
		public static readonly string TrackingCategory = "MessageDetailPage";

		string _messageID;


		/// <summary>
		/// Initializes a new instance of the <see cref="ElteVan.Template.Feature.Inbox.HTMLMessageDetailPage"/> class.
		/// </summary>
		public HTMLMessageDetailPage () : base()
		{
      Title = Mobile.Localization.AppResources.Message;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// With no ID set, the web view keeps whatever URI it had. When an ID is set, the page
			// is reloaded every time it appears.
			if (MessageID != null)
			{
				// The ID is joined with "&", so this relies on `MessageDetails()` already
				// returning a URL that carries a query string.
				string url = ApiUrls.MessageDetails () + "&messageID=" + MessageID;
				GetWebView ().Uri = new Uri (url);
			}
		}

		#region IMessageDetailHandler implementation

		public string MessageID {
			get {
				return _messageID;
			}
			set {
				_messageID = value;
			}
		}

		public Message Message {
			set;
			get;
		}

		#endregion
		#region IRightNavigationItem implementation

		/// <summary>
		/// Created on the first read of `RightItem` and reused after that, so the click handler is
		/// attached only once.
		/// </summary>
		public NavigationButton _trashButton;

		public override View RightItem {
			get {
				if (_trashButton == null)
				{
					_trashButton = NavigationHelper.FormattedButtonForNavigationManagerPage(ImageSource.FromFile("trash.png"), this.NavigationManagerPage);
					_trashButton.ClickedHandler = async () => {
						AlertResult action = await App.AlertPresenter.DisplayAlert(Mobile.Localization.AppResources.DeleteConfirmTitle,
							Mobile.Localization.AppResources.DeleteConfirmBody, 
							Mobile.Localization.AppResources.Cancel, 
							Mobile.Localization.AppResources.Delete);

						// Only `Cancel` aborts; any other result goes on to delete.
						if (AlertResult.Cancel == action)
							return;

						// The cast throws if `NavPageContent` is not an `AbsoluteLayout`. The
						// activity view stays up until the page is popped.
						ActivityView.PresentActivityViewInAbsoluteLayout((AbsoluteLayout)NavPageContent, null);

						var programService = App.Container.Resolve<IProgramMemberActivityService> ();

						// The delete targets `Programs[0]` of the current business, so that
						// business must have at least one program.
						App.GetCurrentBusiness ((BusinessDetails businessDetail)=> {
							List<string> selected = new List<string>();
							selected.Add(MessageID);
							// The service takes a list of IDs; here it always holds exactly this
							// page's message.
							programService.DeleteMessages ( 
								businessDetail.ID, businessDetail.Programs[0].ID, 
								selected,
								(deleteResponse) => {
									// The reply may arrive off the UI thread. The page pops on
									// success, on an error code and on an exception alike.
									Device.BeginInvokeOnMainThread (() => {
										if ( deleteResponse.Code == DomainResponseCode.Success )
										{
											App.LoggerService.WriteMessage ("*** Message was deleted ***");
										}
										else
										{
											// Failure codes are forwarded to any `APIError`
											// subscriber together with the full response.
											MessagingCenter.Send<object, DomainResponse> (this, Domain.Constants.APIError, deleteResponse);
										}

										// Popping is skipped when the page is no longer in a
										// navigation manager.
										if (NavigationManagerPage != null) {
											NavigationManagerPage.PopPage (true);
										}
									});
								}, 
								(deleteException) => {
									Device.BeginInvokeOnMainThread (() => {
										MessagingCenter.Send<object, Exception> (this, Domain.Constants.APIException, deleteException);

										if (NavigationManagerPage != null) {
											NavigationManagerPage.PopPage (true);
										}
									});
								});

						});

						//delete from inbox
						MessagingCenter.Send<object, string> (
							this, Domain.Constants.DeletedMessage, MessageID);
					};    
				}
				return _trashButton;
			}
		}

		#endregion
		#region IPushNavigationActionHandler implementation

		public void Navigate (PushNavigationAction navMessage)
		{
			// Only the ID is stored; the web view loads it on the next `OnAppearing`.
			MessageID = navMessage.Identifier;
			App.LoggerService.WriteMessage ("MessageDetailPage: GOTO -> " + navMessage.Identifier);
		}

		#endregion
		#region IAuthPage implementation

		public bool PageRequiresAuth {
			get {
				return true;
			}
		}
		#endregion


  }

  /// <summary>
  /// `Animating` starts as true and can be changed afterwards.
  /// </summary>
  public class FooterItem
  {
    public FooterItem()
    {
      Animating = true;
    }
    public bool Animating { get; set; }
  }

}
