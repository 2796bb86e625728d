/*
 * Leaderboard request with Skip and Take paging and a nullable StartDate that may be left unset.
 */
using System;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Requests
{
    public class GetLeaderBoardRequest: RequestWithAuth
    {
        public GetLeaderBoardRequest()
        {
        }

        public DateTime? StartDate { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
