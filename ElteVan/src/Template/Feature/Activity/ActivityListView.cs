/*
 * Loads member activity for the current business one page at a time, by overriding the
 * page-loading hook of InfiniteListView. For each requested page it fetches the current business,
 * resolves the activity service from the Autofac container and asks for that page for the
 * business's first program. The service reply is handed to the main thread and passed back through
 * onFinish. Failures are broadcast on MessagingCenter instead, and onFinish is not called for
 * them.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.DTO.Business.V2;
using Autofac;
using ElteVan.Domain.Services.Contracts.V2;
using System.Diagnostics;
using ElteVan.GUI.Contracts;

namespace ElteVan.Template.Feature.Activity
{
    public class ActivityListView : InfiniteListView<MemberActivity>
    {
        public ActivityListView() : base()
        {
            ItemsPerPage = Constants.RecentActivityItemsPerPage;
            HasUnevenRows = true;
            ItemTemplate = new DataTemplate(typeof(ActivityViewCell));
            ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                // Clearing the selection right after it is made keeps rows from staying
                // highlighted; the null assignment raises ItemSelected again, and this handler
                // just sets null once more.
                this.SelectedItem = null;
            };
        }

        protected override void PageLoadHandler(int pageNum, Action<List<MemberActivity>, bool> onFinish)
        {
            App.GetCurrentBusiness((businessDetail) =>
            {
                var programActivityService = App.Container.Resolve<IProgramMemberActivityService>();
                // Assumes the business has at least one program, since only Programs[0] is
                // queried.
                programActivityService.GetMemberActivity(businessDetail.ID, businessDetail.Programs[0].ID, pageNum, ItemsPerPage, (activityResponse) =>
                {
                    // Running on the main thread means onFinish and the error message are handled
                    // on the UI thread, whatever thread the service replies on.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (activityResponse.Code == DomainResponseCode.Success)
                        {
                            var activity = new List<MemberActivity>();
                            activity.AddRange(activityResponse.Payload);

                            onFinish(activity, true);
                        }
                        else
                        {
                            // A non-success code never reaches onFinish, so this page gets no
                            // items and the error goes out as a message instead.
                            MessagingCenter.Send<object, DomainResponse>(this, Domain.Constants.APIError, activityResponse);
                        }
                    });
                }, (activityException) =>
                {
                    // Unlike the response path, the exception is sent without switching to the
                    // main thread.
                    MessagingCenter.Send<object, Exception>(this, Domain.Constants.APIException, activityException);
                });
            });
        }
    }
}
