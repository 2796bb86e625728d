using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Domain.Services.Contracts.V2
{
	public interface IUserAccountServiceV2
	{
        /// <summary>
        /// Answers from locally held credentials only, since it takes no business ID and no
        /// callbacks, so no request is made.
        /// </summary>
        bool UserHasCredentials();

        /**
   * Check if cached user login credentials are still valid
   * Requires an access level of "None"
   * @param onFinish executed on completion with the result of the check
   * @param OnError executed on failure with the failure
   */
        bool CheckCredentials(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError);

        /**
   * Get the current user account info
   * Requires an access level of "User"
   * @param onFinish executed on success with the user's account data
   * @param OnError executed on failure with the failure
   */
        bool GetUserAccount(string businessID, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError);

        /**
   * Get an empty user account object (used for creating new user accounts)
   * Requires an access level of "None"
   * @param onFinish executed on success with an empty user account
   * @param OnError executed on failure with the failure
   */
        bool GetEmptyUserAccount(string businessID, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError);

        /**
   * Creates an account for social login
   * Requires an access level of "None"
   * @param userInfo the user's necessary info for api call
   * @param claim the claim obtained from the social sign in
   * @param onFinish executed on success with the UserAccount
   * @param OnError executed on failure with the failure
   */
        bool SocialSignup(string businessID, Dictionary<string, string> userInfo, Claim claim, Action<DomainPayloadResponse<UserAccount>> onFinish, Action<Exception> OnError);

        /**
   * Links the user to a social account resulting in a unified account
   * Requires an access level of "User"
   * @param claim the claim obtained from the social sign in
   * @param onFinish executed on success
   * @param onError executed on failure with the failure
   */
        bool LinkSocialAccount(string businessID, Claim claim, Action<DomainResponse> onFinish, Action<Exception> onError);

        /**
   * Resends the email verification to the current user's email addy
   * Requires an access level of "User"
   * @param onFinish
   * @param OnError
   */
        bool ResendEmailVerification(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError);

        /**
   * Gets the user's notification settings
   * Requires an access level of "User"
   * @param onFinish returns the notification preferences by type
   * @param onError executed on failure with the failure
   */
        bool GetUserSettings(string businessID, Action<DomainPayloadResponse<Dictionary<NotificationType, NotificationPreference>>> onFinish, Action<Exception> onError);

        /**
   * Saves the user's notification settings
   * Requires an access level of "User"
   * @param settings
   * @param onFinish executed on success
   * @param onError executed on failure with the failure
   */
        bool SaveUserSettings(string businessID, Dictionary<NotificationType, bool> settings, Action<DomainResponse> onFinish, Action<Exception> onError);

        /**
   * Clears cached login info
   * Requires an access level of "None"
   */
        bool Signout();

        /// <summary>
        /// Registers this device with the business so it can receive push notifications for the
        /// signed-in account.
        /// </summary>
        bool RegisterMobileDevice(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError);

        /// <summary>
        /// Undoes RegisterMobileDevice for the business; the outcome arrives through onFinish or
        /// OnError.
        /// </summary>
        bool UnregisterMobileDevice(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError);

        /**
   * Registers mobile application's version, os information to backend server.
   * Requires an access level of "None"
   * @param onFinish executed on success
   * @param OnError executed on failure with the failure
   */
        bool RegisterAppInfo(string businessID, Action<DomainResponse> onFinish, Action<Exception> OnError);


        /**
  * Edits the user's information
  * Requires an access level of "User"
  * @param modifiedAccount to modify
  * @param onFinish executed on success with UserAccount
  * @param OnError executed on failure with the failure
  */
        bool SignupEditV2(string businessID, UserAccount modifiedAccount, Action<DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>> onFinish, Action<Exception> OnError);

        /**
   * Finishes the signup of a social user filling in the needed info.
   * Requires an access level of "User"
   * @param businessID The business
   * @param rawUserData the user's data, there are several required fields for a new social user
   * @param claim the claim obtained from the social sign in
   * @param onFinish executed on success
   * @param OnError executed on failure with the failure
   */
        bool SocialSignupEditV2(string businessID, string rawUserData, Claim claim, Action<DomainPayloadResponse<Tuple<UserAccount, List<ClaimType>>>> onFinish, Action<Exception> OnError);
    }
}
