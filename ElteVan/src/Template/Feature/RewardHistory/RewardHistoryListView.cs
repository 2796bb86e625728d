/*
 * Feeds an infinite list with the user's reward history one page at a time. Each page request gets
 * the current business, checks that the user has credentials, then asks the activity service for
 * one page of the first program's history. The service answers through callbacks, and onFinish
 * runs on the main thread. A failed response or an exception ends the load with null items and is
 * also broadcast through MessagingCenter so that subscribers can react.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ElteVan.Domain.DTO.Business.V2;
using Autofac;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.GUI.Views;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Core;

namespace ElteVan.Template.Feature.RewardHistory
{
	public class RewardHistoryListView : InfiniteListView<global::ElteVan.Domain.DTO.Business.V2.RewardHistory>
	{
		UserAccount _userAccount;

		public RewardHistoryListView () : base(ListViewCachingStrategy.RecycleElement)
		{
			ItemsPerPage = Constants.RewardHistoryItemsPerPage;

			HasUnevenRows = true;
			// A selection is cleared as soon as it is made, so a tapped row does not stay
			// selected.
			ItemSelected += (object sender, SelectedItemChangedEventArgs e) => {
				SelectedItem = null;
			};
		}

		protected override void PageLoadHandler (int pageNum, Action<List<global::ElteVan.Domain.DTO.Business.V2.RewardHistory>, bool> onFinish)
		{
			App.GetCurrentBusiness ((business) => {
				var userService = App.Container.Resolve<IUserAccountServiceV2> ();
				var pmaService = App.Container.Resolve<IProgramMemberActivityService> ();

				// A user without credentials gets an empty finish, and no request is sent.
				if (!userService.UserHasCredentials ()) {
					onFinish (null, true);
					return;
				}

				// Only the first program of the business is queried, and the page size is the same
				// constant assigned to ItemsPerPage in the constructor.
				pmaService.GetRewardHistory (business.ID, business.Programs [0].ID, pageNum, Constants.RewardHistoryItemsPerPage, (historyResponse) => {
					Device.BeginInvokeOnMainThread (() => {
						if (historyResponse.Code == ElteVan.Domain.DTO.Core.DomainResponseCode.Success) {
							onFinish (historyResponse.Payload, true);

							// An empty page still finishes normally, and the NoRewardHistory
							// message is then broadcast to any subscribers.
							if (historyResponse.Payload.Count == 0) {
								MessagingCenter.Send<object> (this, Constants.NoRewardHistory);
							}
						} else {
							onFinish (null, true);

							MessagingCenter.Send<object, DomainResponse> (this, Constants.APIError, historyResponse);
						}
					});
				}, (exception) => {
					// Like the success path, exceptions finish the load on the main thread.
					Device.BeginInvokeOnMainThread (() => {
						onFinish (null, true);

						MessagingCenter.Send<object, Exception> (this, Constants.APIException, exception);
					});
				});
			});
		}
	}
}
