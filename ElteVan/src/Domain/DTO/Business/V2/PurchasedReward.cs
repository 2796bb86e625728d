/*
 * Reward the user has acquired, adding redemption code details, share code, status and timing
 * fields to BaseItem.
 */
using System;

namespace ElteVan.Domain.DTO.Business.V2
{
	public class PurchasedReward : BaseItem
	{
		public PurchasedReward ()
		{
		}

		public string StoreItemID { get; set; }

		public string Code { get; set; }

		public string CodeImageUri { get; set; }

		public string ShareCode { get; set; }

		public DateTime? ServerDateTime { get; set; }

		public DateTime? CodeExpirationDate { get; set; }

		public DateTime? AcquireDate { get; set; }

		/// <summary>
		/// Alias for BaseItem.CategoryID, so both names read and write the same stored value.
		/// </summary>
		public string CategoryId
		{
			get { return CategoryID; }
			set { CategoryID = value; }
		}

		public string Status { get; set; }
	}
}
