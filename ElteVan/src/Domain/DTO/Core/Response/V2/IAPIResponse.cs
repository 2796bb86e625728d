using System.Net;

namespace ElteVan.Domain.DTO.Core.Response.V2
{
	/// <summary>
	/// A reply from a third-party API, as the app judges it.
	/// </summary>
	public interface IAPIResponse
	{
		bool IsSuccessful { get; }

		bool IsUnauthorized { get; }

		bool ResponseCompleted { get; }

		string Status { get; set; }

		IError Errors { get; set; }

		HttpStatusCode? HttpCode { get; set; }
	}
}
