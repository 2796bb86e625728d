/*
 * One reward history entry: deal name, quantity and raffle flag. It also records whether it was
 * redeemed, with the redeem or expiration date.
 */
using System;
using Newtonsoft.Json;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardHistory
    {
        public RewardHistory()
        {
        }

        public string DealName { get; set; }
        public bool WasRedeemed { get; set; }
        public DateTime RedeemOrExpirationDate { get; set; }
        public bool IsRaffle { get; set; }
        public int Quantity { get; set; }
    }
}
