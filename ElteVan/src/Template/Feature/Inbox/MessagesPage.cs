/*
 * Concrete inbox page. It lazily builds the stylesheet and message list that `MessagesBasePage`
 * asks for. Tapping a row records an analytics event and opens the message detail page with that
 * message. If the message has no read date, the current time is set on the in-memory model.
 * Category IDs are passed through to the list when it supports them.
 */
using System;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using ElteVan.Domain;
using ElteVan.GUI.Models;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using System.Collections.Generic;

namespace ElteVan.Template.Feature.Inbox
{
  public class MessagesPage : MessagesBasePage, IPushNavigationActionPage, IMessageCategoryIDs
  {
		TemplateFeatureInboxStylesheet _stylesheet;
		protected override TemplateFeatureInboxStylesheet Stylesheet {
			get {
				if (_stylesheet == null) {
					_stylesheet = new TemplateFeatureInboxStylesheet ();
				}
				return _stylesheet;
			}
		}

		MessagesListViewBase _messageList;
		protected override MessagesListViewBase MessageList {
			get {
				if (_messageList == null) {
					_messageList = new MessagesListView ();
					_messageList.BackgroundColor = Color.Transparent;
					_messageList.HasUnevenRows = true;
					_messageList.ItemsPerPage = Constants.MessagesItemsPerPage;
					// The handler is attached once, when the list is first created.
					_messageList.ItemSelected += (sender, e) => {
						//clear selection
						_messageList.SelectedItem = null;

						Message model = e.SelectedItem as Message;

						if (model != null)
						{
							App.Tracker.RecordEvent (TrackingCategory, ElteVan.GUI.Models.AnalyticsActions.Tapped, model.Title, 0);

							// The detail page comes from the view factory by binding key. If it
							// does not implement `IMessageDetailScreen`, the tap does nothing
							// beyond tracking.
							IMessageDetailScreen page = ViewFactory.GetViewWithType (Domain.PageBindingKeys.MessageDetailPage) as IMessageDetailScreen;
							if (page != null)
							{
								// Both the ID and the model are handed over. The HTML detail page
								// loads its content from the ID.
								page.MessageID = model.ID;
								page.Message = model;

								IPresentationStyle presentingPage = page as IPresentationStyle;

								if (NavigationManagerPage != null)
								{
									NavigationManagerPage.PresentPage (presentingPage);                        
								}

								// mark the message as read if it wasn't already - set the date read
								if (model.DateRead == null)
								{
									model.DateRead = DateTime.Now;
								}
							}
						}
					};
				}
				return _messageList;
			}
		}

		#region IPushNavigationActionHandler implementation

		public void Navigate (PushNavigationAction navMessage)
		{
			App.LoggerService.WriteMessage ("MessagesPage: Navigate");
		}
		#endregion


		#region IMessageCategoryIDs implementation

		List<string> _categoryIDs;
		public List<string> CategoryIDs {
			get {
				return _categoryIDs;
			}
			set {
				// Reading `MessageList` creates the list if needed, so the IDs reach it even when
				// set before the page is shown.
				IMessageCategoryIDs messageList = MessageList as IMessageCategoryIDs;
				if (messageList != null) {
					messageList.CategoryIDs = value;
				}
				_categoryIDs = value;
			}
		}

		#endregion

  }
}
