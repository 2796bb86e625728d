/*
 * Builds the data behind two sets of screens: the settings and info list, and the rewards store
 * with the user's purchased rewards. The list is read from a bundled JSON resource, then completed
 * with notification toggles and a version footer. The store, the user's rewards and the user
 * account come from domain services, and each is cached in fields after its first successful load.
 * The public methods chain these loaders, GetStore first, then GetUserAccount or GetRewards, and
 * turn the results into cell models that are passed to callbacks. Any reward purchase or
 * redemption, a homepage display or a sent verification email clears the caches, so the next call
 * fetches fresh data.
 */
using ElteVan.Domain;

namespace ElteVan.GUI.Services.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autofac;

    using GUI.Contracts;
    using GUI.Helpers;
    using GUI.Models;
    using GUI.Services.Contracts;

    using ElteVan.Domain.DTO.Business.V2;
    using ElteVan.Domain.DTO.Core;
    using ElteVan.Domain.DTO.User.V2;
    using ElteVan.Domain.Services.Contracts.V2;
    using ElteVan.Domain.Services.Implementations;
    using ElteVan.Domain.Services.Implementations.V2;
    using ElteVan.Mobile.Localization;

    using Xamarin.Forms;

    /// <summary>
    /// One instance is shared through SharedService. Its cached lists, points and header models
    /// stay alive across screens until ClearCachedStoreContent resets them.
    /// </summary>
    public class GUIContentService: ServiceBase
    {
        /// <summary>
        /// Backing field for the lazily created shared instance.
        /// </summary>
        private static GUIContentService _interfaceService;
        /// <summary>
        /// Held while the three store lists are rebuilt and handed to the GetStore callback.
        /// </summary>
        private object _retailerStoreLock;
        /// <summary>
        /// Held while the points and the grouped reward list are rebuilt in GetRewards.
        /// </summary>
        private object _userRewardsLock;
        /// <summary>
        /// Held while _userAccount is set from a GetUserAccount response.
        /// </summary>
        private object _userAccountLock;

        /// <summary>
        /// Store lists filled by GetStore from the service payload. GetStore treats
        /// _rewardStoreItems alone as the cache flag, so clearing only that list is enough to force
        /// a reload.
        /// </summary>
        private List<RewardCategory> _rewardStoreCategories;
        private List<RewardItem> _rewardStoreItems;
        private List<RewardType> _rewardStoreTypes;
        private UserAccount _userAccount;

        // rewards
        private int _availablePoints;

        /// <summary>
        /// Set with _availablePoints from the MyRewards payload and reset to 0 by
        /// ClearCachedStoreContent.
        /// </summary>
        private int _totalPoints;
        /// <summary>
        /// One entry per reward name, holding the earliest-expiring purchase with Quantity set to
        /// the size of its group. Null means it has not been loaded or was cleared.
        /// </summary>
        private List<PurchasedReward> _userRewards;
        /// <summary>
        /// Header models whose Text is rewritten in place once counts arrive, so a view already
        /// holding the list sees the change. _purchasedCatHeader is replaced on every
        /// GetStoreCategoryContent call, while the other two are created once and reused.
        /// </summary>
        private StoreCellModel _purchasedCatHeader;
        private StoreCellModel _purchasedRewardsHeader;
        private StoreCellModel _availableRewardsHeader;

        /// <summary>
        /// The locks are created before any subscription, so a message that arrives early never
        /// finds a null lock.
        /// </summary>
        public GUIContentService()
        {
            _retailerStoreLock = new object();
            _userRewardsLock = new object();
            _userAccountLock = new object();

            // Purchase and redemption clear the caches on the UI thread, which keeps the reset in
            // step with UI code reading these fields. The homepage and verification messages clear
            // on whatever thread sends them.
            MessagingCenter.Subscribe<object, string>(this, Constants.RewardPurchased, (sender, purchasedReward) =>
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        ClearCachedStoreContent();
                    });
            });

            MessagingCenter.Subscribe<object, string>(this, Constants.RewardRedeemed, (sender, purchasedRewardID) =>
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        ClearCachedStoreContent();
                    });
            });

            MessagingCenter.Subscribe<object>(this, Constants.HomepageWasShown, (sender) =>
            {
                ClearCachedStoreContent();
            });

            MessagingCenter.Subscribe<object>(this, Constants.EmailVerificationSent, (sender) =>
            {
                ClearCachedStoreContent();
            });
        }

        /// <summary>
        /// Created on first access. Every caller after that gets the same instance and its caches.
        /// </summary>
        public static GUIContentService SharedService
        {
            get
            {
                if (_interfaceService == null)
                {
                    _interfaceService = new GUIContentService();
                }
                return _interfaceService;
            }
        }
        
        /// <summary>
        /// All of the work runs inside getContent, which is handed to the base class's SpawnTask;
        /// the method returns whatever SpawnTask returns. Results come back only through onFinish
        /// or onError, possibly from service callbacks after the method has returned. The finished
        /// list is: the account header and items, then notification settings for a signed-in user,
        /// then the info header and links, then a version footer.
        /// </summary>
        public bool GetBottomBarContent(IActionCellResponder responder, bool userHasCredentials, Action<DomainPayloadResponse<List<ActionCellModel>>> onFinish, Action<Exception> onError)
        {
            Action getContent = () =>
            {
                try
                {
                    // The JSON is expected to be an object whose keys map to lists of cells. This
                    // code uses the keys "Account", "NoAccount", "Info" and "Settings", and a
                    // missing key throws when it is indexed.
                    var contentReader = new ResourceReader("FeaturePageContent.json");
                    var accountAndInfoLists = contentReader.ReadJsonAs<Dictionary<string, List<ActionCellModel>>>();
                    
                    // Shared by the three local actions below. They append to it in call order, so
                    // the sections appear in the order the actions run.
                    List<ActionCellModel> actionList = new List<ActionCellModel>();

                    // Add header and item cells.
                    Action addAccountItems = () =>
                    {
                        actionList.Add(new ActionCellModel()
                        {
                            ActionType = ActionType.Header,
                            PrimaryText = AppResources.Account
                        });

                        if (userHasCredentials)
                        {
                            actionList.AddRange(accountAndInfoLists["Account"]);
                        }
                        else
                        {
                            actionList.AddRange(accountAndInfoLists["NoAccount"]);
                        }
                    };

                    // Add header and info links.
                    Action addInfoItems = () =>
                    {
                        actionList.Add(new ActionCellModel()
                        {
                            ActionType = ActionType.Header,
                            PrimaryText = AppResources.MoreInfo
                        });

                        actionList.AddRange(accountAndInfoLists["Info"]);
                    };

                    // Finish Configuring the settings output. Adding the Version # and calling back onFinish() callback.
                    Action finishSetup = delegate()
                    {
                        // Runs after every section has been added. Each cell therefore gets the
                        // responder and image, and the URL handling happens once per cell, however
                        // the list was built.
                        foreach (ActionCellModel actionItem in actionList)
                        {
                            actionItem.Responder = responder;
                            
                            if (actionItem.Icon != null)
                            {
                                actionItem.ImageSource = ImageSource.FromFile(actionItem.Icon);
                            }

                            if (actionItem.UrlString != null)
                            {
                                // A URL with no "://" scheme separator is treated as relative to
                                // the API. A stored value such as "help/faq" becomes
                                // ApiUrls.BaseAddress() + "help/faq", and absolute URLs are left
                                // unchanged.
                                if (actionItem.UrlString.IndexOf("://", System.StringComparison.Ordinal) == -1)
                                {
                                    actionItem.UrlString = ApiUrls.BaseAddress() + actionItem.UrlString;
                                }
                                App.LoggerService.WriteMessage(actionItem.UrlString);
                            }
                        }

                        var versionNumber = AppStrings.GetString("AppBuildNumber");
                        // Only the first matching environment flag is used, in the order DEV, QA,
                        // UAT. With version "2.1" and build "45" on QA, the footer text is "v2.1 :
                        // 45 - QA". A build with none of the flags set gets no suffix.
                        if (ApiUrls.debugUris)
                        {
                            versionNumber += " - DEV";
                        }
                        else if (ApiUrls.qaUris)
                        {
                            versionNumber += " - QA";
                        }
                        else if (ApiUrls.uatUris)
                        {
                            versionNumber += " - UAT";
                        }
                        actionList.Add(
                            new ActionCellFooter
                            {
                                ImageSource = ImageSource.FromFile("eltevanlogo.png"),
                                PrimaryText =
                                    "v" + AppStrings.GetString("AppVersionNumber") + " : " + versionNumber
                            });

                        DomainPayloadResponse<List<ActionCellModel>> response = new DomainPayloadResponse<List<ActionCellModel>>
                        {
                            Code = DomainResponseCode.Success,
                            Payload = actionList
                        };
                        onFinish(response);
                    };

                    // A signed-in user's list waits on two asynchronous calls, the current
                    // business and then the notification preferences. Both addInfoItems and
                    // finishSetup are deferred into those callbacks so the info section still
                    // comes after the settings.
                    if (userHasCredentials)
                    {
                        addAccountItems();
                        App.GetCurrentBusiness(
                            businessDetail =>
                            {
                                var preferenceManager = App.Container.Resolve<INotificationSettingsManager>();
                                preferenceManager.GetAllPreferences(
                                    (preferences) =>
                                    {
                                        // A null preferences result skips the notification section
                                        // entirely, header included. The info section and footer
                                        // are still added.
                                        if (preferences != null)
                                        {
                                            var notificationControls = new List<ActionCellModel>();
                                            actionList.Add(
                                                new ActionCellModel()
                                                {
                                                    ActionType = ActionType.Header,
                                                    PrimaryText = AppResources.NotificationSettings
                                                });
                                            
                                            // Each preference key picks the first "Settings" cell
                                            // whose Target matches it. That cell is the instance
                                            // from the parsed JSON, changed in place, and its
                                            // toggle state is copied from preference.Value.On.
                                            // Keys with no matching cell add nothing.
                                            foreach (var preference in preferences)
                                            {
                                                if (preference.Key == NotificationType.Email)
                                                {
                                                    foreach (var setting in accountAndInfoLists["Settings"])
                                                    {
                                                        if (setting.Target == "Email")
                                                        {
                                                            setting.NotificationType = NotificationType.Email;
                                                            setting.Setting = preference.Value.On;
                                                            notificationControls.Add(setting);
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (preference.Key == NotificationType.PushNotification)
                                                {
                                                    foreach (var setting in accountAndInfoLists["Settings"])
                                                    {
                                                        if (setting.Target == "PushNotification")
                                                        {
                                                            setting.NotificationType = NotificationType.PushNotification;
                                                            setting.Setting = preference.Value.On;
                                                            notificationControls.Add(setting);
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if (preference.Key == NotificationType.Location)
                                                {
                                                    var locationServices =
                                                        App.Container.Resolve<ILocationService>();

                                                    // The location toggle is offered only on devices
                                                    // where the location service reports beacon support.
                                                    // Otherwise the preference is ignored.
                                                    if (locationServices.SupportsBeacons())
                                                    {
                                                        foreach (var setting in accountAndInfoLists["Settings"])
                                                        {
                                                            if (setting.Target == "LocationNotification")
                                                            {
                                                                setting.NotificationType = NotificationType.Location;
                                                                setting.Setting = preference.Value.On;
                                                                notificationControls.Add(setting);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The toggles are shown in NotificationType enum
                                            // order, whatever order the preferences dictionary
                                            // enumerates in.
                                            notificationControls =
                                                notificationControls.OrderBy(
                                                    action => action.NotificationType)
                                                    .ToList();
                                            actionList.AddRange(notificationControls);
                                        }

                                        addInfoItems();
                                        finishSetup();
                                    }, 
                                    () =>
                                    {
                                        // When preferences fail, the list is still finished
                                        // without the notification section, and onFinish runs
                                        // before onError. A caller therefore gets a usable list
                                        // and then the error.
                                        addInfoItems();
                                        finishSetup();
                                        if (onError != null) onError(
                                            new Exception("An error occurred while retrieving your notification preferences"));
                                    },
                                    false);
                            });
                    }
                    else
                    {
                        addAccountItems();
                        addInfoItems();
                        finishSetup();
                    }
                }
                catch (Exception e)
                {
                    onError(e);
                }
            };

            return SpawnTask(getContent);
        }

        /// <summary>
        /// The first call loads the whole store for the current business's first program, passing 0
        /// and int.MaxValue as the paging bounds so that every entry comes back. Later calls reuse
        /// the cached lists until ClearCachedStoreContent nulls _rewardStoreItems. The callback
        /// always receives categories, types and items in that order, which differs from the
        /// payload's order.
        /// </summary>
        protected void GetStore(Action<List<RewardCategory>, List<RewardType>, List<RewardItem>> onFinish)
        {
            if (_rewardStoreItems == null)
            {
                var businessService = App.Container.Resolve<IBusinessService>();
                App.GetCurrentBusiness(
                        business => businessService.GetRewardStore(
                            business.ID,
                            business.Programs[0].ID,
                            null,
                            0,
                            int.MaxValue,
                            storeResponse =>
                                {
                                    // The payload tuple holds items in Item1, types in Item2 and
                                    // categories in Item3. Each list is rebuilt from scratch so
                                    // that a reload fully replaces the earlier contents.
                                    if (storeResponse.Code == DomainResponseCode.Success)
                                    {
                                        lock (_retailerStoreLock)
                                        {
                                            _rewardStoreCategories = new List<RewardCategory>();
                                            _rewardStoreItems = new List<RewardItem>();
                                            _rewardStoreTypes = new List<RewardType>();

                                            foreach (var item in storeResponse.Payload.Item1)
                                            {
                                                _rewardStoreItems.Add(item);
                                            }

                                            foreach (var type in storeResponse.Payload.Item2)
                                            {
                                                _rewardStoreTypes.Add(type);
                                            }

                                            foreach (var category in storeResponse.Payload.Item3)
                                            {
                                                _rewardStoreCategories.Add(category);
                                            }

                                            // Called while the lock is still held, so the callback
                                            // sees the three lists together, before another load
                                            // could replace them.
                                            onFinish(_rewardStoreCategories, _rewardStoreTypes, _rewardStoreItems);
                                        }
                                    }
                                    else
                                    {
                                        // A failed response leaves _rewardStoreItems untouched, so
                                        // a store that was never loaded is fetched again on the
                                        // next call. Callers must treat null lists as the failure
                                        // signal. The API error is broadcast after the callback
                                        // has run.
                                        onFinish(null, null, null);
                                        MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, storeResponse);
                                    }
                                },
                            exception =>
                                {
                                    onFinish(null, null, null);
                                    MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception);
                                },
                            0,
                            int.MaxValue));
            }    
            else
            {
                onFinish(_rewardStoreCategories, _rewardStoreTypes, _rewardStoreItems);
            }
        }

        /// <summary>
        /// Returns the cached account when there is one. Without credentials it returns null
        /// without calling the service. On a failed response the cache is cleared and onFinish
        /// receives null, so callers treat null as both "not signed in" and "could not load".
        /// </summary>
        protected void GetUserAccount(Action<UserAccount> onFinish)
        {
            if (_userAccount != null)
            {
                onFinish(_userAccount);
                return;
            }

            var accountService = App.Container.Resolve<IUserAccountServiceV2>();
            if (accountService.UserHasCredentials())
            {
                accountService.GetUserAccount(
                    AppStrings.GetString(Constants.BusinessID),
                    userResponse =>
                    {
                        lock (_userAccountLock)
                        {
                            if (userResponse.Code == DomainResponseCode.Success)
                            {
                                _userAccount = userResponse.Payload;
                            }
                            else
                            {
                                _userAccount = null;
                                MessagingCenter.Send<object, DomainResponse>(this, Constants.APIError, userResponse);
                            }
                        }
                        onFinish(_userAccount);
                    },
                    exception =>
                    {
                        // Here the exception is broadcast before onFinish, the reverse of the
                        // order in GetStore. The cached account is not changed.
                        MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception);
                        onFinish(null);
                    });
            }
            else
            {
                onFinish(null);
            }
        }

        /// <summary>
        /// Loads the signed-in user's purchased rewards for the current business's first program,
        /// fetching every entry with 0 and int.MaxValue. The points come from the same response.
        /// The result is cached in _userRewards, and a user without credentials gets null without a
        /// request.
        /// </summary>
        public void GetRewards(Action<List<PurchasedReward>> onFinish)
        {
            if (_userRewards == null)
            {
                App.GetCurrentBusiness(
                    business =>
                    {
                        var accountService = App.Container.Resolve<IUserAccountServiceV2>();
                        var activityService = App.Container.Resolve<IProgramMemberActivityService>();

                        if (!accountService.UserHasCredentials())
                        {
                            onFinish(null);
                            return;
                        }

                        activityService.MyRewards(
                            business.ID,
                            business.Programs[0].ID,
                            0,
                            int.MaxValue,
                            rewardsResponse =>
                            {
                                if (rewardsResponse.Code == DomainResponseCode.Success)
                                {
                                    lock (_userRewardsLock)
                                    {
                                        // The payload's second and third items are the available
                                        // and total points. GetStoreContentAsync reads
                                        // _availablePoints after this callback has run.
                                        _availablePoints = rewardsResponse.Payload.Item2;
                                        _totalPoints = rewardsResponse.Payload.Item3;
                                        _userRewards = new List<PurchasedReward>();
                                        var rewardDictionary = new Dictionary<string, List<PurchasedReward>>();

                                        // Sort rewards by exp date first, than end date, than by start date...
                                        var sortedPurchasedRewards =
                                            rewardsResponse.Payload.Item1.OrderBy(x => x.ExpireDate)
                                                .ThenBy(x => x.EndDate)
                                                .ThenBy(x => x.AcquireDate)
                                                .ToList();
                                        
                                        // Place all the groups into a dictionary by Name.
                                        foreach (var reward in sortedPurchasedRewards)
                                        {
                                            // Grouping follows the sort above, so index 0 of each
                                            // name's list is the reward with the earliest expiry
                                            // date; ties are broken by end date, then acquire
                                            // date. Three "Coffee" rewards become one entry, the
                                            // earliest-expiring one, with Quantity 3.
                                            if (!rewardDictionary.ContainsKey(reward.Name))
                                            {
                                                rewardDictionary[reward.Name] = new List<PurchasedReward>();
                                            }
                                            rewardDictionary[reward.Name].Add(reward);
                                        }

                                        var rewardTypeDictionary = new Dictionary<string, RewardType>();

                                        // Type quantities are counted only when GetStore has
                                        // already filled _rewardStoreTypes. The count is added to
                                        // the type's existing Quantity rather than replacing it.
                                        if (_rewardStoreTypes != null)
                                        {
                                            foreach (var type in _rewardStoreTypes)
                                            {
                                                rewardTypeDictionary[type.ID] = type;
                                            }
                                        }

                                        foreach (var item in rewardDictionary)
                                        {
                                            // Overwrites the representative's Quantity on the
                                            // object from the response, so the other rewards in
                                            // its group are dropped from the result and survive
                                            // only as this count.
                                            item.Value[0].Quantity = item.Value.Count;
                                            if (rewardTypeDictionary.ContainsKey(item.Value[0].TypeId))
                                            {
                                                rewardTypeDictionary[item.Value[0].TypeId].Quantity +=
                                                    item.Value[0].Quantity;
                                            }
                                            _userRewards.Add(item.Value[0]);
                                        }

                                        onFinish(_userRewards);
                                    }
                                }
                                else
                                {
                                    onFinish(null);
                                    MessagingCenter.Send<object, DomainResponse>(
                                        this,
                                        Constants.APIError,
                                        rewardsResponse);
                                }
                            },
                            exception =>
                            {
                                onFinish(null);
                                MessagingCenter.Send<object, Exception>(this, Constants.APIException, exception);
                            });
                    });
            }
            else
            {
                onFinish(_userRewards);
            }
        }

        /// <summary>
        /// Builds the category list for the store. It returns one header and one cell per store
        /// category, and the header counts the user's purchased rewards that fall in known
        /// categories. shouldRefresh clears every cache first, so the store and rewards are fetched
        /// again.
        /// </summary>
        public void GetStoreCategoryContent(
            IPagePresenter pagePresenter,
            Action<List<StoreCellModel>, List<StoreCellModel>> onFinish,
            Action<Exception> onError,
            bool shouldRefresh = false)
        {
            if (shouldRefresh)
            {
                ClearCachedStoreContent();
            }

            // A new header is made on each call and shows 0 until the purchases load. Its Text is
            // later changed on the same object that is already in headers.
            _purchasedCatHeader =
                new StoreCellModel
                    {
                        Type = StoreCellModelType.Header,
                        Text =
                            (AppResources.AvailableRewards
                             + ": 0").ToUpper()
                    };

            var headers = new List<StoreCellModel> { _purchasedCatHeader };
            var categoryContent = new List<StoreCellModel>();

            GetStore(
                (categories, types, items) =>
                {
                    if (items == null)
                    {
                        // The store callback passes null lists only on failure. Here that becomes
                        // an onError call, and onFinish is never called.
                        onError(new Exception("No items returned from store"));
                        return;
                    }

                    var catDict = new Dictionary<string, RewardCategory>();

                    foreach (var category in categories)
                    {
                        // Keys are uppercased so that reward CategoryID values match however their
                        // case differs.
                        catDict[category.ID.ToUpper()] = category;

                        categoryContent.Add(
                            new StoreCellModel
                                {
                                    Type = StoreCellModelType.Category,
                                    Reward = category,
                                    PagePresenter = pagePresenter
                                });
                    }

                    var accountService = App.Container.Resolve<IUserAccountServiceV2>();

                    if (accountService.UserHasCredentials())
                    {
                        GetRewards(
                            purchases =>
                                {
                                    if (purchases == null || purchases.Count == 0)
                                    {
                                        onFinish(headers, categoryContent);
                                        return;
                                    }

                                    // Only rewards whose category exists in the store are counted.
                                    // With purchases of Quantity 2 and 1 in known categories and 4
                                    // in an unknown one, the header shows 3. Each match also adds
                                    // onto that category's Quantity on the cached category object.
                                    var totalPurchases = 0;
                                    foreach (var reward in purchases)
                                    {
                                        if (catDict.ContainsKey(reward.CategoryID.ToUpper()))
                                        {
                                            var cat = catDict[reward.CategoryID.ToUpper()];
                                            cat.Quantity += reward.Quantity;
                                            totalPurchases += reward.Quantity;
                                        }
                                    }
                                    _purchasedCatHeader.Text = (AppResources.AvailableRewards + ": " + totalPurchases).ToUpper();
                                    onFinish(headers, categoryContent);
                                });
                    }
                    else
                    {
                        onFinish(headers, categoryContent);
                    }
                });
        }

        /// <summary>
        /// With a category id, it returns the distinct types of the store items in that category,
        /// sorted by SortOrder. A null or empty id returns the store's full type list unchanged,
        /// null included when the store failed to load. Ids are compared in upper case on both
        /// sides.
        /// </summary>
        public void GetRewardTypes(string categoryId, Action<IList<RewardType>> onFinish)
        {
            if (!String.IsNullOrEmpty(categoryId))
            {
                categoryId = categoryId.ToUpper();
            }

            GetStore(
                (categories, types, items) =>
                {
                    if (!string.IsNullOrEmpty(categoryId))
                    {
                        var typesById = new Dictionary<string, RewardType>();

                        foreach (var type in types)
                        {
                            typesById[type.ID.ToUpper()] = type;
                        }
                        // Items are grouped under the uppercased category id so that the
                        // uppercased categoryId above can find them.
                        var itemsByCat =
                            items.GroupBy(item => item.CategoryID)
                                .ToDictionary(
                                    g => g.Key.ToUpper(), 
                                    g => g.ToList());
                        // Used only as a set of type ids seen in the category, so each type is
                        // added once. The stored value 1 is never read.
                        var itemTypes = new Dictionary<string, int>();

                        if (itemsByCat.ContainsKey(categoryId))
                        {
                            foreach (var item in itemsByCat[categoryId])
                            {
                                var itemType = item.TypeId.ToUpper();
                                if (!itemTypes.ContainsKey(itemType))
                                {
                                    itemTypes[itemType] = 1;
                                }
                            }
                        }

                        var sortedTypes = new List<RewardType>();
                        foreach (var itemType in itemTypes)
                        {
                            sortedTypes.Add(typesById[itemType.Key]);
                        }

                        onFinish(sortedTypes.OrderBy(x => x.SortOrder).ToList());
                    }
                    else
                    {
                        onFinish(types);
                    }
                });
        }

        /// <summary>
        /// Builds the store screen for one category or type filter: two headers, the user's
        /// purchased rewards and the store items, with the items sorted by price. The loads run in
        /// sequence, store first, then user account, then rewards. Any stage that cannot go on
        /// still calls onFinish with the lists built so far and header counts of zero. A null or
        /// empty typeId or categoryId means no filter.
        /// </summary>
        public void GetStoreContentAsync(
            int pageNum,
            int itemsPerPage,
            IPagePresenter pagePresenter,
            Action<List<StoreCellModel>, List<StoreCellModel>, List<StoreCellModel>> onFinish,
            Action<Exception> onError,
            bool shouldRefresh = false,
            string typeId = null,
            string categoryId = null)
        {
            if (shouldRefresh)
            {
                ClearCachedStoreContent();
            }

            var headers = new List<StoreCellModel>();
            var purchased = new List<StoreCellModel>();
            var available = new List<StoreCellModel>();
            var emptyModel = new StoreCellModel { Type = StoreCellModelType.Empty };

            // The two header models are kept across calls and reset to zero counts here. A view
            // holding them from an earlier call sees the reset and the later update.
            if (_purchasedRewardsHeader == null)
            {
                _purchasedRewardsHeader = new StoreCellModel { Type = StoreCellModelType.Header };
            }

            if (_availableRewardsHeader == null)
            {
                _availableRewardsHeader = new StoreCellModel { Type = StoreCellModelType.Header };
            }

            _purchasedRewardsHeader.Text = (AppResources.AvailableRewards
                + ": 0");

            _availableRewardsHeader.Text = (AppResources.RewardsStore + ": 0 " + AppResources.Points);

            _purchasedRewardsHeader.Text = _purchasedRewardsHeader.Text.ToUpper();
            _availableRewardsHeader.Text = _availableRewardsHeader.Text.ToUpper();

            headers.Add(_purchasedRewardsHeader);
            headers.Add(_availableRewardsHeader);

            // A placeholder that stays at index 0 of purchased unless some purchased reward passes
            // the filters. Its text starts as the "not signed in" message and is refined once the
            // account and points are known.
            purchased.Add(emptyModel);

            emptyModel.Text = AppResources.StoreNotSignedIn.ToUpper();                 
            
            GetStore(
                (categories, types, items) =>
                {
                    if (items == null)
                    {
                        onError(new Exception("No items returned from store"));
                        return;
                    }

                    var itemsByCategory = items.GroupBy(item => item.CategoryID).ToDictionary(
                        g => g.Key,
                        g => g.ToList());

                    foreach (var cat in itemsByCategory)
                    {
                        // Categories match ordinally ignoring case, while types match by
                        // current-culture ignore-case. Each item that passes is logged with its
                        // ids and price.
                        if (string.IsNullOrEmpty(categoryId) || String.Equals(cat.Key, categoryId, StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (var item in cat.Value)
                            {
                                if (string.IsNullOrEmpty(typeId) || String.Equals(item.TypeId, typeId, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    App.LoggerService.WriteMessage("CatID: " + cat.Key + " TypeID: " + item.TypeId + " ItemID: " + item.ID + " Price: " + item.Price);

                                    available.Add(new StoreCellModel
                                    {
                                        Type = StoreCellModelType.AvailableReward,
                                        PagePresenter = pagePresenter,
                                        Reward = item
                                    });
                                }
                            }
                        }
                    }
                    // Cheapest first. This order also decides which item the affordability check
                    // below reaches first.
                    available = available.OrderBy(x => x.Reward.Price).ToList();
                    GetUserAccount(user =>
                {
                    if (user == null)
                    {
                        onFinish(headers, purchased, available);
                        return;
                    }

                    // An unverified user keeps the "not verified" placeholder text. The
                    // verified-only branch below leaves that text as it is.
                    if (!user.IsEmailVerified)
                    {
                        emptyModel.Text = AppResources.StoreNotVerified.ToUpper();
                    }

                    GetRewards(
                        purchases =>
                            {
                                if (purchases == null)
                                {
                                    onFinish(headers, purchased, available);
                                    return;
                                }

                                // Set error message for empty output.
                                if (user.IsEmailVerified)
                                {
                                    // Checks only the filtered items. With 120 available points
                                    // and prices 100 and 200, the first item is affordable and the
                                    // "no available rewards" text is used; with 50 points, none
                                    // is, and the "not enough points" text is used.
                                    var hasAvailable = false;

                                    foreach (StoreCellModel item in available)
                                    {
                                        if (_availablePoints >= item.Reward.Price)
                                        {
                                            hasAvailable = true;
                                            break;
                                        }
                                    }

                                    if (hasAvailable)
                                    {
                                        emptyModel.Text = AppResources.StoreNoAvailableRewards;
                                    }
                                    else
                                    {
                                        emptyModel.Text = AppResources.StoreNotEnoughPoints;
                                    }

                                    emptyModel.Text = emptyModel.Text.ToUpper();
                                }

                                // Get purchases by category.
                                var purchasedByCategory =
                                    purchases.GroupBy(item => item.CategoryID)
                                        .ToDictionary(
                                            g => g.Key,
                                            g => g.ToList());
                                var itemsFound = false;

                                // Place filtered data into tables.
                                foreach (var cat in purchasedByCategory)
                                {
                                    if (string.IsNullOrEmpty(categoryId) || String.Equals(
                                        cat.Key,
                                        categoryId,
                                        StringComparison.OrdinalIgnoreCase))
                                    {
                                        foreach (var reward in cat.Value)
                                        {
                                            if (string.IsNullOrEmpty(typeId)
                                                || typeId.Equals(
                                                    reward.TypeId,
                                                    StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                itemsFound = true;
                                                purchased.Add(
                                                    new StoreCellModel
                                                        {
                                                            Type = StoreCellModelType.PurchasedReward,
                                                            PagePresenter = pagePresenter,
                                                            Reward = reward
                                                        });
                                            }
                                        }
                                    }
                                }

                                // Removal is by position, which relies on the placeholder still
                                // being the first element of purchased.
                                if (itemsFound)
                                {
                                    // Remove empty model.
                                    purchased.RemoveAt(0);
                                }

                                // Sums the Quantity of the grouped rewards that passed the
                                // filters, counting negative quantities as 0. The placeholder has
                                // no Reward and is skipped, so an empty result shows 0.
                                var totalPurchased = 0;
                                foreach (var item in purchased)
                                {
                                    if (item.Reward != null)
                                    {
                                        totalPurchased += item.Reward.Quantity >= 0 ? item.Reward.Quantity : 0;
                                    }
                                }

                                _purchasedRewardsHeader.Text = (AppResources.AvailableRewards
                         + ": "+ totalPurchased);
                                _availableRewardsHeader.Text = (AppResources.RewardsStore
                                 + ": "
                                 + _availablePoints
                                 + " "
                                 + AppResources.Points);
                                _purchasedRewardsHeader.Text = _purchasedRewardsHeader.Text.ToUpper();
                                _availableRewardsHeader.Text = _availableRewardsHeader.Text.ToUpper();

                                // quick fix to point up dates across screen...
                                foreach (StoreCellModel item in available)
                                {
                                    item.PointsAvailable = _availablePoints;
                                }
                                onFinish(headers, purchased, available);
                            });
                });
                });
        }

        /// <summary>
        /// Resets the points and nulls the item, reward and account caches, which makes the next
        /// GetStore, GetRewards and GetUserAccount calls fetch from the services again. The
        /// category and type lists stay as they were until a successful GetStore replaces them, so
        /// GetRewards may still count against the earlier types.
        /// </summary>
        public void ClearCachedStoreContent()
        {
            _totalPoints = 0;
            _availablePoints = 0;
            _rewardStoreItems = null;
            _userRewards = null;
            _userAccount = null;
        }
    }
}
