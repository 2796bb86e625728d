namespace ElteVan.Domain.DTO.Core.Response.V2
{
	/// <summary>
	/// The errors a third-party API reply carries.
	/// </summary>
	public interface IError
	{
	}
}
