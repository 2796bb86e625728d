/*
 * Shows a paged, endlessly scrolling list of the current business's events within a date range,
 * and opens a detail page when a row is tapped. SetRange stores the range and reloads the list.
 * PageLoadHandler then fetches each page for the business's first program, near the device's
 * position when location is enabled, and returns results on the main thread.
 */
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Autofac;

namespace ElteVan.Template.Feature.Events
{
	public class EventsListView : InfiniteListView<Event> 
	{
		public EventsListView() 
		{
			ItemsPerPage = Constants.EventItemsPerPage;
			HasUnevenRows = true;
			RowHeight = 60;
			ItemTemplate = new DataTemplate(typeof(EventCell));
			ItemSelected += (sender, e) => 
			{
				if (e.SelectedItem != null) 
				{
					if (PagePresenter != null) 
					{
						var detailPage = ViewFactory.GetViewWithType("EventDetailPage") as IPresentationStyle;
						var eventDetailPage = detailPage as IEventDetailPage;

						if (eventDetailPage != null) 
						{
							eventDetailPage.Event = (Event)e.SelectedItem;
							eventDetailPage.EventID = ((Event)e.SelectedItem).ID;
							PagePresenter.PresentPage(detailPage);
						}
					}
				}
				// Clearing the selection after each tap lets the same row open its details again;
				// the reset raises ItemSelected with null, which the check above ignores.
				SelectedItem = null;
			};
		}
		public IPagePresenter PagePresenter {get;set;}

		private DateTime _start;
		private DateTime _end;

		public void SetRange(DateTime start, DateTime end)
		{
			// Reloads only when a date actually changes, so repeated calls with the same range do
			// not refetch.
			if (start != _start || end != _end) 
			{
				_start = start;
				_end = end;
				ReloadListView ();
			}
		}
		 
		protected override void PageLoadHandler (int pageNum, Action<List<Event>, bool> onFinish) 
		{
			App.GetCurrentBusiness (businessDetail => 
			{
				var business = App.Container.Resolve<IBusinessService>();
				var location = App.Container.Resolve<ILocationService>();

				// These stay null when location is disabled, so the query carries no position.
				double? lat = null;
				double? lon = null;
				if(location.IsEnabled())
				{
					lat = location.GetLat();
					lon = location.GetLon();
				}
				business.GetEvents 
				(
					businessDetail.ID,
					businessDetail.Programs [0].ID,
				    _start,
				    _end,
					lat,
					lon, 
					Constants.InterestRadius, 
					DistanceUOMSystem.Metric,
				    CalendarEventsQuery.All,
					false,
					pageNum,
					ItemsPerPage, 
					eventResponse => 
					{
						Device.BeginInvokeOnMainThread(() => 
						{
							if(eventResponse.Code == DomainResponseCode.Success)
							{
								bool isOldResponse = false;
								foreach (var item in eventResponse.Payload)
								{
									// An event outside the current range marks a reply to an
									// earlier range; with the range now 10 to 20, an item ending
									// on 5 matches.
									if (_start > item.End || _end < item.Start)
									{
										App.LoggerService.WriteMessage("*** OLD RESPONSE RECEIVED ***");
										isOldResponse = true;
										break;
									}
								}
								onFinish(eventResponse.Payload, !isOldResponse);
							}
							else
							{
								// On failure onFinish is not called; the error is broadcast
								// instead.
								MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, eventResponse);
							}
						});
					}, 
					eventException => 
					{
						MessagingCenter.Send<object, Exception>(this, Constants.APIException, eventException);
					},
					false
				);
			});
		}
    }
}
