/*
 * Contract for a profile page that gets and sets its UserAccount.
 */
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.GUI.Contracts {

	public interface IProfilePage {
    
    UserAccount UserAccount { get; set; }
  }

}
