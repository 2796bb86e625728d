using System;
using System.Collections.Generic;
using System.Linq;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// The app's navigation host. Its Content is one AbsoluteLayout that holds, bottom to top, the
	/// current navigation page's content, the navigation bar, the modal container (a ModalHeader
	/// over the top modal page's content) and, while one is open, the drawer.
	/// Navigation pages are pushed and popped on a stack that starts at the root page; modal pages
	/// stack in a ModalNavStack, with the header's back button shown from the second page on.
	/// </summary>
	public class NavigationManagerPage : ContentPage, IPagePresenter, IModalPresenter
	{
		const uint AnimationMsecs = 250;

		readonly List<INavigationPage> _pages = new List<INavigationPage>();
		readonly HashSet<INavigationPage> _pagesWithoutRightItem = new HashSet<INavigationPage>();
		readonly AbsoluteLayout _root;
		readonly AbsoluteLayout _pageContainer;
		readonly NavigationBar _navigationBar;
		readonly Grid _modalContainer;
		readonly ModalHeader _modalHeader;
		ModalNavStack _modalStack;
		Drawer _drawer;
		IDrawerPage _drawerPage;
		bool _isTransitioning;

		public NavigationManagerPage(INavigationPage rootPage)
		{
			_pageContainer = new AbsoluteLayout();
			Fill(_pageContainer);

			_navigationBar = new NavigationBar { HeightRequest = NavigationBarHeight };
			AbsoluteLayout.SetLayoutFlags(_navigationBar, AbsoluteLayoutFlags.WidthProportional);
			AbsoluteLayout.SetLayoutBounds(_navigationBar, new Rectangle(0, 0, 1, NavigationBarHeight));

			_modalHeader = new ModalHeader { HeightRequest = NavigationBarHeight };
			_modalHeader.GetButton().ClickedHandler = () => DismissModalPage();
			_modalHeader.GetBackButton().ClickedHandler = PopModalPage;
			_modalContainer = new Grid
			{
				IsVisible = false,
				RowSpacing = 0,
				RowDefinitions = { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Star } }
			};
			_modalContainer.Children.Add(_modalHeader, 0, 0);
			Fill(_modalContainer);

			_root = new AbsoluteLayout();
			_root.Children.Add(_pageContainer);
			_root.Children.Add(_navigationBar);
			_root.Children.Add(_modalContainer);
			Content = _root;

			// The root page may style the bar and the modal header from its setter, so both exist
			// before it is attached.
			AttachPage(rootPage);
			_pages.Add(rootPage);
			rootPage.PageWillBeShown();
			_pageContainer.Children.Add(rootPage.NavPageContent);
			Fill(rootPage.NavPageContent);
			SetNavigationBarVisibility(rootPage.ShowsNavigationBar, false);
			_navigationBar.SetItems(rootPage.LeftItem, rootPage.CenterItem, rootPage.RightItem, rootPage.NavigationBarColor, NavigationBarItemAnimation.None, null)();
		}

		#region Chrome

		public virtual double NavigationBarHeight
		{
			get { return 64d; }
		}

		protected virtual string FormatModalTitle(string title)
		{
			return title;
		}

		public NavigationBar GetNavigationBar()
		{
			return _navigationBar;
		}

		public View GetModalContainer()
		{
			return _modalContainer;
		}

		public ModalHeader GetModalHeader()
		{
			return _modalHeader;
		}

		/// <summary>
		/// Slides the bar in or out of view and lays the current page out for the height left.
		/// </summary>
		public void SetNavigationBarVisibility(bool visible, bool animated)
		{
			double from = _navigationBar.TranslationY;
			double to = visible ? 0 : -NavigationBarHeight;
			_navigationBar.InputTransparent = !visible;
			if (animated)
				new Animation(t => _navigationBar.TranslationY = from + (to - from) * t).Commit(_navigationBar, "navigation-bar-visibility", 16, AnimationMsecs, Easing.Linear);
			else
				_navigationBar.TranslationY = to;

			TopPage.LayoutForNavigationBar(visible ? NavigationBarHeight : 0, animated, AnimationMsecs);
		}

		#endregion

		#region Navigation stack

		INavigationPage TopPage
		{
			get { return _pages[_pages.Count - 1]; }
		}

		/// <summary>
		/// The navigation pages from the root up, then the modal pages from the first up.
		/// </summary>
		public IEnumerable<object> AllPages
		{
			get
			{
				var modalPages = _modalStack != null ? _modalStack.Stack : new List<IModalPage>();
				return _pages.Cast<object>().Concat(modalPages).ToList();
			}
		}

		public NavigationManagerPage NavManagerPage
		{
			get { return this; }
		}

		public IModalPresenter ModalPresenter
		{
			get { return this; }
		}

		public AbsoluteLayout RootContainer
		{
			get { return _root; }
		}

		public bool CanPresentPage()
		{
			return !_isTransitioning;
		}

		/// <summary>
		/// Navigation pages are pushed; modal and modal-navigation pages go on the modal stack. An
		/// open drawer is closed first.
		/// </summary>
		public void PresentPage(IPresentationStyle page)
		{
			if (page == null)
				return;

			CloseDrawer(false, null);

			var navigationPage = page as INavigationPage;
			if (page.PreferredPresentationStyle == PresentationStyle.Navigation && navigationPage != null)
				PushPage(navigationPage, true);
			else if (page is IModalPage)
				PresentModalPage((IModalPage)page);
			else if (navigationPage != null)
				PushPage(navigationPage, true);
		}

		/// <summary>
		/// Pushes the page over the current one; with showNextButton false its right item is left
		/// out of the bar.
		/// </summary>
		public void PushPage(INavigationPage page, bool showNextButton)
		{
			var current = TopPage;
			AttachPage(page);
			if (!showNextButton)
				_pagesWithoutRightItem.Add(page);
			_pages.Add(page);
			Transition(current, page, NavigationBarItemAnimation.Push, true, null);
		}

		/// <summary>
		/// Pops the top page; the root page stays.
		/// </summary>
		public void PopPage(bool animated)
		{
			if (_pages.Count < 2)
				return;

			var current = TopPage;
			_pages.Remove(current);
			_pagesWithoutRightItem.Remove(current);
			Transition(current, TopPage, NavigationBarItemAnimation.Pop, animated, null);
		}

		public void PopToRoot(bool animated)
		{
			PopToRoot(animated, null);
		}

		/// <summary>
		/// Closes the drawer and the modal pages and pops back to the root page; onFinish runs once
		/// the root page is shown.
		/// </summary>
		public void PopToRoot(bool animated, Action onFinish)
		{
			CloseDrawer(false, null);
			CloseModal(false, null);

			if (_pages.Count < 2)
			{
				if (onFinish != null)
					onFinish();
				return;
			}

			var current = TopPage;
			_pages.RemoveRange(1, _pages.Count - 1);
			_pagesWithoutRightItem.Clear();
			Transition(current, TopPage, NavigationBarItemAnimation.Pop, animated, onFinish);
		}

		/// <summary>
		/// The device back button: closes the drawer, else steps back in the modal pages, else pops
		/// a page. False when there was nothing to go back from.
		/// </summary>
		public bool Back()
		{
			if (_drawer != null)
				DismissDrawer();
			else if (_modalStack != null && _modalStack.Stack.Count > 1)
				PopModalPage();
			else if (_modalStack != null)
				DismissModalPage();
			else if (_pages.Count > 1)
				PopPage(true);
			else
				return false;

			return true;
		}

		void Transition(INavigationPage from, INavigationPage to, NavigationBarItemAnimation style, bool animated, Action onFinish)
		{
			View fromContent = from.NavPageContent;
			View toContent = to.NavPageContent;

			from.PageWillBeHidden();
			to.PageWillBeShown();
			_pageContainer.Children.Add(toContent);
			Fill(toContent);
			SetNavigationBarVisibility(to.ShowsNavigationBar, animated);

			Animation transition = null;
			if (animated)
			{
				// Push brings the new page in from the right, pop from the left.
				double width = Width > 0 ? Width : 0;
				double sign = style == NavigationBarItemAnimation.Push ? 1 : -1;
				transition = new Animation();
				transition.Add(0, 1, new Animation(t => {
					toContent.TranslationX = sign * width * (1 - t);
					fromContent.TranslationX = -sign * width * t;
				}));
			}
			var rightItem = _pagesWithoutRightItem.Contains(to) ? null : to.RightItem;
			var finishBar = _navigationBar.SetItems(to.LeftItem, to.CenterItem, rightItem, to.NavigationBarColor, animated ? style : NavigationBarItemAnimation.None, transition);

			RunTransition("navigation-transition", transition, () => {
				_pageContainer.Children.Remove(fromContent);
				fromContent.TranslationX = 0;
				toContent.TranslationX = 0;
				finishBar();
				from.PageWasHidden();
				to.PageWasShown();
				if (onFinish != null)
					onFinish();
			});
		}

		#endregion

		#region Modal pages

		public bool IsPresentingModalPage()
		{
			return _modalStack != null;
		}

		/// <summary>
		/// Opens the modal container with the page, or stacks the page over the modal on screen.
		/// </summary>
		public void PresentModalPage(IModalPage page)
		{
			if (page == null || !page.ShouldPresent(this))
				return;

			page.PresentingPage = this;
			AttachPage(page);

			var previous = _modalStack != null ? _modalStack.TopPage : null;
			// The first modal page covers the page on top of the navigation stack.
			var covered = previous == null ? TopPage : null;
			if (previous == null)
			{
				covered.PageWillBeHidden();
				_modalStack = new ModalNavStack(page);
			}
			else
			{
				previous.PageWillBeHidden();
				_modalStack.Stack.Add(page);
			}
			page.PageWillBeShown();
			ShowTopModalPage(previous);

			Animation transition = null;
			if (previous == null)
			{
				_modalContainer.Opacity = 0;
				_modalContainer.IsVisible = true;
				transition = new Animation(t => _modalContainer.Opacity = t);
			}
			RunTransition("modal-transition", transition, () => {
				if (previous != null)
					previous.PageWasHidden();
				else
					covered.PageWasHidden();
				page.PageWasShown();
			});
		}

		public void DismissModalPage()
		{
			DismissModalPage(null);
		}

		/// <summary>
		/// Closes all the modal pages once the top one agrees (ShouldDismiss); onCompletion runs
		/// after they are hidden. Does nothing when no modal is on screen.
		/// </summary>
		public async void DismissModalPage(Action onCompletion)
		{
			var stack = _modalStack;
			if (stack == null || !await stack.TopPage.ShouldDismiss(this) || stack != _modalStack)
				return;

			CloseModal(true, onCompletion);
		}

		/// <summary>
		/// The header's back button: returns to the modal page below the top one.
		/// </summary>
		async void PopModalPage()
		{
			var stack = _modalStack;
			if (stack == null || stack.Stack.Count < 2 || !await stack.TopPage.ShouldDismiss(this) || stack != _modalStack)
				return;

			var hidden = stack.TopPage;
			hidden.PageWillBeHidden();
			stack.PopTopPage();
			stack.TopPage.PageWillBeShown();
			ShowTopModalPage(hidden);
			hidden.PageWasHidden();
			stack.TopPage.PageWasShown();
		}

		void ShowTopModalPage(IModalPage hidden)
		{
			if (hidden != null)
				_modalContainer.Children.Remove(hidden.ModalContent);

			var top = _modalStack.TopPage;
			_modalContainer.Children.Add(top.ModalContent, 0, 1);
			var page = top as Page;
			_modalHeader.HeaderText = FormatModalTitle(page != null ? page.Title : null);
			_modalHeader.GetBackButton().IsVisible = _modalStack.Stack.Count > 1;
			_modalHeader.GetButton().IsVisible = top.ShowCloseButton;
		}

		void CloseModal(bool animated, Action onCompletion)
		{
			var stack = _modalStack;
			if (stack == null)
				return;

			_modalStack = null;
			foreach (var page in stack.Stack)
				page.PageWillBeHidden();
			var uncovered = TopPage;
			uncovered.PageWillBeShown();

			RunTransition("modal-transition", animated ? new Animation(t => _modalContainer.Opacity = 1 - t) : null, () => {
				_modalContainer.Children.Remove(stack.TopPage.ModalContent);
				if (_modalStack == null)
					_modalContainer.IsVisible = false;
				foreach (var page in stack.Stack)
					page.PageWasHidden();
				uncovered.PageWasShown();
				if (onCompletion != null)
					onCompletion();
			});
		}

		#endregion

		#region Drawer

		/// <summary>
		/// Slides the drawer page in from the left over everything else; onFinish runs once it is
		/// in place. Ignored while a drawer is open.
		/// </summary>
		public void PresentDrawer(IDrawerPage page, Action onFinish = null)
		{
			if (page == null || _drawer != null)
				return;

			page.PagePresenter = this;
			var drawer = new Drawer { PagePresenter = this };
			drawer.SetContent(page);
			Fill(drawer);
			_drawer = drawer;
			_drawerPage = page;
			_root.Children.Add(drawer);
			page.PageWillBeShown();

			double width = Width > 0 ? Width : 0;
			drawer.TranslationX = -width;
			RunTransition("drawer-transition", new Animation(t => drawer.TranslationX = -width * (1 - t)), () => {
				page.PageWasShown();
				if (onFinish != null)
					onFinish();
			});
		}

		/// <summary>
		/// Slides the open drawer out; onFinish runs once it is gone. Does nothing when no drawer
		/// is open.
		/// </summary>
		public void DismissDrawer(Action onFinish = null)
		{
			CloseDrawer(true, onFinish);
		}

		void CloseDrawer(bool animated, Action onFinish)
		{
			var drawer = _drawer;
			var page = _drawerPage;
			if (drawer == null)
				return;

			_drawer = null;
			_drawerPage = null;
			page.PageWillBeHidden();

			double width = Width > 0 ? Width : 0;
			RunTransition("drawer-transition", animated ? new Animation(t => drawer.TranslationX = -width * t) : null, () => {
				_root.Children.Remove(drawer);
				page.PageWasHidden();
				if (onFinish != null)
					onFinish();
			});
		}

		#endregion

		/// <summary>
		/// The root page (or the page on top) is shown once the host itself appears.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			TopPage.PageWasShown();
		}

		void AttachPage(object page)
		{
			var navigationPage = page as INavigationPage;
			if (navigationPage != null)
				navigationPage.NavigationManagerPage = this;
			var consumer = page as IPagePresenterConsumer;
			if (consumer != null)
				consumer.PagePresenter = this;
		}

		void RunTransition(string name, Animation transition, Action finished)
		{
			_isTransitioning = true;
			Action done = () => {
				_isTransitioning = false;
				finished();
			};

			if (transition == null)
				done();
			else
				transition.Commit(this, name, 16, AnimationMsecs, Easing.Linear, (v, canceled) => done());
		}

		static void Fill(View view)
		{
			AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
		}
	}
}
