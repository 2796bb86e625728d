/*
 * Subscribes at construction to messaging-center notifications for API errors, API exceptions,
 * invalid profile fields and application exceptions. Each one is logged, and the API and
 * application cases are also tracked; depending on the case it may show an alert, log the user
 * out, or end the process. LogoutUser is throttled through _lastLogout, so a burst of triggers
 * leads to one logout. A logout clears credentials, pops to the root page, broadcasts the logout
 * message and presents the login page, with the UI work posted to the main thread.
 */
using System;
using System.Net;

using NodaTime;

using Xamarin.Forms;

using Domain = ElteVan.Domain;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Models;
using DTO = ElteVan.Domain.DTO.Business.V2;
using Localizations = ElteVan.Mobile.Localization;

namespace ElteVan.GUI.ErrorHandling
{
  public class ErrorHandler
  {
    #region Variables

    /// <summary>
    /// Starts at the DateTime default, so the first LogoutUser call always passes the throttle.
    /// </summary>
    private DateTime _lastLogout;

    /// <summary>
    /// Window in seconds during which further logout requests are ignored.
    /// </summary>
    private int _maxSecondsBetweenLogouts = 5;

    #endregion

    #region Constructors

    public ErrorHandler()
    {
      // Every error code is logged and tracked, but only the four codes below show an alert; any
      // other code produces no UI.
      MessagingCenter.Subscribe<object, ElteVan.Domain.DTO.Core.DomainResponse>(this, Domain.Constants.APIError, (sender, response) =>
      {
        App.LoggerService.WriteMessage("**** RECEIVED API ERRORCODE: " + response.ErrorCode + " **** " + response.Message);
        App.Tracker.RecordEvent(AnalyticsCategories.Api, AnalyticsActions.Error, response.Message, response.ErrorCode);

        Device.BeginInvokeOnMainThread(async () =>
        {
          // Only this branch awaits its alert, so the user dismisses it before logout starts; the
          // other alerts are not awaited.
          if(response.ErrorCode == Domain.ErrorCodes.UnauthorizedUser)
          {
            await App.AlertPresenter.DisplayAlert(Localizations.AppResources.UnauthorizedUserTitle, Localizations.AppResources.UnauthorizedUserBody, Localizations.AppResources.Ok);
            LogoutUser();
          }

          else if(response.ErrorCode == Domain.ErrorCodes.Forbidden)
          {
            App.AlertPresenter.DisplayAlert(Localizations.AppResources.UnexpectedError, Localizations.AppResources.PleaseTryAgain, Localizations.AppResources.Ok);
          }

          else if(response.ErrorCode == Domain.ErrorCodes.InternalServerError)
          {
            App.AlertPresenter.DisplayAlert(Localizations.AppResources.ServerErrorTitle, response.Message, Localizations.AppResources.Ok);
          }

          else if(response.ErrorCode == Domain.ErrorCodes.NetworkConnectionUnavailable)
          {
            App.AlertPresenter.DisplayAlert(Localizations.AppResources.ErrorTitle, Localizations.AppResources.ConnectionUnavailable, Localizations.AppResources.Ok);
          }
        });
      });

      MessagingCenter.Subscribe<object, Exception>(this, Domain.Constants.APIException, (sender, exception) =>
      {
        App.LoggerService.WriteMessage("**** RECEIVED API EXCEPTION: " + exception.Message + " **** " + exception.StackTrace);

        string alertText = exception.Message;

        var aggregateException = exception as AggregateException;
        // Logout is the default outcome. Only an aggregate exception containing a timeout or web
        // exception suppresses it.
        var logoutUserOnException = true;

        if (aggregateException != null)
        {
          alertText = string.Empty;

          // Inner exceptions are walked in order, and the types must match exactly, so subclasses
          // don't count. The first TimeoutException or WebException replaces any text built so far
          // and stops the loop; otherwise messages are joined with trailing spaces. Example:
          // [IOException "a", WebException] gives ConnectionUnavailable and no logout.
          foreach (var innerException in aggregateException.InnerExceptions)
          {
            if (innerException.GetType() == typeof(TimeoutException))
            {
              alertText = Localizations.AppResources.Timeout;
              logoutUserOnException = false;
              break;
            }

            if (innerException.GetType() == typeof(WebException))
            {
              alertText = Localizations.AppResources.ConnectionUnavailable;
              logoutUserOnException = false;
              break;
            }

            alertText += innerException.Message + " ";
          }
        }

        App.Tracker.RecordEvent(AnalyticsCategories.Api, AnalyticsActions.Exception, exception.Message, exception.HResult);

        Device.BeginInvokeOnMainThread(() =>
        {
          // Not awaited, so the logout below begins while the alert is still showing.
          App.AlertPresenter.DisplayAlert(Localizations.AppResources.ErrorTitle, alertText, Localizations.AppResources.Ok, null);

          if (logoutUserOnException)
          {
            LogoutUser();
          }
        });
      });

      // Logs the user out without showing any alert.
      MessagingCenter.Subscribe<object>(this, Domain.Constants.InvalidProfileFields, (sender) =>
      {
        App.LoggerService.WriteMessage("ERROR HANDLER: InvalidProfileFields, logging out user...");
        LogoutUser();
      });

      MessagingCenter.Subscribe<object, Exception>(this, Domain.Constants.ApplicationException, (sender, exception) =>
      {
        App.LoggerService.WriteMessage("*** RECEIVED APPLICATION EXCEPTION: " + exception.Message + " ****" + exception.StackTrace);
        // Logging and tracking must happen before FailFast, which ends the process at once without
        // running finally blocks.
        App.Tracker.RecordEvent(AnalyticsCategories.App, AnalyticsActions.Exception, exception.Message, exception.HResult);

        // Kill the application on a native-critical exception
        Environment.FailFast(exception.Message, exception);
      });
    }

    #endregion

    #region Public Methods

    public void LogoutUser()
    {
      // Uses local wall-clock time. With the 5-second window, a second call 3 seconds later is
      // ignored, while one 6 seconds later proceeds.
      var diff = DateTime.Now.Subtract(_lastLogout);

      if (diff.TotalSeconds < _maxSecondsBetweenLogouts)
      {
        return;
      }

      // Stamped before the main-thread work runs, so calls arriving while it is queued are already
      // throttled.
      _lastLogout = DateTime.Now;

      Device.BeginInvokeOnMainThread(() =>
      {
        Helpers.LoginHelper.DestroyUserCredentials();

        var pagePresenter = Application.Current.MainPage as IPagePresenter;
        // If the main page is not an IPagePresenter, credentials are cleared but no navigation or
        // logout message happens.
        if(pagePresenter != null)
        {
          // The logout message and the login page wait for the pop to finish, through this
          // callback.
          pagePresenter.PopToRoot(true, () =>
          {
            MessagingCenter.Send<object>(this, Domain.Constants.LogoutMessage);

            var loginPage = ViewFactory.GetViewWithType("LoginPage") as IPresentationStyle;
            if(loginPage != null)
            {
              pagePresenter.PresentPage(loginPage);
            }
          });
        }
      });
    }

    #endregion
  }
}
