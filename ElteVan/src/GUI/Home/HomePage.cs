/*
 * Base home screen that loads its feature cells from HomePageContent.json and keeps them in step
 * with the signed-in user through MessagingCenter broadcasts. Login, logout, push-action,
 * push-token and modal-page messages each drive a step: registering the device, fetching the
 * member overview, resetting to defaults, or showing or queueing a modal page. OnAppearing sets a
 * short one-shot timer. Once the page is visible, the timer either fetches the user account or,
 * when no one is signed in, shows the defaults. The _visible, _hasLoaded and _isUpdating flags
 * guard the async callbacks so stale results are dropped and overview requests don't overlap.
 * Subclasses supply the container, indicator and content-visibility steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net.Http;
using Autofac;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Home
{
	[SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
  public abstract class HomePage : ContentPage, IPagePresenterConsumer, INavigationPage, IPageAppearing
  {
    /// <summary>
    /// Modal pages that arrived while another modal was showing. Each OnAppearing presents only the
    /// first one and removes it.
    /// </summary>
    private List<IModalPage> _actionPageQueue;
    /// <summary>
    /// Set by PageWasShown and cleared by PageWillBeHidden. Async callbacks check it and drop their
    /// results once the page has left the screen.
    /// </summary>
    private bool _visible;
    /// <summary>
    /// False until the first successful account fetch, which goes through the full LoginMessage
    /// path. Later fetches only refresh. Logout resets it so the next sign-in takes the full path
    /// again.
    /// </summary>
    private bool _hasLoaded;
    /// <summary>
    /// True while an overview request is in flight. Every response path and logout clear it, so
    /// UpdateHomeFeatures can't run two requests at once.
    /// </summary>
    private bool _isUpdating;

    /// <summary>
    /// Reset on each OnAppearing so the account is fetched once per appearance, even if the timer
    /// body runs again.
    /// </summary>
    private static bool _hasGetUserAccountBeenCalled;

    protected IPagePresenter _pagePresenter;
    protected List<HomeCellModel> _homeFeatures;
    private NavigationManagerPage _navigationManagerPage;
  
    public HomePage()
    {
      _actionPageQueue = new List<IModalPage>();

      MessagingCenter.Subscribe<object, PushAction>(this, Constants.ProcessedPushAction,
        (sender, pushAction) =>
        {
					// A push action may change points or messages, so the features are refreshed
					// on the main thread.
					Device.BeginInvokeOnMainThread(() => UpdateHomeFeatures());
        });
			MessagingCenter.Subscribe<object, UserAccount>(this, Constants.LoginMessage,
				(sender, userAccount) =>
				{
		      var pushRegistration = App.Container.Resolve<IPushRegistration>();
					try
					{
						pushRegistration.RegisterDevice();
					}
					catch(Exception e)
					{
						// A registration failure is broadcast and does not stop the rest of the
						// login setup.
						MessagingCenter.Send<object, Exception>(this, "An unexpected error occured during push registration: ", e);
					}

					Device.BeginInvokeOnMainThread(() =>
	       {
		       PrepareContentToBeShown();
		       HandleUserAccount(userAccount);
		       // Both callbacks end the same way, so the content is shown even when the overview
		       // fails.
		       UpdateHomeFeatures(() =>
		       {
			       HideActivityIndicator();
			       MakeContentVisible();
		       }, (error) =>
		       {
			       HideActivityIndicator();
			       MakeContentVisible();
		       });
	       });
				});
				MessagingCenter.Subscribe<object>(this, Constants.LogoutMessage,
					(sender) =>
					{
						App.LoggerService.WriteMessage("LOGOUT RECEIVED");

						Device.BeginInvokeOnMainThread(() =>
	       {
		       // The content is cleared and reset to defaults inside the indicator's completion
		       // callback, behind the indicator.
		       ShowActivityIndicator(() =>
	        {
		        HideAllContent();
		        HandleUserLogout();
		        SetHomeFeaturesToDefault();
	        });
		       // Clearing these flags makes the next appearance start from the signed-out path and
		       // allows a fresh overview request.
		       _hasLoaded = false;
		       _isUpdating = false;
		       var pushRegistration = App.Container.Resolve<IPushRegistration>();
		       pushRegistration.UnregisterDevice();
	       });
	    

					});
      MessagingCenter.Subscribe<object, IModalPage>(this, Constants.ShowModalPage,
        (sender, modalPage) =>
        {
	        Device.BeginInvokeOnMainThread(() =>
	        {
		        // Only one modal is shown at a time. Later ones wait in the queue until
		        // OnAppearing runs again.
		        if (!PagePresenter.ModalPresenter.IsPresentingModalPage())
		        {
			        PagePresenter.ModalPresenter.PresentModalPage(modalPage);
		        }
		        else
		        {
			        App.LoggerService.WriteMessage("*** QUEUING MODAL PAGE ***");
			        _actionPageQueue.Add(modalPage);
		        }
	        }); 
        });

      MessagingCenter.Subscribe<object, string>(this, Constants.PushTokenReceived, (sender, token) =>
      {
        App.LoggerService.WriteMessage("Registration ID received!");
        var userService = App.Container.Resolve<IUserAccountServiceV2>();
        // Without credentials the token is not sent here. The LoginMessage handler registers the
        // device after sign-in.
        if (userService.UserHasCredentials())
          App.Container.Resolve<IPushRegistration>().RegisterDevice();
      });
    }
    
    #region Events

		protected override async void OnAppearing()
    {
      App.LoggerService.WriteMessage("HomePage: OnAppearing");

      _hasGetUserAccountBeenCalled = false;

      base.OnAppearing();
      foreach (var feature in HomeFeatures)
      {
        feature.Update();
      }
      var userService = App.Container.Resolve<IUserAccountServiceV2>();


      // The timer returns false, so it runs once, 200 ms later. PageWasShown calls OnAppearing
      // before it sets _visible, so the delay lets the check below see the page as visible.
      Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
      {
        if (_visible)
        {
					if (userService.UserHasCredentials())
	        {
		        if (!_hasGetUserAccountBeenCalled)
		        {
			        _hasGetUserAccountBeenCalled = true;
 
							// The account is fetched only when the user has credentials. The
							// result is handled on the main thread, and only if the page is still
							// visible.
							userService.GetUserAccount(AppStrings.GetString(Constants.BusinessID), userAccountResponse => 
							{
								Device.BeginInvokeOnMainThread(() =>
								{
									if (!_visible)
										return;
                  

									if (userAccountResponse.Code == DomainResponseCode.Success)
									{
										// The first success rebroadcasts as a login, which runs
										// push registration and full content setup in the
										// constructor handler. Later successes just store the user
										// and refresh the features.
										if (!_hasLoaded)
										{
											_hasLoaded = true;
											MessagingCenter.Send<object, UserAccount>(this, Constants.LoginMessage, userAccountResponse.Payload);
										}
										else
										{
											App.CurrentUser = userAccountResponse.Payload;
											HandleUserAccount(userAccountResponse.Payload);
											UpdateHomeFeatures();
										}
                    
									}
									else
									{
										MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, userAccountResponse);
									}
								});
							}, userAccountException =>
							{
									if (_visible)
										MessagingCenter.Send<object, Exception>(this, Constants.APIException, userAccountException);
							});
		        }
	        }
	        else
	        {
		        // With no credentials, the defaults are shown once per load cycle. _hasLoaded
		        // blocks repeats until a logout resets it.
		        if (!_hasLoaded)
		        {
			        _hasLoaded = true;
							SetHomeFeaturesToDefault();
							PrepareContentToBeShown();
							MakeContentVisible();
							HideActivityIndicator();
		        }
	        }
        }

        return false;
      });

      // Only one queued modal is presented per appearance, the oldest first.
      if (_actionPageQueue.Count > 0) // present the first modal page that was queued.
      {
        var p = _actionPageQueue[0];
        PagePresenter.ModalPresenter.PresentModalPage(p);
        _actionPageQueue.RemoveAt(0);
      }

      MessagingCenter.Send<object>(this, Constants.HomepageWasShown);
    }

    /// <summary>
    /// Fetches the program overview for the current business and its first program, passing the
    /// location when that service is enabled and otherwise null. The distance units come from the
    /// current region. On success it broadcasts the reward member, calls onFinish, and posts a
    /// confirmation modal for any action rewards and then the tutorial if one is due. API errors
    /// call onFinish, and exceptions call onError.
    /// </summary>
    protected virtual void UpdateHomeFeatures(Action onFinish = null, Action<Exception> onError = null)
    {
      App.GetCurrentBusiness(business =>
      {
        var userService = App.Container.Resolve<IUserAccountServiceV2>();
        if (!userService.UserHasCredentials() || _isUpdating)
        {
          // Skipped runs still call onFinish, so the login handler's content-showing step always
          // happens.
          if (onFinish != null)
            Device.BeginInvokeOnMainThread(() => onFinish());
          return;
        }

        _isUpdating = true;

        var geolocationService = App.Container.Resolve<ILocationService>();
        var programMemberService = App.Container.Resolve<IProgramMemberActivityService>();
        var program = business.Programs[0];
        double? lat = null;
        double? lon = null;
        if (geolocationService.IsEnabled())
        {
          lat = geolocationService.GetLat();
          lon = geolocationService.GetLon();
        }

        // For example, a region where IsMetric is false requests imperial distances.
        var measurementSystem = RegionInfo.CurrentRegion.IsMetric ? DistanceUOMSystem.Metric : DistanceUOMSystem.Imperial;
        programMemberService.GetOverview(business.ID, program.ID, lat, lon, measurementSystem, overviewResponse =>
        {
          Device.BeginInvokeOnMainThread(() =>
          {
            if (overviewResponse.Code == DomainResponseCode.Success)
            {
              MessagingCenter.Send<object, RewardMember>(this, Constants.ReceivedRewardMember, overviewResponse.Payload.Item1);

              if (onFinish != null)
                onFinish();

              // Both modals go through ShowModalPage. If the presenter reports the confirmation
              // page as showing, the tutorial is queued and appears on a later OnAppearing.
              if (overviewResponse.Payload.Item2 != null && overviewResponse.Payload.Item2.Length > 0)
              {
                var confirmationPage = ViewFactory.GetViewWithType("PointConfirmationPage") as IConfirmationScreen;
                if (confirmationPage != null)
                {
                  var modal = confirmationPage as IModalPage;
                  if (modal != null)
                  {
                    var actionsList = new List<ActionReward>();
                    actionsList.AddRange(overviewResponse.Payload.Item2);
                    confirmationPage.ActionRewards = actionsList;
                    MessagingCenter.Send<object, IModalPage>(this, Constants.ShowModalPage, modal);
                  }
                }
              }

              var persistService = App.Container.Resolve<IPersistService>();
              bool forBusiness;
              var hasShownTutorial = persistService.GetValue<bool>(Constants.HasShownTutorial, out forBusiness);
              bool enableTutorial;

              // The tutorial is shown only when the configured string parses as true and the
              // persisted flag is not yet set. A string that fails to parse disables it.
              if (bool.TryParse(AppStrings.GetString(Constants.EnableTutorial), out enableTutorial) && enableTutorial && !hasShownTutorial)
              {
                var tutorial = ViewFactory.GetViewWithType("TutorialPage") as IModalPage;
                if (tutorial != null)
                  MessagingCenter.Send<object, IModalPage>(this, Constants.ShowModalPage, tutorial);
              }
            }
            else
            {
              MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, overviewResponse);
              if (onFinish != null)
                onFinish();
            }
            _isUpdating = false;
          });
        }, overviewException =>
        {
            // The exception path also clears _isUpdating on the main thread, so a failure doesn't
            // block later updates.
            Device.BeginInvokeOnMainThread(() =>
            {
                _isUpdating = false;
                if (_visible)
                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, overviewException);
                if (onError != null)
                    onError(overviewException);
            });
		      
        });
      });
    }

    protected abstract void HideAllContent();

    protected abstract void MakeContentVisible();

    protected abstract void PrepareContentToBeShown();

    protected abstract void HandleUserAccount(UserAccount userAccount);

    protected abstract void HandleUserLogout();

    protected abstract void ShowActivityIndicator(Action onFinish = null);
		protected abstract void HideActivityIndicator(Action onFinish = null);

    #endregion

    #region IPagePresenterConsumer

    public virtual IPagePresenter PagePresenter
    {
      get { return _pagePresenter; }
      set
      {
        _pagePresenter = value;

        // Assigning a presenter rebuilds the cells from scratch, and a null presenter leaves the
        // container empty.
        ModuleContainer.Children.Clear();

        if (_pagePresenter == null)
          return;

        MessagingCenter.Send<object, IPagePresenter>(this, Constants.PagePresenterSet, _pagePresenter);

        foreach (var featureModel in HomeFeatures)
        {
          // Each model's Layout names the view type to create. An instance that is not a View is
          // skipped, and its model gets no cell.
          var element = Activator.CreateInstance(Type.GetType(featureModel.Layout)) as View;

          if (element == null)
            continue;

          element.BindingContext = featureModel;
          ModuleContainer.Children.Add(element);
        }
      }
    }

    #endregion // IPagePresenterConsumer

    public abstract StackLayout ModuleContainer { get; }

    /// <summary>
    /// Loaded from the JSON resource on first access and then cached. Each model gets the uppercase
    /// setting and the presenter as they are at that moment. Inside the PagePresenter setter,
    /// _pagePresenter is already assigned, so models loaded there get the new presenter.
    /// </summary>
    protected List<HomeCellModel> HomeFeatures
    {
      get
      {
        if (_homeFeatures == null)
        {
          var resourceReader = new ResourceReader("HomePageContent.json");
          _homeFeatures = resourceReader.ReadJsonAs<List<HomeCellModel>>();
          foreach (var feature in _homeFeatures)
          {
						feature.UpperCase = UseUpperCaseText();
						feature.PagePresenter = PagePresenter;
          }
        }
        return _homeFeatures;
      }
    }

    public virtual void PageWillBeShown()
    {
    }

    public virtual void PageWasShown()
    {
      // OnAppearing runs before _visible is set. Its timer callback runs later and sees the page
      // as visible.
      OnAppearing();
      _visible = true;
    }

    public virtual void PageWillBeHidden()
    {
      _visible = false;
    }

    public virtual void PageWasHidden()
    {
    }

    #region INavigationPage
    public virtual NavigationManagerPage NavigationManagerPage
    {
      get
      {
        return _navigationManagerPage;
      } 
      set
      {
        _navigationManagerPage = value;
        // The navigation manager becomes the presenter only if none was set before, which also
        // builds the feature cells.
        if (PagePresenter == null)
        {
          PagePresenter = _navigationManagerPage;
        }
      }
    }

    public virtual View NavPageContent => Content;

    public virtual View LeftItem => null;
    public virtual View CenterItem => null;
    public virtual View RightItem => null;

    public virtual Color? NavigationBarColor => null;

    public abstract void LayoutForNavigationBar(double barHeight, bool animate, double msecs);

    public abstract bool ShowsNavigationBar { get; }
    #endregion

    /// <summary>
    /// Resets each cell whose binding context is a HomeCellModel to its default label. Views bound
    /// to anything else are left as they are.
    /// </summary>
    protected virtual void SetHomeFeaturesToDefault()
    {
      foreach (View view in ModuleContainer.Children)
      {
        var model = view.BindingContext as HomeCellModel;

        if (model == null)
          continue;

        model.RestoreDefaultLabel();
      }
    }

    /// <summary>
    /// Subclasses override this to get upper-case cell text. It is read only once, when
    /// HomeFeatures first loads.
    /// </summary>
    protected virtual bool UseUpperCaseText()
    {
      return false;
    }
  }
}
