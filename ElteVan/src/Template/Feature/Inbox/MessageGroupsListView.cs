/*
 * Shows the inbox as a paged, endlessly scrolling list of message cells and wires up message
 * deletion. The abstract base builds the cell template and copies the inbox stylesheet's colours,
 * fonts and sizes into static properties that every MessageCell shares. The concrete list resolves
 * the activity service from the container for each operation and always works against the first
 * program of the current business. It loads pages of messages on request and asks the server to
 * delete a message. It removes a message from the shown list only when a DeletedMessage
 * notification names its ID. API failures and exceptions are broadcast through MessagingCenter
 * instead of being handled here.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain;
using Autofac;

namespace ElteVan.Template.Feature.Inbox
{
	/// <summary>
	/// The constructor reads the virtual Stylesheet, so a subclass must override it with a getter
	/// that can return a non-null stylesheet before its own constructor has run.
	/// </summary>
	public abstract class MessagesListViewBase : GUI.Views.InfiniteListView<Message>
	{
		public MessagesListViewBase () : base()
		{
			HasUnevenRows = true;
			ItemTemplate = new DataTemplate (typeof(GUI.Views.MessageCell));
			// These are static, so the last list built sets the look of every message cell in the
			// app.
			GUI.Views.MessageCell.CellBackgroundColor = Stylesheet.CellBackgroundColor;
			GUI.Views.MessageCell.CellMargin = Stylesheet.MessageMargin;
			GUI.Views.MessageCell.UnreadIndicatorSize = Stylesheet.UnreadDotSize;
			GUI.Views.MessageCell.UnreadIndicatorColor = Stylesheet.UnreadIndicatorColor;
			GUI.Views.MessageCell.TextColor = Stylesheet.FontColor;
			GUI.Views.MessageCell.DateFont = Stylesheet.DateFont;
			GUI.Views.MessageCell.DateFontAttributes = AppStylesheet.FontAttributeFromFontKey (Stylesheet.DateFontAttribute);
			GUI.Views.MessageCell.DateFontSize = Stylesheet.DateFontSize;
			GUI.Views.MessageCell.TitleFont = Stylesheet.TitleFont;
			GUI.Views.MessageCell.TitleFontAttributes = AppStylesheet.FontAttributeFromFontKey (Stylesheet.TitleFontAttribute);
			GUI.Views.MessageCell.TitleFontSize = Stylesheet.TitleFontSize;
			GUI.Views.MessageCell.ContentFontSize = Stylesheet.ContentFontSize;
		}
		public virtual TemplateFeatureInboxStylesheet Stylesheet { get; }
	}
	public class MessagesListView : MessagesListViewBase, ElteVan.GUI.Contracts.IMessageCategoryIDs
	{
		TemplateFeatureInboxStylesheet _stylesheet;
		List<string> _categoryIDs;
		public MessagesListView () : base()
		{
			ItemsPerPage = Domain.Constants.MessagesItemsPerPage;

			// Deletes only on the server: a success is just logged, and the list itself changes
			// only when the DeletedMessage subscription below removes the item.
			GUI.Views.MessageCell.Delete = ((message) => 
				{
					var programService = App.Container.Resolve<IProgramMemberActivityService> ();

					App.GetCurrentBusiness (businessDetail =>
					{
						var msgIds = new List<string> ();
						msgIds.Add (message.ID);

						// The request carries a one-element ID list and targets Programs[0], so
						// the business must have at least one program.
						programService.DeleteMessages (businessDetail.ID, businessDetail.Programs [0].ID, msgIds,
							(deleteResponse) =>
							{
								if(deleteResponse.Code == DomainResponseCode.Success)
								{
									App.LoggerService.WriteMessage ("*** Message was deleted ***");
								}
								else
								{
									MessagingCenter.Send <object, DomainResponse> (this, Constants.APIError, deleteResponse);
								}
							}, (deleteException) => 
							{
								MessagingCenter.Send <object, Exception> (this, Constants.APIException, deleteException);
							});
					});
				});

			// IDs match ignoring case under the current culture, and the first match is removed.
			MessagingCenter.Subscribe<object, string> (this, Constants.DeletedMessage,
				(sender, messageID) => 
				{
					foreach(var msg in ModelContent)
					{
						if(String.Equals(msg.ID, messageID, StringComparison.CurrentCultureIgnoreCase))
						{
							ModelContent.Remove (msg);
							if(ModelContent.Count == 0)
							{
								MessagingCenter.Send<object> (this, Constants.NoNewMessages);
							}
							// Leaving the loop at once means it never steps over the collection it
							// has just changed. When that removal empties the list, NoNewMessages
							// is sent.
							break;
						}
					}
				}
			);
		}

		/// <summary>
		/// Fetches page pageNum with ItemsPerPage items, no filter and the current CategoryIDs. On
		/// a failed response or an exception, onFinish is never called.
		/// </summary>
		protected override void PageLoadHandler (int pageNum, Action<List<Message>, bool> onFinish)
		{
			var programService = App.Container.Resolve<IProgramMemberActivityService> ();

			App.GetCurrentBusiness (businessDetail =>
			{
				programService.GetMessages (businessDetail.ID, businessDetail.Programs [0].ID, pageNum, ItemsPerPage, MessageFilter.None,
				    (messageResponse) => 
				    {					
                        // Success and error responses are handled on the main thread. The
                        // exception callback sends its notice from whatever thread the service
                        // calls it on.
                        Device.BeginInvokeOnMainThread(()=>
                        {    
                            if (messageResponse.Code == DomainResponseCode.Success) {
                                onFinish.Invoke (messageResponse.Payload.Item1, true);
                                // Only an empty first page means the inbox is empty. An empty
                                // later page just means there is nothing more to load.
                                if (pageNum == 0 && messageResponse.Payload.Item1.Count == 0) {
                                    MessagingCenter.Send<object> (this, Constants.NoNewMessages);
                                }
                            } else {
                                MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, messageResponse);
                            }
                        });

				    }, (messageException) => 
				    {
					    MessagingCenter.Send<object, Exception> (this, Constants.APIException, messageException);
				    }, true, CategoryIDs);
			});
		}
		/// <summary>
		/// Created lazily rather than in the constructor, because the base constructor reads this
		/// before MessagesListView's constructor body runs.
		/// </summary>
		public override TemplateFeatureInboxStylesheet Stylesheet
		{
			get
			{
				if (_stylesheet == null) {
					_stylesheet = new TemplateFeatureInboxStylesheet ();
				}
				return _stylesheet;
			}
		}
		public List<string> CategoryIDs
		{
			get
			{
				return _categoryIDs;
			}
			set
			{
				_categoryIDs = value;
			}
		}
	}
}
