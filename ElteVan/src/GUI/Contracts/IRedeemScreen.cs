/*
 * Contract for a redeem screen that gets and sets a reward ID string.
 */
namespace ElteVan.GUI.Contracts {
    
	public interface IRedeemScreen {

        string RewardID { get; set; }
    }


}
