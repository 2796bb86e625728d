namespace ElteVan.GUI.Contracts
{
	/// <summary>
	/// Screen brightness (-1 is the window default, else 0 to 1) and a short vibration.
	/// </summary>
	public interface IDeviceControl
	{
		double ScreenBrightness { get; set; }

		void ShortVibrate();
	}
}
