/*
 * Routes a feed message by its action type: deep links are logged and handled in-app, and external
 * URLs are launched. The result tells whether either case applied.
 */
using SessionM.SDK.Campaigns;
using ElteVan.Domain;

namespace ElteVan.GUI.Helpers
{
	public static class SessionMHelper
	{
		public static bool HandleFeedMessage(SessionM.SDK.Campaigns.FeedMessage message)
		{
			if (message.ActionType == MessageActionType.DeepLink){
				App.LoggerService.WriteMessage("Handle DeepLink: " + message.ActionURL);
				UrlHelper.HandleDeepLink(message.ActionURL);
				return true;
			}

			if (message.ActionType == MessageActionType.OpenExternalURL){
				UrlHelper.LaunchExternalUrl(message.ActionURL);
				return true;
			}
			return false;
		}

	}
}
