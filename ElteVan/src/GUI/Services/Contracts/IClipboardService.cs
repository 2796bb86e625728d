namespace ElteVan.GUI.Services.Contracts
{
	/// <summary>
	/// Copies text to the device clipboard.
	/// </summary>
	public interface IClipboardService
	{
		void CopyString(string key, string stringToCopy);
	}
}
