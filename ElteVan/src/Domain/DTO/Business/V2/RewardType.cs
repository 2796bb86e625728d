/*
 * Reward type entry that adds a sort order to BaseItem.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardType : BaseItem
    {
		public RewardType ()
		{
		}

        public int SortOrder { get; set; }
    }
}
