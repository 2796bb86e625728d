/*
 * Picks the page to open for a push navigation action. For messages, rewards and locations, an
 * empty Identifier selects the list page and a set one selects the detail page. Events always map
 * to the events page, and web pages need an identifier. The identifier only selects the page here
 * and is not passed to it. Anything unmatched, or any exception, is logged and returns null.
 */
using System;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Push;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Push
{
  public class PushPageMapper: IPushPageMapper
  {
    public PushPageMapper()
    {

    }

    public IPushNavigationActionPage MapPageFromPushAction(PushNavigationAction navAction)
    {
      // An exception from view creation is logged and then handled like an unmatched category, so
      // the caller gets null.
      try
      {
        if (navAction.Navigation == PageCategory.Message)
        {
          if (string.IsNullOrEmpty(navAction.Identifier))
          {
            // The as cast gives null without logging if the view doesn't implement
            // IPushNavigationActionPage.
            return ViewFactory.GetViewWithType("MessagesPage") as IPushNavigationActionPage;
          }
          else
          {
            return ViewFactory.GetViewWithType("MessageDetailPage") as IPushNavigationActionPage;
          }
        }

        if (navAction.Navigation == PageCategory.Reward)
        {
          if (string.IsNullOrEmpty(navAction.Identifier))
          {
            return ViewFactory.GetViewWithType("StorePage") as IPushNavigationActionPage;
          }
          else
          {
            return ViewFactory.GetViewWithType("RedeemPage") as IPushNavigationActionPage;
          }
        }

        if (navAction.Navigation == PageCategory.Event)
        {
          return ViewFactory.GetViewWithType("EventsPage") as IPushNavigationActionPage;
        }

        if (navAction.Navigation == PageCategory.Location)
        {
          if (string.IsNullOrEmpty(navAction.Identifier))
          {
            return ViewFactory.GetViewWithType("LocationPage") as IPushNavigationActionPage;
          }
          else
          {
            return ViewFactory.GetViewWithType("LocationDetailPage") as IPushNavigationActionPage;
          }
        }

        // A web page action without an identifier is not mapped and ends in null.
        if(navAction.Navigation == PageCategory.WebPage && !String.IsNullOrEmpty(navAction.Identifier))
        {
          return ViewFactory.GetViewWithType("WebPage") as IPushNavigationActionPage;
        }
      }
      catch (Exception e)
      {
        App.LoggerService.WriteMessage("PUSH EXCEPTION -- " + e.Message);
      }

      // Reached both when nothing matched and after a caught exception, so both cases write this
      // line.
      App.LoggerService.WriteMessage("PUSH -- Page could not be mapped for category: " + navAction.Navigation + ":" + navAction.Identifier);

      return null;
    }
  }
}
