using System;
using System.Collections.Generic;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.User.V2;

namespace ElteVan.Domain.Services.Contracts.V2
{
	/// <summary>
	/// Service for a member's own activity in one program: overview, points from scanned codes,
	/// rewards, messages, leaderboard and beacon check-ins. Every method reports its result through
	/// onFinish or onError.
	/// </summary>
	public interface IProgramMemberActivityService
	{
        /**
   * Get the user's membership info & current home page reward definitions
   * Requires an access level of "User"
   * @param onFinish passes the member and the home page rewards
   * @param onError function to be run after failure
   */
        bool GetOverview(string businessID, string programID, double? userLatitude, double? userLongitude, DistanceUOMSystem units, Action<DomainPayloadResponse<Tuple<RewardMember, ActionReward[]>>> onFinish, Action<Exception> onError);

        /**
   * Gets the member's general activity within the program
   * Requires an access level of "User"
   * @param onFinish passed the MemberActivity[]
   * @param onError passed the failure
   */
        bool GetMemberActivity(string businessID, string programID, int pageNumber, int itemsPerPage, Action<DomainPayloadResponse<MemberActivity[]>> onFinish, Action<Exception> onError);

        /**
   * Makes a call to process the beacon triggered on location-action by the client.  This could result in response of anything from a beacon check-in to a promotion.
   * @param onFinish passed the resulting push action
   * @param onError passed the failure
   */
        bool BeaconCheckInOut(Beacon beacon, string programID, double userLatitude, double userLongitude, bool isExit, Action<DomainPayloadResponse<Tuple<PushAction, string>>> onFinish, Action<Exception> onError);

        /**
   * Processes a scanned code to award points to the user.
   *
   * @since 4.0.0
   * @param code The unique code that is scanned from the banner that is currently displayed on the screen that will identify the action to take.
   * @param type The type of action to take for the given code.
   * @param onFinish Handler to invoke when the result is ready
   * @param onError Handler to invoke when errors occur while processing the code
   */
        bool GetPoints(string businessID, string programID, string code, CodeType type, CodeSource source, Action<DomainPayloadResponse<Tuple<string, System.Collections.Generic.List<ActionReward>>>> onFinish, Action<Exception> onError);

        /**
         * Method to retrieve the series of redeemable rewards that the user currently has.
         *
         * @since 4.0.0
         * @param businessID The ID of the business that uniquely identifies our customer in charge of this program
         * @param programID The program that we want to access the rewards from
         * @param onFinish Handler to invoke when the rewards have been obtained
         * @param onError Handler to invoke when rewards have failed to be obtained
         */
        bool MyRewards(string businessID, string programID, int pageNumber, int messagesPerPage, Action<DomainPayloadResponse<Tuple<List<PurchasedReward>, int, int>>> onFinish, Action<Exception> onError);

        /**
         * Method to purchase (or attempt to purchase) a reward via the currency system.
         *
         * @since 4.0.0
         * @param item The reward that is being purchased
         * @param quantity The number of rewards being purchased
         * @param onFinish Handler to invoke when the purchase goes through
         * @param onError Handler to invoke when the purchase has failed to go through
         */
        bool PurchaseReward(string businessID, string programID, RewardItem item, Address shippingAddress, int quantity, Action<DomainPayloadResponse<PurchasedReward>> onFinish, Action<Exception> onError);

        /**
         * Method to claim a reward which was previously purchased by the user
         * @param onFinish passes the reward that was claimed
         * @param onError passes the failure
         */
        bool ClaimReward(string businessID, string programID, string rewardID, Action<DomainPayloadResponse<PurchasedReward>> onFinish, Action<Exception> onError);

        /**
         * Method to retreive all the game messages for a user.
         *
         * @since 4.0.0
         * @param onFinish Handler to invoke when the messages have been obtained
         * @param onError Handler to invoke when messages have failed to be obtained
         */
        bool GetMessages(string businessID, string programID, int pageNumber, int messagesPerPage, MessageFilter filter, Action<DomainPayloadResponse<Tuple<List<Message>, int, int>>> onFinish, Action<Exception> onError, bool mostRecent = false, List<string> newsTypes = null);

        /**
   * Removes list of messages from message bank
   * Requires an access level of "User"
   * @param messageIDs
   */
        bool DeleteMessages(string businessID, string programID, List<string> messageIDs, Action<DomainResponse> onFinish, Action<Exception> onError);

        /**
   * Gets the leaderboard for the provided pageNum and countPerPage.
   * Requires an access level of "User"
   *
   * @since 4.4.0
   * @param start Start date for time frame
   * @param currentUser The current users leaderboard information
   * @param pageNumber Page state defining current page in leaderboard
   * @param countPerPage Number of leaderboard entries to load for the page
   * @param onFinish Callback for on success returns leaderboard users
   * @param onError Callback for on failure returns the error
   */
        bool GetLeaderboard(string businessID, string programID, DateTime? start, UserAccount currentUser, int pageNumber, int countPerPage, Action<DomainPayloadResponse<List<LeaderBoardUser>>> onFinish, Action<Exception> onError);

        /**
   * Gets the history of reward claims for the provided pageNumber and countPerPage.
   *
   * @since 5.3.0
   * @param pageNumber Page state defining current page in reward claim history
   * @param countPerPage Number of reward claim history entries to load for the page
   * @param onFinish Callback for on success returns reward claim history
   * @param onError Callback for on failure returns the error
   */
        bool GetRewardHistory(string businessID, string programID, int pageNumber, int countPerPage, Action<DomainPayloadResponse<List<RewardHistory>>> onFinish, Action<Exception> onError);
    }
}
