/*
 * Outcome of a domain call; Success is 0, so a default value means success.
 */
namespace ElteVan.Domain.DTO.Core
{
	public enum DomainResponseCode
	{
		Success = 0,
		Error = 1
	}
}
