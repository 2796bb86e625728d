using System;

namespace ElteVan.GUI.Contracts
{
	/// <summary>
	/// Adds passes to the device's wallet where it has one.
	/// </summary>
	public interface IPassService
	{
		bool DeviceSupportsPasses { get; }

		void AddPass(string passPath, Action<bool, string> result);
	}
}
