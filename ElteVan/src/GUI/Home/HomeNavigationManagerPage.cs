/*
 * Navigation host for the home flow that turns push actions into alerts and page navigation, and
 * routes the device back button to its own Back(). If a push action arrives before the user has
 * credentials, or before the alert presenter and push mapper exist, it is kept in
 * _savedPushAction. The LoginMessage handler then replays it. While credentials are present, every
 * processed action is first broadcast as ProcessedPushAction, which HomePage uses to refresh its
 * features.
 */
using System;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;

namespace ElteVan.GUI.Home
{
  public abstract class HomeNavigationManagerPage : NavigationManagerPage, IPushActionResponder
  {
    /// <summary>
    /// Holds at most one pending push action, which is replayed on login and cleared once it has
    /// been handled.
    /// </summary>
    private PushAction _savedPushAction;

    public HomeNavigationManagerPage(INavigationPage rootPage) : base(rootPage) 
    {
			MessagingCenter.Subscribe<object, DeviceBackButton>(this, Constants.DeviceBackButtonPressed,
				(obj, deviceButton) =>
				{
					// The result of Back() tells the platform whether the press was consumed here.
					var wasHandled = Back();
					deviceButton.BackButtonHandled = wasHandled;
				});

			MessagingCenter.Subscribe<object, UserAccount>(this, Constants.LoginMessage,
				(sender, userAccount) =>
				{
					// Replays the action saved while signed out or before the presenters existed.
					// A null saved value does nothing in ProcessPushAction.
					ProcessPushAction(_savedPushAction);
				});

			MessagingCenter.Subscribe<object>(this, Constants.AppResumed, (sender) => { });
			
		}

    public void ProcessPushAction(PushAction pushAction, bool confirmNavigation = true, bool popToRoot = true)
	  {
		  if (pushAction != null)
		  {
			  var userService = App.Container.Resolve<IUserAccountServiceV2>();
			  if (userService.UserHasCredentials())
			  {
				  Device.BeginInvokeOnMainThread(async () =>
				  {
					  // The broadcast goes out before the presenter check, so listeners see the
					  // action even when it is saved for later.
					  MessagingCenter.Send<object, PushAction>(this, Constants.ProcessedPushAction, pushAction);

					  if (App.AlertPresenter == null || App.PushMapper == null)
					  {
						  // Returning here skips the clearing at the end, so the action stays
						  // saved until a later login replays it.
						  _savedPushAction = pushAction;
						  return;
					  }

					  if (pushAction.Type == PushActionType.Message)
					  {
						  await App.AlertPresenter.DisplayAlert(AppResources.NewMessage, pushAction.Message, AppResources.Ok);
					  }
					  else
					  {
						  // When no confirmation is asked for, or the message is empty, the value
						  // stays None, which is not Cancel, so navigation goes ahead without an
						  // alert.
						  AlertResult? alertResult = AlertResult.None;
						  if (confirmNavigation && !string.IsNullOrEmpty(pushAction.Message))
						  {
							  alertResult = await App.AlertPresenter.DisplayAlert(AppResources.NewMessage, pushAction.Message, AppResources.NotNow, new[] { AppResources.View });
						  }
						  if (alertResult != AlertResult.Cancel)
						  {
							  var newPage =
								  App.PushMapper.MapPageFromPushAction((PushNavigationAction)pushAction);

							  var pageStack = AllPages;
							  var isPageInViewStack = false;

							  foreach (var page in pageStack)
							  {
								  // Pages are matched by full type name, ignoring case, so an
								  // existing page of the same type counts as already in the stack.
								  if (newPage != null && string.Equals(page.GetType().FullName, newPage.GetType().FullName, StringComparison.CurrentCultureIgnoreCase))
								  {
									  App.LoggerService.WriteMessage("### PAGE IS IN VIEW STACK: " + page.GetType().FullName);
									  isPageInViewStack = true;
									  break; // page exists in view hierarchy.
								  }
							  }

							  Action gotoPage = () =>
					          {
								  if (newPage != null)
								  {
									  newPage.Navigate((PushNavigationAction)pushAction);
									  PresentPage(newPage);
								  }
					          };

					          // Pops to root first when asked to, or when a page of the target
					          // type already exists, so navigating cannot stack a second copy of
					          // that page type.
					          if (popToRoot || isPageInViewStack)
								  PopToRoot(true, gotoPage);
					          else
								  gotoPage();
						  }
					  }
					  _savedPushAction = null;
				  });
			  }
			  else
			  {
				  // Without credentials the stack is reset to the login page. The action is kept
				  // so the login broadcast can replay it.
				  PopToRoot(true, () =>
				  {
					  var page = ViewFactory.GetViewWithType(PageBindingKeys.LoginPage) as IPresentationStyle;
					  if (page != null)
					  {
						  PresentPage(page);
					  }
				  });
				  _savedPushAction = pushAction;
			  }
		  }
	  }

  }
}
