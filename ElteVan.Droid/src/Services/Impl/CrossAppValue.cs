using System;

namespace ElteVan.Droid.Services.Impl
{
	/// <summary>
	/// One business's value in the cross-app storage file: the value as JSON and when it was written.
	/// </summary>
	public class CrossAppValue
	{
		public string Value { get; set; }

		public DateTime Time { get; set; } = DateTime.UtcNow;
	}
}
