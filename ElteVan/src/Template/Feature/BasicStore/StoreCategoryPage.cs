/*
 * Builds a store category screen whose content is a lazily created stack inside a scroll view,
 * inside an absolute layout. When the page appears and the stack is empty, it shows an activity
 * spinner and fades the stack out. It then asks GUIContentService for header and category models.
 * On the main thread it adds a spacer, one header view per header, and one two-slot view per pair
 * of categories, then dismisses the spinner and fades the stack back in. Reward purchased and
 * redeemed messages empty the stack, so the next appearance fetches fresh content.
 */
using System;
using Xamarin.Forms;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Models;

using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.GUI.Helpers;
using System.Collections.Generic;
using ElteVan.Domain;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Mobile.Localization;


namespace ElteVan.Template.Feature.BasicStore
{
	public class StoreCategoryPage : ContentPage, INavigationPage, IPagePresenterConsumer, IPresentationStyle, IPushNavigationActionPage, IPageAppearing, IDrilldown
	{
		/// <summary>
		/// Created on first read of LeftItem.
		/// </summary>
		NavigationButton _backButton;
		/// <summary>
		/// Created on first read of CenterItem.
		/// </summary>
		Label _centerLabel;

		public StoreCategoryPage() : base()
		{
			Title = AppResources.CategoryPageTitle;

			ScrollView containerScroller = new ScrollView();
			// Proportional flags with bounds (0, 0, 1, 1) make the scroller fill the whole
			// absolute layout.
			AbsoluteLayout.SetLayoutFlags(containerScroller, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(containerScroller, new Rectangle(0, 0, 1, 1));
			// Reading ContainerStack here creates the stack, so it exists before any message or
			// appearance touches it.
			containerScroller.Content = ContainerStack;



			AbsoluteLayout layout = new AbsoluteLayout();
			layout.BackgroundColor = TemplateFeatureBasicStoreStylesheet.BackgroundColor;
			layout.Children.Add(containerScroller);
			Content = layout;

			// Emptying the stack makes the Count == 0 test in OnAppearing pass again, which forces
			// a reload on the next appearance; the clear is posted to the main thread because it
			// changes the view tree.
			MessagingCenter.Subscribe<object, string>(this, Constants.RewardPurchased, (sender, purchasedReward) => { Device.BeginInvokeOnMainThread(() => { ContainerStack.Children.Clear(); }); });
			MessagingCenter.Subscribe<object, string>(this, Constants.RewardRedeemed, (sender, purchasedRewardID) =>{ Device.BeginInvokeOnMainThread(() => { ContainerStack.Children.Clear(); }); });

		}

		ActivityView _activityView;
		/// <summary>
		/// Created and formatted once on first access, then reused for every load and dismissal.
		/// </summary>
		protected ActivityView Activity
		{
			get
			{
				if (_activityView == null)
				{
					_activityView = ActivityViewHelper.FormatActivityView(new ActivityView());
				}

				return _activityView;
			}
		}

		#region implemented abstract members of Page

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Existing content is kept, so the fetch runs only on the first appearance or after a
			// message has cleared the stack.
			if (ContainerStack.Children.Count == 0)
			{
				// The cast relies on Content still being the AbsoluteLayout assigned in the
				// constructor.
				Activity.PresentActivityViewInAbsoluteLayout((AbsoluteLayout)Content, async () =>
					{
						// 1. Fade out container
						await ContainerStack.FadeTo(0, 250);

						// 2. Fetch data
						GUIContentService.SharedService.GetStoreCategoryContent(PagePresenter,
							(List<StoreCellModel> headers, List<StoreCellModel> categories) =>
						{

							// The callback may arrive off the UI thread, so all view changes are
							// posted to the main thread.
							Device.BeginInvokeOnMainThread(() => {

								//Load Content
								//Add Alert Height space
								BoxView topView = new BoxView();
								topView.BackgroundColor = Color.Transparent;
								// A transparent 7-unit box leaves space at the top before the
								// headers.
								topView.HeightRequest = 7;
								ContainerStack.Children.Add(topView);

								// Show Headers
								for (int i = 0; i < headers.Count; i++)
								{
									StoreHeaderCellView view = new StoreHeaderCellView();
									view.BindingContext = headers[i];
									ContainerStack.Children.Add(view);
								}

								// Shows the categories
								for (int i = 0; i < categories.Count; i++)
								{
									// Categories are grouped two per row view: with 5 categories,
									// rows get (0,1), (2,3) and (4) alone.
									List<StoreCellModel> models = new List<StoreCellModel>();
									models.Add(categories[i]);

									if (i+ 1  < categories.Count)
									{ 
										models.Add(categories[i+ 1]);
										// This extra increment, together with the loop's own,
										// moves i forward by 2 once a partner has been consumed.
										i++;
									}

									StoreAvailableCellView availableView = new StoreAvailableCellView();
									availableView.BindingContext = models;	
									ContainerStack.Children.Add(availableView);
								}

								// The stack is faded back in only after the spinner has been
								// dismissed.
								Activity.DismissActivityView(() => {
									ContainerStack.FadeTo(1, 250);
								});


							});

						}, (Exception exception) =>
						{
							// On error a log line is written and the spinner is dismissed.
							App.LoggerService.WriteMessage("ERROR RETRIEVING CATEGORIES: " + exception.Message);
							// The error path also restores opacity; without it the stack would
							// stay faded out at 0.
							Device.BeginInvokeOnMainThread(() => {
								Activity.DismissActivityView(() => {
									ContainerStack.FadeTo(1, 250);
								});
							});

						});

					});
			}
		}

