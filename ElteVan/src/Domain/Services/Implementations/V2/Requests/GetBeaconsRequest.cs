/*
 * Beacon listing request with a free-text search string and Skip and Take paging values.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class GetBeaconsRequest : BusinessRequestWithAuth
    {
        public GetBeaconsRequest()
        {
        }


        public string SearchString { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
