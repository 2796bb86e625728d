namespace ElteVan.GUI.Services.Contracts
{
	/// <summary>
	/// Shares a text and a link through the device's share sheet.
	/// </summary>
	public interface ISharingService
	{
		void Share(string text, string urlString);
	}
}
