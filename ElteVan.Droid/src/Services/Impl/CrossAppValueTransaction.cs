using System;

namespace ElteVan.Droid.Services.Impl
{
	/// <summary>
	/// A write made while the storage permission is still unanswered, replayed once it is.
	/// </summary>
	public class CrossAppValueTransaction
	{
		public string Key { get; set; }

		public object Value { get; set; }

		public Type ValueType { get; set; }

		public bool AllBusinesses { get; set; }
	}
}
