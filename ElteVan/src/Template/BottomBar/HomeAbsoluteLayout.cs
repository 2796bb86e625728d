/*
 * Keeps a scroll view above a bottom MoreBar and slides that bar to the top to reveal MoreContent.
 * LayoutChildren places the children for the settled state. AnimateMoreBarLayout adds the slide to
 * a caller's animation and returns an action that finishes the swap. MoreBarMinimized is read as
 * the state being moved to, so it must be set before calling. The returned action attaches or
 * removes the More page's content. It then forces layout, so the bounds set here replace the
 * positions written frame by frame.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;


using ElteVan.GUI;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;

using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Services.Implementations;

namespace ElteVan.Template.BottomBar
{
	public class HomeAbsoluteLayout : AbsoluteLayout, IMoreBarLayout
	{
		public HomeAbsoluteLayout ()
		{

		}

		/// <summary>
		/// MoreBar, ScrollView and MoreContent are dereferenced in LayoutChildren, so they must be
		/// set before the first layout pass.
		/// </summary>
		public MoreBar MoreBar { get; set; }
		public ScrollView ScrollView { get; set; }
		public ContentPage MorePage { get; set; }
		public AbsoluteLayout MoreContent { get; set; }

		public INavigationPage RootPage { get; set; }

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			AbsoluteLayout.SetLayoutBounds (ScrollView, new Rectangle(0,0,width,height-MoreBar.HeightRequest));

			if(MoreBar.MoreBarMinimized)
			{
				AbsoluteLayout.SetLayoutBounds (MoreBar, new Rectangle(0,height-MoreBar.HeightRequest,width,MoreBar.HeightRequest));
				// The collapsed content gets zero size at the bottom edge, which keeps it out of
				// view.
				AbsoluteLayout.SetLayoutBounds (MoreContent, new Rectangle(0,height,0,0));
			}
			else
			{
				var yPos = 0.0;


				Device.OnPlatform (() => {
					// Only the first, iOS, action is given, so the 20-point top offset applies on
					// iOS alone.
					yPos = 20;
				});

				AbsoluteLayout.SetLayoutBounds (MoreBar, new Rectangle(0,yPos,width,MoreBar.HeightRequest));
				AbsoluteLayout.SetLayoutBounds (MoreContent, new Rectangle(0,MoreBar.HeightRequest + yPos,width,height-yPos-MoreBar.HeightRequest));
			}
		}

		public Action AnimateMoreBarLayout(Xamarin.Forms.Animation moreBarAnimation)
		{
			double startY = 0.0;
			double endY = this.Height-MoreBar.HeightRequest;


			Device.OnPlatform (() => {
				startY = 20;
			});

			// When expanding, the positions are swapped so the bar travels from the bottom up to
			// startY.
			if(!MoreBar.MoreBarMinimized)
			{
				var tmp = endY;
				endY = startY;
				startY = tmp;

				// A fresh page is created on each expansion and held in MorePage until the
				// completion action runs.
				MorePage = (ContentPage)ViewFactory.GetViewWithType ("MorePage");

				if (MorePage is IPagePresenterConsumer) {
					((IPagePresenterConsumer)MorePage).PagePresenter = MoreBar.PagePresenter;
				}

				if (MorePage is IPageAppearing) {
					((IPageAppearing)MorePage).PageWillBeShown ();
				}

				NavigationManagerPage presenter = MoreBar.PagePresenter as NavigationManagerPage;

				if (presenter != null) {
					presenter.SetNavigationBarVisibility (false, true);
				}
			}
			else
			{
				NavigationManagerPage presenter = MoreBar.PagePresenter as NavigationManagerPage;

				if (presenter != null) {
					// Collapsing restores the navigation bar to the root page's own setting.
					presenter.SetNavigationBarVisibility (RootPage.ShowsNavigationBar, true);
				}

				if (MorePage is IPageAppearing) {
					((IPageAppearing)MorePage).PageWillBeHidden ();
				}
			}

			moreBarAnimation.Add(0.0, 1.0, new Animation(t => {
				// The position is interpolated linearly; a start of 568, an end of 20 and t of 0.5
				// give 294.
				var yPos = (endY - startY) * t + startY;

				this.MoreBar.Layout(new Rectangle(0,yPos,MoreBar.Width,MoreBar.HeightRequest));
				// Children are laid out directly on each frame; LayoutChildren's bounds apply
				// again only at ForceLayout.
				this.MoreContent.Layout(new Rectangle(0,yPos + MoreBar.HeightRequest,this.Width,this.Height-MoreBar.HeightRequest));
			}, 0.0, 1.0, Easing.Linear));

			return () => {
				if(MoreBar.MoreBarMinimized)
				{
					if (MorePage is IPageAppearing) {
						((IPageAppearing)MorePage).PageWasHidden ();
					}

					if (MorePage != null) {
						MoreContent.Children.Remove (MorePage.Content);
					}

					// Clearing the field makes the next expansion build a new page.
					MorePage = null;

					App.LoggerService.WriteMessage("DESTROY MORE PAGE");
				}
				else
				{
					// The content is attached only after the slide, so during the animation
					// MoreContent moves empty.
					MoreContent.Children.Add(MorePage.Content);
					MoreContent.Layout(new Rectangle(0,0,this.Width,this.Height-MoreBar.HeightRequest));

					if (MorePage is IPageAppearing) {
						((IPageAppearing)MorePage).PageWasShown ();
					}
				}

				this.ForceLayout();
			};
		}
	}
}
