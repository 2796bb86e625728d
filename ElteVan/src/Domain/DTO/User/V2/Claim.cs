/*
 * Plain claim record holding display text, claim ID, token, claim type and user email.
 */
using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.User.V2
{
    public class Claim
    {
        public Claim()
        {

        }

        public string AccountDisplay { get; set; }
        public string ClaimID { get; set; }
        public string Token { get; set; }
        public ClaimType Type { get; set; }
        public string UserEmail { get; set; }
    }
}
