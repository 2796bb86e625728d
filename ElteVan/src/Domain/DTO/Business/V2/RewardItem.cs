/*
 * Reward catalogue item that adds fulfilment, verification and terms requirements, weight, tier,
 * skill questions and external identifiers to BaseItem.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardItem : BaseItem
    {
        public RewardItem()
        {
        }

        [Obsolete("Use 'Options' instead")]
        public Dictionary<string, List<string>> Variants { get; set; }

        /// <summary>
        /// Options nests further RewardItem entries, so an item's variants are full items of the
        /// same type.
        /// </summary>
        public List<RewardItem> Options { get; set; }

        public FulfillmentRequirements Fulfillment { get; set; }

        public bool VerificationRequired { get; set; }

        public bool TermsRequired { get; set; }

        public int Weight { get; set; }

        public bool Featured { get; set; }

        public string Tier { get; set; }

        public bool QuantityAdjustable { get; set; }

        public string XID { get; set; }

        public string XType { get; set; }

        public string XStatus { get; set; }

        public Dictionary<string, string> SkillQuestions { get; set; }
    }
}
