/*
 * One leaderboard row: user name, member-since date, total points and whether the row is the
 * current user.
 */
using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class LeaderBoardUser
    {
        public LeaderBoardUser()
        {
        }

        public string UserName { get; set; }
        public DateTime MemberSince { get; set; }
        public long TotalPoints { get; set; }
        public bool IsCurrentUser { get; set; }
    }
}
