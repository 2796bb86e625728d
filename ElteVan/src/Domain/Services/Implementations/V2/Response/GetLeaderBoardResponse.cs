/*
 * Leaderboard reply: one page of users, plus the current user's total points and member-since date
 * held outside that list.
 */
using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.Domain.Services.Implementations.V2.Response
{
    public class GetLeaderBoardResponse: AuthResponse
    {
        public GetLeaderBoardResponse()
        {
        }

        public long CurrentUserTotalPoints { get; set; }
        public DateTime CurrentUserMemberSince { get; set; }
        public List<LeaderBoardUser> LeaderBoardUsers { get; set; }
    }
}
