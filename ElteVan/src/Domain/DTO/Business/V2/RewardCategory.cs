/*
 * Reward category with a hex display color and a visibility flag.
 */
namespace ElteVan.Domain.DTO.Business.V2
{
    public class RewardCategory : BaseItem
    {
		public RewardCategory ()
		{
		}

        public string HexColor { get; set; }

        public bool ShouldDisplay { get; set; }
    }
}
