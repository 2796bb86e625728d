/*
 * Event calendar page whose content is an EventGroupList, which loads its first page each time the
 * page appears. The constructor reads Container, which also builds the list lazily. It sets header
 * styling through static members of GroupedHeaderCellView, so the styling applies to that type
 * beyond this page. Tapping an event builds the view registered as EventDetailPage, hands it the
 * event and presents it through NavigationManagerPage.
 */
using System.ComponentModel;
using System.Linq;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.Services.Implementations.V2.Requests;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Events
{
	public class EventsListPage : GeneralNavigationPage, IAuthPage, IPushNavigationActionPage, IDrilldown, IPresentationStyle
	{
		private AbsoluteLayout _container;
		private EventGroupList _groupedListView;

		public EventsListPage ()
		{
			this.Title = ElteVan.Mobile.Localization.AppResources.EventCalendar;

			// VIEWS
			this.Content = this.Container;

			// fonts and colors for headers
			GroupedHeaderCellView.HeaderFontSize = TemplateFeatureEventsStylesheet.HeaderFontSize;
			GroupedHeaderCellView.HeaderFontFamily = TemplateFeatureEventsStylesheet.HeaderFontFamily;
			GroupedHeaderCellView.HeaderFontColor = TemplateFeatureEventsStylesheet.HeaderFontColor;
			GroupedHeaderCellView.HeaderBackgroundColor = TemplateFeatureEventsStylesheet.HeaderBackgroundColor;
			GroupedHeaderCellView.HeaderTopColor = TemplateFeatureEventsStylesheet.HeaderTopColor;
		}

		#region Views

		protected AbsoluteLayout Container
		{
			get {
				if (_container == null) {
					_container = new AbsoluteLayout ();

					_container.BackgroundColor = TemplateFeatureEventsStylesheet.BackgroundColor;

					// Proportional bounds of 0,0,1,1 with AbsoluteLayoutFlags.All make the list
					// fill the whole layout.
					_container.Children.Add (this.GroupedListView, new Rectangle (0, 0, 1, 1), AbsoluteLayoutFlags.All);
				}
				return _container;
			}
		}

		public EventGroupList GroupedListView {
			get {
				if (_groupedListView == null) {
					_groupedListView = new EventGroupList ();

					_groupedListView.ItemTemplate = new DataTemplate (typeof (EventCell));

					_groupedListView.BackgroundColor = TemplateFeatureEventsStylesheet.BackgroundColor;


					// Nothing is presented when there is no NavigationManagerPage or when the
					// factory's view is not an IEventDetailPage; the detail page gets both the ID
					// and the full event object.
					_groupedListView.ItemSelected += (sender, e) => {
						var presenter = this.NavigationManagerPage;

						if (e.SelectedItem != null && presenter != null) {
							var eventItem = e.SelectedItem as ElteVan.Domain.DTO.Business.V2.Event;

							var eventDetailView = ViewFactory.GetViewWithType ("EventDetailPage") as ElteVan.GUI.Contracts.IPresentationStyle;

							var detailPresenter = eventDetailView as ElteVan.GUI.Contracts.IEventDetailPage;

							if (detailPresenter != null) {
								detailPresenter.EventID = eventItem.ID;
								detailPresenter.Event = eventItem;

								presenter.PresentPage (eventDetailView);
							}
						}
						// Clearing the selection lets the same row be tapped again; this raises
						// ItemSelected once more with null, which the null check above ignores.
						_groupedListView.SelectedItem = null;
					};
				}

				return _groupedListView;
			}
		}


		#endregion

		#region Events

		protected override void OnAppearing ()
		{

			base.OnAppearing ();

			// Runs on every appearance, including when the user returns from the detail page.
			this.GroupedListView.LoadFirstPage ();
			
		}


		#endregion

		#region IAuthPage
		/// <summary>
		/// The page can be viewed without signing in.
		/// </summary>
		public bool PageRequiresAuth {
			get {
				return false;
			}
		}
		#endregion

		#region IPushNavigationActionPage
		public void Navigate (ElteVan.Domain.DTO.Business.V2.PushNavigationAction navMessage)
		{

		}
		#endregion
	}
}
