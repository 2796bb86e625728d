/*
 * A web modal page that handles a push navigation action by assigning the action's Identifier to
 * UrlString.
 */
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
    public class PushNotificationWebModalPage : WebModalPage, IPushNavigationActionPage, IDrilldown, IPresentationStyle
    {
        public void Navigate(Domain.DTO.Business.V2.PushNavigationAction navAction)
        {
            UrlString = navAction.Identifier;
        }
    }
}
