/*
 * Builds a side drawer on an AbsoluteLayout from a content area, a transparent close button beside
 * it and a thin gradient separator at their boundary. The children are added in the constructor in
 * that order, so later ones draw above earlier ones and the separator sits over the content's
 * edge. Tapping the close button asks the assigned page presenter to dismiss the drawer.
 */
using Xamarin.Forms;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Views
{
	public class Drawer : AbsoluteLayout, IPagePresenterConsumer
	{
		private View _rightSeparator;
		private Button _closeButton;
		private AbsoluteLayout _contentContainer;

		public Drawer()
		{
			CloseButtonWidth = 50;
			Direction = DrawerDirection.Left;

			Children.Add(CloseButton);
			Children.Add(ContentContainer);
			Children.Add(RightSeparator);
		}

		protected View RightSeparator
		{
			get
			{
				if (_rightSeparator == null)
				{
					_rightSeparator = new Image { Source = ImageSource.FromFile("gradientRIGHT.png"), Aspect = Aspect.Fill };
				}

				return _rightSeparator;
			}
		}

		public double CloseButtonWidth { get; set; }

		public DrawerDirection Direction { get; set; }

		public Button CloseButton
		{
			get
			{
				if (_closeButton == null)
				{
					_closeButton = new Button();
					_closeButton.BackgroundColor = Color.Transparent;
					_closeButton.Clicked += (sender, e) =>
					{
						if (PagePresenter != null) PagePresenter.DismissDrawer();
					};
				}

				return _closeButton;
			}
		}

		public AbsoluteLayout ContentContainer
		{
			get
			{
				if (_contentContainer == null)
				{
					_contentContainer = new AbsoluteLayout();
					_contentContainer.BackgroundColor = Color.Black;
				}

				return _contentContainer;
			}
		}


		public IPagePresenter PagePresenter { get; set; }

		/// <summary>
		/// Stretches the page's content to fill the container using proportional bounds; each call
		/// adds another child, stacked above the earlier ones.
		/// </summary>
		public void SetContent(IDrawerPage page)
		{
			AbsoluteLayout.SetLayoutFlags(page.Content, AbsoluteLayoutFlags.All);
			AbsoluteLayout.SetLayoutBounds(page.Content, new Rectangle(0, 0, 1, 1));

			ContentContainer.Children.Add(page.Content);
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);

			// Bounds are set only for the Left direction: with width 320 and a 50-wide button, the
			// content spans 0–270, the button 270–320, and the 7-wide separator 263–270.
			if (Direction == DrawerDirection.Left)
			{
				AbsoluteLayout.SetLayoutBounds(ContentContainer, new Rectangle(0, 0, width - CloseButtonWidth, height));
				AbsoluteLayout.SetLayoutBounds(CloseButton, new Rectangle(width - CloseButtonWidth, 0, CloseButtonWidth, height));

				AbsoluteLayout.SetLayoutBounds(RightSeparator, new Rectangle(width - CloseButtonWidth - 7, 0, 7, height));
			}
		}
	}
}
