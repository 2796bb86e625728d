// Stand-in for the Forms side of the SessionM SDK (not served here): the feed message the activity feed
// shows. The SDK's reporting calls do nothing, as there is no SessionM service to tell.
namespace SessionM.SDK.Campaigns
{
	public enum MessageActionType
	{
		None,
		DeepLink,
		OpenExternalURL
	}

	public class FeedMessage
	{
		public MessageActionType ActionType { get; set; }
		public string ActionURL { get; set; }
		public string IconURL { get; set; }
		public string ImageURL { get; set; }
		public string Header { get; set; }
		public string SubHeader { get; set; }
		public string Description { get; set; }
		public int Points { get; set; }

		public void NotifySeen()
		{
		}

		public void NotifyTapped()
		{
		}

		public void ShowAd()
		{
		}
	}
}
