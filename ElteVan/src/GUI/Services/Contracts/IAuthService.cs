using ElteVan.Domain.Services.Implementations.V2.Response;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Implementations;
using System.Collections.Generic;
using System.Linq;

namespace ElteVan.GUI.Services.Contracts {
    /// <summary>
    /// Holds the current tokens and sign-in identity for the session.
    /// </summary>
    public interface IAuthService {
		
		/// <summary>
		/// When true, a credential issued for another business is accepted.
		/// </summary>
		bool AllowOtherBusinessToken { get; set; }
		
		/// <summary>
		/// Token sent with authorized requests.
		/// </summary>
		string AccessToken { get; }
		
		/// <summary>
		/// Token used to get a new access token.
		/// </summary>
		string RefreshToken { get; }
		
		/// <summary>
		/// ID of the signed-in user.
		/// </summary>
		string UserID { get; }
		
		/// <summary>
		/// Business the credential was issued for.
		/// </summary>
		string BusinessID { get; }
		
		/// <summary>
		/// Access level of the signed-in user.
		/// </summary>
		uint AccessLevel { get; }
        
        /// <summary>
        /// How the current user signed in.
        /// </summary>
        LoginType LoginType{get;set;}

		/**
		 * Method to store the tokens from the given response value. If the value is NULL, this method silently does nothing and expects that its a double-
		 * invocation but you still need the method.
		 *
		 * @since 4.0.0
		 * @param response A response that was obtained from the public API (v2)
		 */
		void SetTokens(AuthResponse response);

		/// <summary>
		/// Clears the tokens for this business only; DestoryAllTokens clears every business.
		/// </summary>
		void DestroyTokens();

        /// <summary>
        /// True when a credential is loaded.
        /// </summary>
        bool CredentialIsSet { get; }

        /// <summary>
        /// True when a credential is stored.
        /// </summary>
        bool CredentialExists();

        /// <summary>
        /// True when the stored credential belongs to this business.
        /// </summary>
        bool IsCredentialForThisBusiness();

        /// <summary>
        /// Same check, also handing back the credential.
        /// </summary>
        bool IsCredentialForThisBusiness(out Credential credential);
        
        /// <summary>
        /// Clears the tokens for every business.
        /// </summary>
        void DestoryAllTokens();

        /// <summary>
        /// Returns the entries of allowedLevels that the user's access level matches; empty when
        /// none match.
        /// </summary>
        List<uint> MatchedUserAccessLevels(uint[] allowedLevels);
    }

}
