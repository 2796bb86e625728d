/*
 * An auth response with member activities as an array and a separate TotalRecords count.
 */
using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
	public class MemberActivityResponse : AuthResponse
	{
		public MemberActivityResponse() { }

		public MemberActivity[] Activities { get; set; }

		public int TotalRecords { get; set; }
	}
}
