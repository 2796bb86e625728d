/*
 * Reward history reply: one page of entries plus TotalRows held as a separate count.
 */
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
    public class GetRewardHistoryResponse: AuthResponse
    {
        public GetRewardHistoryResponse()
        {
        }

        public List<RewardHistory> RewardHistory { get; set; }
        public int TotalRows { get; set; }
    }
}