		#endregion

		#region INavigationPage implementation
		public View LeftItem
		{
			get
			{
				if (_backButton == null)
				{
					// Built from the NavigationManagerPage value present at the first read.
					_backButton = NavigationHelper.FormattedBackButtonForNavigationManagerPage(NavigationManagerPage);
				}
				return _backButton;
			}
		}

		public View CenterItem
		{
			get
			{
				if (_centerLabel == null)
				{
					// Built from the Title present at the first read.
					_centerLabel = NavigationHelper.FormattedTitleForNavigationManagerPage(Title);
				}
				return _centerLabel;
			}
		}

		public View RightItem
		{
			get { return null; }
		}

		public Color? NavigationBarColor
		{
			get { return null; }
		}

		StackLayout _containerStack;

		/// <summary>
		/// The stack is created on first access with full-size proportional bounds and kept for the
		/// page's lifetime.
		/// </summary>
		protected StackLayout ContainerStack
		{
			get
			{
				if (_containerStack == null)
				{
					_containerStack = new StackLayout();
					AbsoluteLayout.SetLayoutFlags(_containerStack, AbsoluteLayoutFlags.All);
					AbsoluteLayout.SetLayoutBounds(_containerStack, new Rectangle(0, 0, 1, 1));
				}
				return _containerStack;
			}
		}

		public NavigationManagerPage NavigationManagerPage { get; set; }

		public View NavPageContent
		{
			get { return this.Content; }
		}

		public bool ShowsNavigationBar
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region IPagePresenterConsumer implementation
		public IPagePresenter PagePresenter { get; set; }
		#endregion

		#region IPresentationStyle implementation
		public PresentationStyle PreferredPresentationStyle
		{
			get { return PresentationStyle.Navigation; }
		}
		#endregion

		#region IPageStyle implementation


		public void LayoutForNavigationBar(double barHeight, bool animate, double msecs)
		{
			// Assumes Content is a Layout so that its Padding can be changed.
			Layout layoutView = (Layout)Content;

			double currentTopPadding = layoutView.Padding.Top;

			if (animate)
			{
				if (currentTopPadding != barHeight)
				{
					// Interpolates the top padding from its starting value toward barHeight:
					// starting at 0 with a bar of 64, time 0.5 gives 32.
					Animation a = new Animation((double time) =>
					{
						layoutView.Padding = new Thickness(layoutView.Padding.Left, ((barHeight - currentTopPadding) * time + currentTopPadding), layoutView.Padding.Right, layoutView.Padding.Bottom);
					}, 0, 1);
					// The animation runs on layoutView under the name "store-padding" for msecs
					// milliseconds, using sine in-out easing.
					a.Commit(layoutView, "store-padding", rate: 1000, length: (uint)msecs, easing: Easing.SinInOut, finished: (double d, bool b) => { });
				}
			}
			else
			{
				// Without animation, the top padding jumps straight to the bar height and the
				// other sides are kept.
				layoutView.Padding = new Thickness(layoutView.Padding.Left, barHeight, layoutView.Padding.Right, layoutView.Padding.Bottom);
			}
		}
		#endregion

		#region IPageAppearing implementation

		public void PageWasHidden()
		{
		}

		public void PageWasShown()
		{
			// Runs the same empty-stack check and load when the page is shown through the
			// navigation interface.
			OnAppearing();
		}


		public void PageWillBeHidden()
		{
		}

		public void PageWillBeShown()
		{
		}


		#endregion

		#region IDrilldown implementation
		public void Navigate(PushNavigationAction navMessage)
		{

		}
		#endregion
	}
}
