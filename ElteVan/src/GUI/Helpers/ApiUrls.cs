/*
 * Builds absolute endpoint URIs by joining an environment-specific base address with a path string
 * looked up by key in AppStrings. BaseAddress picks the environment on every call by checking the
 * debug, QA and UAT flags in that order. Each flag comes from a nullable constant when that has a
 * value, and otherwise from the IPersistEnvironmentService resolved from App.Container. The four
 * base addresses are read once, when the class is first used, while each path string is read on
 * every call. Some methods pass the joined string through UrlHelper.ReplaceTokensInUrl before
 * parsing it; the rest parse the raw joined string.
 */
using System;
using Autofac;

namespace ElteVan.GUI.Helpers
{
    public static class ApiUrls
    {
        /// <summary>
        /// A value in Domain.Constants.Debug overrides the persisted flag, and the service is then
        /// never resolved. Otherwise the service is resolved on every read, so App.Container must
        /// be built before BaseAddress is first called.
        /// </summary>
        public static bool debugUris
        {
            get
            {
                if (Domain.Constants.Debug.HasValue)
                {
                    return Domain.Constants.Debug.Value;
                }
                else
                {
                    return App.Container.Resolve<Services.Contracts.IPersistEnvironmentService>().DebugFlag;
                }
            }
        }

        /// <summary>
        /// Follows the same rule as debugUris: Domain.Constants.QA wins when it has a value, and
        /// the persisted QAFlag is used otherwise.
        /// </summary>
        public static bool qaUris
        {
            get
            {
                if (Domain.Constants.QA.HasValue)
                {
                    return Domain.Constants.QA.Value;
                }
                else
                {
                    return App.Container.Resolve<Services.Contracts.IPersistEnvironmentService>().QAFlag;
                }
            }
        }

        /// <summary>
        /// Follows the same rule for UAT: Domain.Constants.UAT first, then the persisted UATFlag.
        /// </summary>
        public static bool uatUris
        {
            get
            {
                if (Domain.Constants.UAT.HasValue)
                {
                    return Domain.Constants.UAT.Value;
                }
                else
                {
                    return App.Container.Resolve<Services.Contracts.IPersistEnvironmentService>().UATFlag;
                }
            }
        }

        /// <summary>
        /// Static initializers run once, before the first use of the class, so changes made to
        /// these four AppStrings values later are not picked up. The path strings used by the
        /// methods below are looked up on each call.
        /// </summary>
        private static string ApiUrlBaseDev = AppStrings.GetString("DevBaseAddress");
        private static string ApiUrlBaseQA = AppStrings.GetString("QABaseAddress");
        private static string ApiUrlBase = AppStrings.GetString("BaseAddress");
        private static string ApiUrlBaseUAT = AppStrings.GetString("UATBaseAddress");

        /// <summary>
        /// The flags are checked in order and evaluation stops at the first one that is true, so
        /// debug wins over QA and QA wins over UAT. For example, debug false with QA true and UAT
        /// true returns the QA base. With all three false, the "BaseAddress" value is used. The
        /// flags are re-read on every call, so a changed persisted flag takes effect on the next
        /// URI built, unless a constant overrides it.
        /// </summary>
        public static string BaseAddress()
        {
            if (debugUris)
            {
                return ApiUrlBaseDev;
            }
            else if (qaUris)
            {
                return ApiUrlBaseQA;
            }
            else if (uatUris)
            {
                return ApiUrlBaseUAT;
            }
            else
            {
                return ApiUrlBase;
            }
        }

        /// <summary>
        /// Plain concatenation adds no separator, so the base and the path strings must supply the
        /// slash between them. Tokens are replaced before parsing. new Uri throws
        /// UriFormatException when the result is not a valid absolute URI.
        /// </summary>
        public static Uri Login()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("Login");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        /// <summary>
        /// Uses the same replace-then-parse steps as Login, with the "ElteVanLogin" path.
        /// </summary>
        public static Uri ElteVanLogin()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("ElteVanLogin");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        public static Uri Forgot()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("Forgot");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        public static Uri WaysToEarn()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("WaysToEarn");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        /// <summary>
        /// Uses the same replace-then-parse steps as Login, with the "Terms" path.
        /// </summary>
        public static Uri Terms()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("Terms");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        /// <summary>
        /// No token replacement here, so the joined string must already be a complete absolute URI.
        /// </summary>
        public static Uri MemberActivity()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetMemberActivity"));
        }

