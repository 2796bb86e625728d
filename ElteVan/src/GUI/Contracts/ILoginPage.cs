/*
 * Contract for a login page holding whether to show a sign-out prompt, the Claim attempted, and
 * string parameters passed in.
 */
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;

namespace ElteVan.GUI.Contracts {
	public interface ILoginPage {
        
        bool ShouldShowSignOutPrompt{ get; set;}

		Claim AttemptedClaim{ get; set; }
       
        System.Collections.Generic.Dictionary<string, string> Parameters { get; set; }
    }


}
