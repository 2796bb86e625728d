/*
 * Kinds of code a user submits: keyword, scan, or beacon.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
	public enum CodeType
	{
		Keyword,
		Scan,
		Beacon
	}
}
