/*
 * Fields shared by catalogue items such as reward items, categories, types and purchased rewards,
 * plus helpers that build display text from Description and Terms.
 */
using System;
using System.Collections.Generic;

namespace ElteVan.Domain.DTO.Business.V2
{
    public abstract class BaseItem
    {
        protected BaseItem()
        {
        }

        public string ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Terms { get; set; }

        public string CategoryName { get; set; }

        public string CategoryID { get; set; }

        public string TypeId { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public DateTime? ExpireDate { get; set; }

        public DateTime? CriticalDate { get; set; }

        public string MoreInfoURL { get; set; }

        public int Quantity { get; set; }

        public int Price { get; set; }

		/// <summary>
		/// If true, the user can cash in towards this reward
		/// </summary>
		/// <value><c>true</c> if this instance is redeemable; otherwise, <c>false</c>.</value>
        public bool IsRedeemable { get; set; }

		public List<Media> Media { get; set; }

        /// <summary>
        /// Overload for callers that only need the text and not whether the terms were included.
        /// </summary>
        public string DescriptionWithTerms()
        {
			bool includesTerms;

			return DescriptionWithTerms (out includesTerms);
		}

        /// <summary>
        /// Description comes first when non-empty, and Terms are appended on a new line only when
        /// shorter than 150 characters. includesTerms is true when Terms were appended or are null,
        /// and false otherwise. For example, 200-character Terms give just the description and
        /// false. With both fields null the result is an empty string and true. An empty Terms
        /// still adds the newline after a description.
        /// </summary>
        public string DescriptionWithTerms(out bool includesTerms)
        {
            var details = string.Empty;

            if(Description != null && Description.Length > 0)
            {
                details = Description;
            }

			if (Terms != null && Terms.Length < 150)
            {
                if(details.Length > 0)
                {
                    details += "\n";
                }

                details += Terms;

				includesTerms = true;
            }
			else if (Terms == null)
			{
				includesTerms = true;
			}
			else
			{
				includesTerms = false;
			}

            return details;
        }
    }
}