        public static Uri SignupUri()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointSignup"));
        }

        public static Uri EditProfileUri()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointEditProfile"));
        }

        public static Uri SocialSignup()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointSocialSignup"));
        }

        public static Uri SignupEditV2()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointSignupEditV2"));
        }

        public static Uri SocialSignupEditV2()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointSocialSignupEditV2"));
        }

        public static Uri GetUserAccount()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetUserAccount"));
        }

        /// <summary>
        /// The key is the plural "EndpointGetBusinesses", although the method name is singular.
        /// </summary>
        public static Uri GetBusiness()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetBusinesses"));
        }

        public static Uri CheckCredentials()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointCheckCredentials"));
        }

        public static Uri GetEmptyUserAccount()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetEmptyUserAccount"));
        }

        public static Uri LinkSocialAccount()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointLinkSocialAccount"));
        }

        public static Uri ResendVerification()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointResendVerification"));
        }

        public static Uri GetLocation()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetLocation"));
        }

        public static Uri NearestLocation()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointNearestLocation"));
        }

        public static Uri GetLocations()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetLocations"));
        }

        public static Uri GetMedia()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetMedia"));
        }

        public static Uri GetWaysToEarn()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetWaysToEarn"));
        }

        public static Uri GetRewardStore()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetRewardStore"));
        }

        public static Uri GetEventSummaries()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetEventSummaries"));
        }

        public static Uri GetEvents()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetEvents"));
        }

        /// <summary>
        /// Reassigns one variable but gives the same result as Login's two-step pattern: tokens are
        /// replaced before the Uri is parsed.
        /// </summary>
        public static Uri GetEventDetail()
        {
            var urlString = BaseAddress() + AppStrings.GetString("EventDetails");
            urlString = UrlHelper.ReplaceTokensInUrl(urlString);
            return new Uri(urlString);
        }

        /// <summary>
        /// Token-replacing, like Login, with the "RewardTerms" path.
        /// </summary>
        public static Uri RewardTerms()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("RewardTerms");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        public static Uri GetOverview()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetOverview"));
        }

        public static Uri GetPoints()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetPoints"));
        }

        public static Uri PurchaseReward()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointPurchaseReward"));
        }

        public static Uri ClaimReward()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointClaimReward"));
        }

        public static Uri MyRewards()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointMyRewards"));
        }

        public static Uri GetMessages()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetMessages"));
        }

        public static Uri ReadMessages()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointReadMessages"));
        }

        public static Uri DeleteMessages()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointDeleteMessages"));
        }

        /// <summary>
        /// Token-replacing, like GetEventDetail, with the "MessageDetails" path.
        /// </summary>
        public static Uri MessageDetails()
        {
            var urlString = BaseAddress() + AppStrings.GetString("MessageDetails");
            urlString = UrlHelper.ReplaceTokensInUrl(urlString);
            return new Uri(urlString);
        }

        public static Uri RegisterMobileDevice()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointRegisterMobileDevice"));
        }

        public static Uri UnregisterMobileDevice()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointUnregisterMobileDevice"));
        }

        public static Uri RegisterAppInfo()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointRegisterAppInfo"));
        }

        public static Uri GetUserSettings()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetUserSettings"));
        }

        public static Uri SaveUserSettings()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointSaveUserSettings"));
        }

        /// <summary>
        /// Reads the key "EndpointCheckin", which does not follow the method name.
        /// </summary>
        public static Uri CheckInOut()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointCheckin"));
        }

        public static Uri GetClosestBeacons()
        {
            return new Uri (BaseAddress () + AppStrings.GetString ("EndpointGetClosestBeacons"));
        }

        public static Uri SearchBeacon()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointBeaconSearch"));
        }

        public static Uri BeaconSetLocation()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointBeaconSetLocation"));
        }

        public static Uri BeaconSetMessage()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointBeaconSetMessage"));
        }

        public static Uri GetLeaderboard()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetLeaderboard"));
        }

        /// <summary>
        /// Although its name starts with Get, this uses the un-prefixed "Feedback" key and goes
        /// through token replacement, like Login.
        /// </summary>
        public static Uri GetFeedback()
        {
            var urlBody = BaseAddress() + AppStrings.GetString("Feedback");
            var urlString = UrlHelper.ReplaceTokensInUrl(urlBody);
            return new Uri(urlString);
        }

        public static Uri GetRetailerLocationGroups()
        {
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointGetRetailerLocationGroups"));
        }

        public static Uri GetRewardHistory()
        {
            // Reads the key "EndpointRewardHistory", without the Get seen in the method name.
            return new Uri(BaseAddress() + AppStrings.GetString("EndpointRewardHistory"));
        }
    }
}
