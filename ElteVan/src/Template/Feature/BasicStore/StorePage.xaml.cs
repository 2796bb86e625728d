/*
 * Shows a rewards store page: it loads store content from GUIContentService, rebuilds a stack of
 * header, purchased and available reward views, and fades the stack in. Reload requests arrive in
 * two ways: reward-purchased and reward-redeemed messages, and OnAppearing, which PageWasShown
 * calls. The _shouldRefreshFromAPI and _pageIsShown flags decide when a load runs. Each load
 * compares the total purchased reward quantity with the previous load to detect a redemption,
 * which can start a chain of enjoyment, review and feedback dialogues shown through a shared
 * StackDialogueManager.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using ElteVan.GUI.Services.Implementations;
using Xamarin;
using ElteVan.GUI.Models;
using ElteVan.GUI.Helpers;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using ElteVan.Domain;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.AlertHandling;

namespace ElteVan.Template.Feature.BasicStore
{
	public partial class StorePage : ContentPage, INavigationPage, IPagePresenterConsumer, IPresentationStyle, IPushNavigationActionPage, IStorePage, IPageAppearing, IDrilldown
	{
		private ActivityView _activityView;

		/// <summary>
		/// Always 0 here; together with ItemsPerPage set to int.MaxValue, every load asks for the
		/// first page with no practical size limit.
		/// </summary>
		private int _currentPage;
		/// <summary>
		/// Number of persisted redemptions needed before the enjoyment prompt can appear.
		/// </summary>
		public static int RedeemCountForReview = 2;
		protected bool _shouldRefreshFromAPI;
		private bool _pageIsShown;
		private bool _usedReward;
		/// <summary>
		/// Starts at -1, so the first load can never count as a redemption, because any total of
		/// zero or more is not below -1.
		/// </summary>
		protected int _prevRewardCount;
		public static int ItemsPerPage = int.MaxValue;

		private ScrollView _scrollView;
		private AbsoluteLayout _basicStoreLayout;
		private StackLayout _storeStack;
		private StackDialogueManager _dialogueManager;

		public StorePage ()
		{
			InitializeComponent ();

			_currentPage = 0;
			_shouldRefreshFromAPI = true;
			_pageIsShown = false;
			_usedReward = false;
			_prevRewardCount = -1;

			Title = AppResources.RewardsTitle;

			// The stack stays invisible until the first successful load fades it in.
			StoreStack.Opacity = 0d;

			// The stack is hidden so stale rewards are not shown. If the page is not visible, the
			// load waits for the next OnAppearing through _shouldRefreshFromAPI. A local function
			// that uses only the page, so the subscriptions hold the page weakly.
			void prepareToRefresh() {
				_shouldRefreshFromAPI = true;
				StoreStack.Opacity = 0d;
				if (_pageIsShown) {
					LoadFromServer();
				}
			}

			MessagingCenter.Subscribe<object, string> (this, Constants.RewardPurchased, 
				(sender, purchasedReward) => {
					prepareToRefresh();
				});
			
			MessagingCenter.Subscribe<object, string> (this, Constants.RewardRedeemed, 
				(sender, purchasedRewardID) => {
					prepareToRefresh();
				});
		}

		protected ActivityView ActivityView {
			get {
				if (_activityView == null) {
					_activityView = ActivityViewHelper.FormatActivityView (new ActivityView ());
				}
				return _activityView;
			}
		}

		public string TypeID {
			get;
			set;
		}

		public string CategoryID {
			get;
			set;
		}

		protected ScrollView StoreScrollView {
			get {
				if (_scrollView == null) {
					_scrollView = new ScrollView ();
					// The scroll view wraps the same StoreStack instance that loads fill, so
					// rebuilt children appear inside it.
					_scrollView.Content = StoreStack;
				}
				return _scrollView;
			}
		}

		protected virtual AbsoluteLayout StoreContainer {
			get {
				if (_basicStoreLayout == null) {
					_basicStoreLayout = new AbsoluteLayout ();
					_basicStoreLayout.Padding = new Thickness (0d);
					_basicStoreLayout.BackgroundColor = TemplateFeatureBasicStoreStylesheet.BackgroundColor;
					_basicStoreLayout.Children.Add (StoreScrollView);
				}
				return _basicStoreLayout;
			}
		}

		protected virtual StackLayout StoreStack {
			get {
				if (_storeStack == null) {
					_storeStack = new StackLayout ();
					// Proportional bounds of (0, 0, 1, 1) make the stack fill its AbsoluteLayout
					// parent.
					AbsoluteLayout.SetLayoutFlags (_storeStack, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds (_storeStack, new Rectangle (0d, 0d, 1d, 1d));
				}
				return _storeStack;
			}
		}

		#region Life Cycle

		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// The flag stays true after a failed load, so the next appearance tries again.
			if (_shouldRefreshFromAPI) {
				LoadFromServer (true);
			}
		}

		protected virtual void LoadFromServer (bool shouldRefresh = false)
		{
			// The activity view is shown over the container first, and the fetch only starts in
			// its callback.
			ActivityView.PresentActivityViewInAbsoluteLayout (StoreContainer, () => {

				GUIContentService.SharedService.GetStoreContentAsync ( _currentPage, ItemsPerPage, PagePresenter,
					(headers, purchases, available) => 
					{
						// Service callbacks are marshalled to the main thread because they change
						// views.
						Device.BeginInvokeOnMainThread (() => {
							StoreStack.Opacity = 0d;
							// Clearing the stack first means each load rebuilds all children,
							// including the dialogue manager.
							StoreStack.Children.Clear ();
							this.HandleStoreContent (headers, purchases, available);
							// Layout bounds and the fade-in run only after the activity view has
							// been dismissed.
							this.ActivityView.DismissActivityView (async () => {
								this.PrepareContentToBePresented ();
								await StoreStack.FadeTo (1d);
							});
							// Only a successful load clears the refresh flag.
							_shouldRefreshFromAPI = false;
						});
					},
					(exception) => {
						Device.BeginInvokeOnMainThread (() => {
							this.ActivityView.DismissActivityView (() => { });
						});
						// The exception is broadcast as a message rather than shown here.
						MessagingCenter.Send<object, Exception> (this, Constants.APIException, exception);
					}, 
					shouldRefresh,
					TypeID, CategoryID);

			});
		}

		protected virtual void PrepareContentToBePresented ()
		{
			// Gives the scroll view full-size proportional bounds inside StoreContainer each time
			// content is presented.
			AbsoluteLayout.SetLayoutFlags (StoreScrollView, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds (StoreScrollView, new Rectangle (0d, 0d, 1d, 1d));
		}

		protected StackDialogueManager DialogueManager {
			get {
				if (_dialogueManager == null) {
					_dialogueManager = new StackDialogueManager ();
				}
				return _dialogueManager;
			}
		}

		protected void CheckAndAskForReview ()
		{
			bool wasOffline;
			var persistSvc = App.Container.Resolve<IPersistService> ();
			// Throws if the stored build string is not an integer.
			var buildNumber = int.Parse (AppStrings.GetString (Constants.AppBuildNumber));
			int? prevAppBuildNumber = persistSvc.GetValue<int?> (Constants.ReviewBuild, out wasOffline);
			int appRedeemCount = persistSvc.GetValue<int> (Constants.AppBuildNumber, out wasOffline);

			// A redemption detected by HandleStoreContent adds one to the persisted redemption
			// count before the checks below.
			if (_usedReward) {
				appRedeemCount = appRedeemCount + 1;
				persistSvc.SetValue (Constants.AppBuildNumber, appRedeemCount);
			}

			// Returns early when no redemption happened, when the prompt was already answered for
			// this build, or when too few redemptions are stored. With RedeemCountForReview at 2
			// and a stored count of 1, a new redemption raises it to 2, so if no review build
			// matches the current one, the prompt is shown.
			if (!_usedReward || (prevAppBuildNumber.HasValue && prevAppBuildNumber.Value == buildNumber) || appRedeemCount < RedeemCountForReview) {
				return;
			}

			var yesNoSegments = new List<Segment<bool>> {
				new Segment<bool> { Display = AppResources.Yes, Value = true },
				new Segment<bool> { Display = AppResources.No, Value = false }
			};

			string enjoymentMessage = AppResources.EnjoymentQuestion;
			// Fills the app name into the #APPNAME# placeholder of the localized question.
			enjoymentMessage = enjoymentMessage.Replace("#APPNAME#", AppStrings.GetString (Constants.AppName));

			var enjoymentQuestion = new StackDialogue {
				Message = enjoymentMessage
			};
			enjoymentQuestion.Buttons.AddSegments (yesNoSegments);
			enjoymentQuestion.Buttons.ClickedHandler = (segment) => {
				HandleEnjoyment (segment);
			};

			DialogueManager.PresentDialogue (enjoymentQuestion);
		}

		protected async void HandleEnjoyment (Segment<bool> chosenSegment)
		{
			App.Tracker.RecordEvent ("App Enjoyment", AnalyticsActions.Tapped, chosenSegment.Display, 0d);

			var persistSvc = App.Container.Resolve<IPersistService> ();
			var buildNumber = int.Parse (AppStrings.GetString (Constants.AppBuildNumber));
			// Storing the current build before branching stops the prompt from coming back in this
			// build, whatever the answer.
			persistSvc.SetValue<int?>(Constants.ReviewBuild, buildNumber);

			// A Yes answer leads to the store review request and a No answer leads to the feedback
			// request.
			if (chosenSegment.Value) {
				var yesNoSegments = new List<Segment<bool>> {
					new Segment<bool> { Display = AppResources.Yes, Value = true },
					new Segment<bool> { Display = AppResources.NotNow, Value = false }
				};

				var reviewQuestion = new StackDialogue {
					Message = AppResources.AppReviewRequest
				};

				reviewQuestion.Buttons.AddSegments (yesNoSegments);
				reviewQuestion.Buttons.ClickedHandler = (segment) => {
					HandleReview (segment);
				};

				DialogueManager.PresentDialogue (reviewQuestion);
			} else {
				var yesNoSegments = new List<Segment<bool>>
				{
					new Segment<bool>{ Display = AppResources.Yes, Value = true },
					new Segment<bool>{ Display = AppResources.NotNow, Value = false }
				};

				var feedbackQuestion = new StackDialogue {
					Message = AppResources.FeedbackRequest
				};

				feedbackQuestion.Buttons.AddSegments (yesNoSegments);
				feedbackQuestion.Buttons.ClickedHandler = (segment) => {
					HandleFeedback (segment);
				};

				DialogueManager.PresentDialogue (feedbackQuestion);
			}
		}

		protected void HandleReview (Segment<bool> chosenSegment)
		{
			App.Tracker.RecordEvent ("App Review", AnalyticsActions.Tapped, chosenSegment.Display, 0d);

			if (chosenSegment.Value) {
				// The rating service is called only after the dialogue has been dismissed. A
				// failure to open it is logged and never reaches the user.
				DialogueManager.Dismiss (() => {

					try {
						App.Container.Resolve<IAppRatingService> ().Rate ();
					} catch {
						App.LoggerService.WriteMessage ("Unable to open app review page");
					}

				});
			} else {
				DialogueManager.Dismiss (null);
			}
		}

		protected void HandleFeedback (Segment<bool> chosenSegment)
		{
			App.Tracker.RecordEvent ("App Feedback", AnalyticsActions.Tapped, chosenSegment.Display, 0d);

			if (chosenSegment.Value) {
				// After the dialogue is dismissed, a modal web page opens the feedback address
				// from ApiUrls.
				DialogueManager.Dismiss (() => {

					WebModalPage webPage = new WebModalPage ();
					webPage.Title = AppResources.Feedback;
					webPage.UrlString = ApiUrls.GetFeedback ().ToString();
					PagePresenter.ModalPresenter.PresentModalPage (webPage);
				});
			} else {
				DialogueManager.Dismiss (null);
			}
		}

		#endregion

		#region Gui Actions

		protected virtual void HandleStoreContent (List<StoreCellModel> headers, List<StoreCellModel> purchases, List<StoreCellModel> available)
		{
			int totalRewards = 0;
			// Adds up Reward.Quantity over the purchased items, skipping items without a reward.
			if (purchases != null && purchases.Count > 0) {
				foreach (var purchase in purchases) {
					if (purchase.Reward != null) {
						totalRewards += purchase.Reward.Quantity;
					}
				}
			}

			// A drop in the total counts as a redemption. For example, going from 3 to 2 sets
			// _usedReward, while going from 2 to 3 or staying at 3 clears it.
			if (totalRewards < _prevRewardCount) {
				_usedReward = true;
			} else {
				_usedReward = false;
			}

			// The dialogue manager goes in first, so prompts appear at the top of the rebuilt
			// stack.
			StoreStack.Children.Add (DialogueManager);
			// Rows are built only when there are exactly two headers: the first titles the
			// purchased items and the second titles the available ones. Otherwise the stack holds
			// only the dialogue manager.
			if (headers.Count == 2) {
				var yourRedemptions = new StoreHeaderCellView ();
				yourRedemptions.BindingContext = headers [0];
				StoreStack.Children.Add (yourRedemptions);

				// Only PurchasedReward and Empty items get a view; items of any other type are
				// skipped.
				foreach (var purchased in purchases) {
					if (purchased.Type == StoreCellModelType.PurchasedReward) {
						var store = new StorePurchasedCellView ();
						store.BindingContext = purchased;
						StoreStack.Children.Add (store);
					}else if (purchased.Type == StoreCellModelType.Empty) {
						var empty = new EmptyCellView ();
						empty.BindingContext = purchased;
						StoreStack.Children.Add (empty);
					}
				}

				var availableRedemptions = new StoreHeaderCellView ();
				availableRedemptions.BindingContext = headers [1];
				StoreStack.Children.Add (availableRedemptions);

				// Available items are grouped two per row, and the loop skips the partner it has
				// already taken. With 5 items, the rows hold [0,1], [2,3] and [4].
				for (int i = 0; i < available.Count; i++) {
					var avails = new List<StoreCellModel> ();
					avails.Add (available [i]);
					if (i + 1 < available.Count) {
						avails.Add (available [i + 1]);
						i++;
					}

					var store = new StoreAvailableCellView ();
					store.BindingContext = avails;
					StoreStack.Children.Add (store);
				}
			}

			// The review check runs before _prevRewardCount is updated, but it only reads
			// _usedReward, which has already been set above.
			CheckAndAskForReview ();

			_prevRewardCount = totalRewards;
		}

		#endregion

		#region IPresentationStyle implementation

		public IPagePresenter PagePresenter {
			get;
			set;
		}

		public PresentationStyle PreferredPresentationStyle {
			get {
				return PresentationStyle.Navigation;
			}
		}
		#endregion

		#region INavPage implementation

		public View NavPageContent {
			get {
				return StoreContainer;
			}
		}

		public bool ShowsNavigationBar {
			get {
				return true;
			}
		}

		NavigationManagerPage _navigationManagerPage;

		public NavigationManagerPage NavigationManagerPage {
			get {
				return _navigationManagerPage;
			}
			set {
				_navigationManagerPage = value;
				// Setting a non-null manager also makes it the page presenter, while setting null
				// leaves the previous presenter in place.
				if (value != null) {
					PagePresenter = value;
				}
			}
		}

		public void LayoutForNavigationBar (double barHeight, bool animate, double msecs)
		{
			var currentTopPadding = StoreContainer.Padding.Top;
			if (animate) {

				if (currentTopPadding != barHeight) {

					// Interpolates the top padding from its value at the start toward barHeight.
					// For example, going from 0 to 64 gives 32 at time 0.5.
					var anim = new Animation ((time) => {
						StoreContainer.Padding = new Thickness (
							StoreContainer.Padding.Left, ((barHeight - currentTopPadding) * time) + currentTopPadding, 
							StoreContainer.Padding.Right, StoreContainer.Padding.Bottom);
					});

					anim.Commit (StoreContainer, "store-padding", rate: 1000, length: (uint)msecs, easing: Easing.SinInOut, finished: (d, b) => {
					});
				}

			} else {
				// Without animation, the top padding jumps straight to the bar height, and the
				// other sides are kept.
				StoreContainer.Padding = new Thickness (StoreContainer.Padding.Left, barHeight, 
					StoreContainer.Padding.Right, StoreContainer.Padding.Bottom);
			}
		}

		public void PageWillBeShown ()
		{
		}

		public void PageWasShown ()
		{
			// The flag must be set before OnAppearing runs, so that reward messages arriving while
			// the page is visible reload it at once.
			_pageIsShown = true;
			OnAppearing ();
		}

		public void PageWillBeHidden ()
		{
		}

		public void PageWasHidden ()
		{
			// Once the page is hidden, reward messages only mark it for a refresh on its next
			// appearance.
			_pageIsShown = false;
		}
		#endregion

		#region INavContent implementation

		private NavigationButton _backButton;
		public View LeftItem {
			get {
				if (_backButton == null) {
					_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage (NavigationManagerPage);
				}
				return _backButton;
			}
		}

		private Label _centerLabel;
		public View CenterItem {
			get {
				if (_centerLabel == null) {
					// The title is read only on first access, so later Title changes do not reach
					// the cached label.
					_centerLabel = NavigationHelper.FormattedTitleForNavigationManagerPage (Title);
				}
				return _centerLabel;
			}
		}

		private NavigationButton _rightButton;
		public View RightItem {
			get {
				if (_rightButton == null) {
					_rightButton = NavigationHelper.FormattedButtonForNavigationManagerPage (ImageSource.FromFile ("rewardhistory.png"), NavigationManagerPage);

					// When the history page needs authentication and no credentials are stored, a
					// login alert is shown. Unless it is cancelled, the navigation pops to the
					// root and then presents the login page. In either case the history page is
					// not opened.
					_rightButton.ClickedHandler = async () => {

						IPresentationStyle storeHistoryPage = ViewFactory.GetViewWithType ("RewardHistoryPage") as IPresentationStyle;
						if (storeHistoryPage != null) {
							if (storeHistoryPage is IAuthPage && ((IAuthPage)storeHistoryPage).PageRequiresAuth) {
								if (!App.Container.Resolve<IUserAccountServiceV2> ().UserHasCredentials ()) {

									var loginPage = ViewFactory.GetViewWithType ("LoginPage") as IPresentationStyle;
									if (loginPage != null) {

										AlertResult result = await AppAlerts.ShowLoginAlert();

										if (result != AlertResult.Cancel) {
											NavigationManagerPage.PopToRoot (true, () => {
												PagePresenter.PresentPage (loginPage);
											});
										}
										return;

									} else {
										return;
									}

								}
							}

							PagePresenter.PresentPage (storeHistoryPage);
						}
					};
				}
				return _rightButton;
			}
		}
		#endregion

		#region IStylesheetable implementation
		public Color? NavigationBarColor {
			get {
				return null;
			}
		}
		#endregion

		#region IDrilldown implementation

		void IDrilldown.Navigate (PushNavigationAction navMessage)
		{
		}

		#endregion

	}

	/// <summary>
	/// Table cell that hosts a StorePurchasedCellView with the stylesheet's fixed purchased-cell
	/// height and no selection highlight.
	/// </summary>
	public class StorePurchasedCell : ConfigurableViewCell
	{
		public StorePurchasedCell()
		{
			this.View = new StorePurchasedCellView ();
			this.Height = TemplateFeatureBasicStoreStylesheet.PurchasedCellHeight;
			this.SelectionStyle = ConfigurableCellSelectionStyle.None;
		}
	}
	
}
