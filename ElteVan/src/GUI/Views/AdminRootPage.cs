/*
 * Base page with a fixed 66-unit navigation bar and upper-cased modal titles, which answers push
 * actions by broadcasting them and showing an alert.
 */
using System;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;

using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public abstract class AdminRootPage: NavigationManagerPage, IPushActionResponder
	{
		public AdminRootPage (INavigationPage page) 
			: base(page)
		{
		}

		override public double NavigationBarHeight 
		{ 
			get { return 66d; }	
		}

		protected override string FormatModalTitle(string title)
		{
			// Null or empty titles return empty, so ToUpper never runs on null.
			if (string.IsNullOrEmpty(title)){
				return string.Empty;
			}
			return title.ToUpper();
		}

		public void ProcessPushAction(PushAction pushAction, bool confirmNavigation = true, bool popToRoot = true)
		{
			if (pushAction != null){
				Device.BeginInvokeOnMainThread(async()=>
					{
						// Sent before the null check, so the broadcast still happens when the
						// alert is skipped.
						MessagingCenter.Send<object,PushAction>(this, Constants.ProcessedPushAction, pushAction);
						if (App.AlertPresenter == null || App.PushMapper == null){
							return;
						}

						await App.AlertPresenter.DisplayAlert(Mobile.Localization.AppResources.NewMessage, pushAction.Message, Mobile.Localization.AppResources.Ok);

					});
			}
		}
	}
}
