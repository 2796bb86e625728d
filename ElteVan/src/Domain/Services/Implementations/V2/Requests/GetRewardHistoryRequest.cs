/*
 * Reward history request that adds only Skip and Take paging to the business auth request.
 */
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class GetRewardHistoryRequest: BusinessRequestWithAuth
    {
        public GetRewardHistoryRequest()
        {
        }

        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
