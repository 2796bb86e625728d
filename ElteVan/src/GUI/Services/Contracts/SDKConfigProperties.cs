namespace ElteVan.GUI.Services.Contracts
{
	/// <summary>
	/// Keys of the SDK's configuration file.
	/// </summary>
	public static class SDKConfigProperties
	{
		public const string OAuthHostURL = "OAuthHostURL";

		public const string AppKey = "AppKey";
	}
}
