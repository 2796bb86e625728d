/*
 * Plain data holder: a validity flag, a reissue flag and two reissued key strings, all settable.
 */
namespace ElteVan.Domain.DTO.User.V2
{
	/// <summary>
	/// Describes the result
	/// </summary>
	public class IsAuthValid
	{
		public IsAuthValid ()
		{
		}

		public bool IsValid { get; set; }

		public bool WasReissued { get; set; }

		public string ReissuedAccessKey { get; set; }

		public string ReissuedRefreshKey { get; set; }
	}
}
