/*
 * A navigation bar that shows up to three views (left, center and right) inside the Container
 * layout and swaps them in or out, with or without animation, while also changing its background
 * color. SetItems takes the new items, a style and an optional parent Animation. When it animates,
 * it adds child animations to that Animation and returns an Action that the caller runs once the
 * animation ends. That Action removes the old views and stores the new ones in the item fields.
 * Without animation it swaps the items at once and returns an empty Action. The four frame helpers
 * compute each item's position from its measured size, the bar's Width and Height, and Margin, and
 * LayoutChildren reuses them for the stored items.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms;
using ElteVan.Domain;

namespace ElteVan.GUI.Views
{
	
	public partial class NavigationBar : ContentView
	{
		/// <summary>
		/// Stays null until GetDefaultBackgroundColor first reads it or SetDefaultBackgroundColor
		/// sets it; SetItems falls back to this color when it is given none.
		/// </summary>
		Color? _defaultBackgroundColor;

		/// <summary>
		/// These hold the stored items. During an animated SetItems they still hold the old items
		/// until the returned Action runs, so LayoutChildren keeps placing the old views in the
		/// meantime.
		/// </summary>
		View _leftItem;
		View _centerItem;
		View _rightItem;

		/// <summary>
		/// Zero means "not set"; the getter replaces it with 250.
		/// </summary>
		uint _animationDurationMsec = 0;
		/// <summary>
		/// default(Thickness) works as a "not set" marker that the Margin getter fills in. Writing
		/// this public field directly skips the setter's platform offsets and item resizing.
		/// </summary>
		public Thickness _margin = default(Thickness);

		public NavigationBar ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// The first call captures whatever BackgroundColor is at that moment. Colors applied later
		/// by SetItems do not change this cached value.
		/// </summary>
		public Color GetDefaultBackgroundColor()
		{
			if (!_defaultBackgroundColor.HasValue)
			{
				_defaultBackgroundColor = this.BackgroundColor;
			}
			return _defaultBackgroundColor.Value;
		}
		public void SetDefaultBackgroundColor(Color color) { _defaultBackgroundColor = color; }

		// PUBLIC PROPERTIES

		public View LeftItem { get { return _leftItem; } }
		public View CenterItem { get { return _centerItem; } }
		public View RightItem { get { return _rightItem; } }

		/// <summary>
		/// The getter writes 250 back into the field when it is zero, so setting 0 gives 250 on the
		/// next read.
		/// </summary>
		public uint AnimationDurationMsec
		{
			set { _animationDurationMsec = value; }
			get {
				if (_animationDurationMsec == 0)
				{
					_animationDurationMsec = 250;
				}
				return _animationDurationMsec;
			}
		}

		/// <summary>
		/// Device.OnPlatform takes its arguments in the order iOS, Android, WinPhone. With no value
		/// set, the getter yields left 5, top 25 on iOS or 5 elsewhere, right 5, bottom 5.
		/// </summary>
		public Thickness Margin
		{
			get
			{
				if (_margin == default(Thickness))
				{
					_margin = new Thickness(5.0, Device.OnPlatform<double>(25, 5, 5), 5, 5);
				}
				return _margin;
			}
			set
			{
				// The stored value is the given value plus a platform offset. On iOS the top gets
				// +20. On Android and WinPhone the top and bottom each get +10. For example,
				// setting Thickness(5) stores (5,25,5,5) on iOS and (5,15,5,15) on Android.
				_margin = new Thickness(value.Left,
				                        Device.OnPlatform<double>(value.Top + 20, value.Top + 10, value.Top + 10),
				                        value.Right,
				                        Device.OnPlatform<double>(value.Bottom, value.Bottom + 10, value.Bottom + 10));
				// The left and right items become squares that fill the height inside the margins.
				// For example, HeightRequest 64 with top 25 and bottom 5 gives 34 by 34.
				var buttonDim = HeightRequest - _margin.Top - _margin.Bottom;
				if (_leftItem != null)
				{
					_leftItem.WidthRequest = buttonDim;
					_leftItem.HeightRequest = buttonDim;
				}
				if (_rightItem != null)
				{
					_rightItem.WidthRequest = buttonDim;
					_rightItem.HeightRequest = buttonDim;
				}
				// Forces LayoutChildren to recompute the item bounds against the new margin.
				ForceLayout();
			}
		}

		// REARRANGING ELEMENTS

		private static Rectangle FrameAtTime(Rectangle begin, Rectangle end, double time)
		{
			// Linear interpolation: time 0 gives begin and time 1 gives end. For example, X going
			// from 5 to -40 is -17.5 at time 0.5.
			return new Rectangle(time * (end.X - begin.X) + begin.X,
			                     time * (end.Y - begin.Y) + begin.Y,
			                     time * (end.Width - begin.Width) + begin.Width,
			                     time * (end.Height - begin.Height) + begin.Height);
		}

		/// <summary>
		/// Each slot compares the current and new view by reference, so passing the same view again
		/// leaves that slot untouched. A null color means the default background color.
		/// </summary>
		public Action SetItems(View leftItem, View centerItem, View rightItem, Color? color, NavigationBarItemAnimation animationStyle, Animation transition)
		{
			var currentLeftItem = _leftItem;
			var newLeftItem = leftItem;
			// New views start fully transparent so they do not show at full opacity before their
			// animation starts. The non-animated path sets opacity back to 1.
			if (newLeftItem != null && newLeftItem != currentLeftItem) 
			{ 
				newLeftItem.Opacity = 0; 
			}

			var currentCenterItem = _centerItem;
			var newCenterItem = centerItem;
			if (newCenterItem != null && newCenterItem != currentCenterItem) 
			{ 
				newCenterItem.Opacity = 0; 
			}

			var currentRightItem = _rightItem;
			var newRightItem = rightItem;
			if (newRightItem != null && newRightItem != currentRightItem) 
			{ 
				newRightItem.Opacity = 0; 
			}
		
			// The Push, Pop and Fade branches animate only when transition is non-null. Any other
			// case, including None with a transition, swaps the view immediately.
			if (currentLeftItem != newLeftItem)
			{
				if (animationStyle == NavigationBarItemAnimation.Push && transition != null)
				{
					// outgoing left item moves out to the left
					if (currentLeftItem != null)
					{
						var currentRect = FrameToPositionItemForLeftPosition(currentLeftItem);
						var targetRect = FrameToPositionOutOfViewLeft(currentLeftItem);
						// Add(0, 1, ...) runs each child animation over the whole duration of the
						// parent transition.
						transition.Add(0, 1, new Animation(time => {
							currentLeftItem.Layout(FrameAtTime(currentRect, targetRect, time));
							currentLeftItem.Opacity = 1 - time;
						},0, 1));
					}
					// new left item comes in from the center
					if (newLeftItem != null)
					{
						// The view is added to Container before it is measured and laid out by the
						// animation callbacks.
						Container.Children.Add(newLeftItem);
						var currentRect = FrameToCenterItemInBar(newLeftItem);
						var targetRect = FrameToPositionItemForLeftPosition(newLeftItem);
						transition.Add(0, 1, new Animation(time => {
							newLeftItem.Layout(FrameAtTime(currentRect, targetRect, time));
							newLeftItem.Opacity = time;
						},0, 1));
					}
				}
				else if (animationStyle == NavigationBarItemAnimation.Pop && transition != null)
				{
					// outgoing left item moves to the center
					if (currentLeftItem != null)
					{
						var currentRect = FrameToPositionItemForLeftPosition(currentLeftItem);
						var targetRect = FrameToCenterItemInBar(currentLeftItem);
						transition.Add(0, 1, new Animation(time => {
							currentLeftItem.Layout(FrameAtTime(currentRect, targetRect, time));
							currentLeftItem.Opacity = 1 - time;
						},0, 1));
					}
					// new left item comes in from the left
					if (newLeftItem != null)
					{
						Container.Children.Add(newLeftItem);
						var currentRect = FrameToPositionOutOfViewLeft(newLeftItem);
						var targetRect = FrameToPositionItemForLeftPosition(newLeftItem);
						transition.Add(0, 1, new Animation(time => {
							newLeftItem.Layout(FrameAtTime(currentRect, targetRect, time));
							newLeftItem.Opacity = time;
						},0, 1));
					}
				}
				else if (animationStyle == NavigationBarItemAnimation.Fade && transition != null)
				{
					// outgoing left item fades out
					if (currentLeftItem != null)
					{
						var currentLeftItemFrame = FrameToPositionItemForLeftPosition(currentLeftItem);
						transition.Add(0, 1, new Animation(time => {
							currentLeftItem.Opacity = 1 - time;
							currentLeftItem.Layout(currentLeftItemFrame);
						},0, 1));
					}
					// new left item fades in
					if (newLeftItem != null)
					{
						Container.Children.Add(newLeftItem);
						// The view is placed at its final frame at once, so fading it in does not
						// move it.
						var newLeftItemFrame = FrameToPositionItemForLeftPosition(newLeftItem);
						{
							newLeftItem.Layout(newLeftItemFrame);
							newLeftItem.Opacity = 0;
						}
						transition.Add(0, 1, new Animation(time => {
							newLeftItem.Opacity = time;
							newLeftItem.Layout(newLeftItemFrame);
						},0, 1));
					}
				}
				else
				{
					// With an immediate swap the field is updated here rather than by the returned
					// Action. ForceLayout lets LayoutChildren place the new view.
					if (currentLeftItem != null)
					{
						Container.Children.Remove(currentLeftItem);
						_leftItem = null;
					}
					if (newLeftItem != null)
					{
						newLeftItem.Opacity = 1;
						Container.Children.Add(newLeftItem);
						_leftItem = newLeftItem;
						this.ForceLayout();
					}
				}
			}

			if (currentCenterItem != newCenterItem)
			{
				if (animationStyle == NavigationBarItemAnimation.Push && transition != null)
				{
					// outgoing center item moves out to the left
					if (currentCenterItem != null)
					{
						var currentRect = FrameToCenterItemInBar(currentCenterItem);
						var targetRect = FrameToPositionOutOfViewLeft(currentCenterItem);
						transition.Add(0, 1, new Animation(time => {
							currentCenterItem.Layout(FrameAtTime(currentRect, targetRect, time));
							currentCenterItem.Opacity = 1 - time;
						},0, 1));
					}
					// new center item comes in from the right
					if (newCenterItem != null)
					{
						Container.Children.Add(newCenterItem);
						var currentRect = FrameToPositionOutOfViewRight(newCenterItem);
						var targetRect = FrameToCenterItemInBar(newCenterItem);
						transition.Add(0, 1, new Animation(time => {
							newCenterItem.Layout(FrameAtTime(currentRect, targetRect, time));
							newCenterItem.Opacity = time;
						},0, 1));
					}
				}
				else if (animationStyle == NavigationBarItemAnimation.Pop && transition != null)
				{
					// outgoing center item moves out to the right
					if (currentCenterItem != null)
					{
						var currentRect = FrameToCenterItemInBar(currentCenterItem);
						var targetRect = FrameToPositionOutOfViewRight(currentCenterItem);
						transition.Add(0, 1, new Animation(time => {
							currentCenterItem.Layout(FrameAtTime(currentRect, targetRect, time));
							currentCenterItem.Opacity = 1 - time;
						},0, 1));
					}
					// new center item comes in from the left
					if (newCenterItem != null)
					{
						Container.Children.Add(newCenterItem);
						var currentRect = FrameToPositionOutOfViewLeft(newCenterItem);
						var targetRect = FrameToCenterItemInBar(newCenterItem);
						transition.Add(0, 1, new Animation(time => {
							newCenterItem.Layout(FrameAtTime(currentRect, targetRect, time));
							newCenterItem.Opacity = time;
						},0, 1));
					}
				}
				else if (animationStyle == NavigationBarItemAnimation.Fade && transition != null)
				{
					// outgoing center item fades out
					if (currentCenterItem != null)
					{
						var currentCenterItemFrame = FrameToCenterItemInBar(currentCenterItem);
						transition.Add(0, 1, new Animation(time => {
							currentCenterItem.Opacity = 1 - time;
							currentCenterItem.Layout(currentCenterItemFrame);
						}, 0, 1));
					}
					// new center item fades in
					if (newCenterItem != null)
					{
						Container.Children.Add(newCenterItem);
						var newCenterItemFrame = FrameToCenterItemInBar(newCenterItem);
						{
							newCenterItem.Layout(newCenterItemFrame);
							newCenterItem.Opacity = 0;
						}
						transition.Add(0, 1, new Animation(time => {
							newCenterItem.Opacity = time;
							newCenterItem.Layout(newCenterItemFrame);
						},0, 1));
					}
				}
				else
				{
					if (currentCenterItem != null)
					{
						Container.Children.Remove(currentCenterItem);
						_centerItem = null;
					}
					if (newCenterItem != null)
					{
						newCenterItem.Opacity = 1;
						Container.Children.Add(newCenterItem);
						_centerItem = newCenterItem;
						this.ForceLayout();
					}
				}
			}
			if (currentRightItem != newRightItem)
			{
				// The right slot fades for every animated style, and it never slides.
				if (animationStyle != NavigationBarItemAnimation.None && transition != null) 
				{ //NOTE: Pop/Push are mutually exclusive with Fade because we can only have one forward and one backward button.
				  // outgoing right item fades out
					if (currentRightItem != null)
					{
						// The outgoing right view only fades, and its frame is not re-laid out
						// during the transition.
						transition.Add(0, 1, new Animation(time => currentRightItem.Opacity = 1 - time,0, 1));
					}
					// new right item fades in
					if (newRightItem != null)
					{
						Container.Children.Add(newRightItem);
						var newRightItemFrame = FrameToPositionItemForRightPosition(newRightItem);
						{
							newRightItem.Layout(newRightItemFrame);
							newRightItem.Opacity = 0;
						}
						transition.Add(0, 1, new Animation(time => {
							newRightItem.Opacity = time;
							newRightItem.Layout(newRightItemFrame);
						},0, 1));
					}
				}
				else
				{
					if (currentRightItem != null)
					{
						Container.Children.Remove(currentRightItem);
						_rightItem = null;
					}
					if (newRightItem != null)
					{
						newRightItem.Opacity = 1;
						Container.Children.Add(newRightItem);
						_rightItem = newRightItem;
						this.ForceLayout();
					}
				}
			}

			// Change the color of the nav bar (and the message to the main window to change the background color)
			var targetColor = color.HasValue ? color.Value : GetDefaultBackgroundColor();
			// The starting color is sampled once here, so each animation frame interpolates from
			// this fixed start, not from the color of the previous frame.
			var currentColor = BackgroundColor;
			if (transition != null)
			{
				// Each channel, alpha included, is interpolated on the same time value. The
				// separator's opacity follows alpha, so a transparent bar hides it. For example,
				// going from (0,0,0,1) to (1,1,1,0) gives (0.5,0.5,0.5,0.5) and separator opacity
				// 0.5 at time 0.5.
				transition.Add(0, 1, new Animation(time => {
					//NOTE: We must change all of the color components simultaneously to avoid "flashing" the nav bar from one 
					//color to the next; so if all of the color components are not just so, we could see changes that 
					//aren't visually appealing. For example, if the new color components are R=1, G=0.5, B=0.1, A=0, 
					//and all of them were changing, then we would see a flash of exactly the nav bar color on createCouponPage
					// when all go through 50% of their course (a color with R=0.5, G=0.25, B=0.05, A=0).
					double newR = (targetColor.R - currentColor.R) * time + currentColor.R;
					double newG = (targetColor.G - currentColor.G) * time + currentColor.G;
					double newB = (targetColor.B - currentColor.B) * time + currentColor.B;
					double newA = (targetColor.A - currentColor.A) * time + currentColor.A;
					Color color2 = new Color(newR, newG, newB, newA);
					BackgroundColor = color2;
					Separator.Opacity = color2.A;
				},0, 1));
			}
			else
			{
				BackgroundColor = targetColor;
				Separator.Opacity = targetColor.A;
			}
			// Subscribers get the final target color right away, even when the bar is still
			// animating toward it.
			MessagingCenter.Send<object, Color>(this, Constants.HeaderColorChanged, targetColor);
			// An Action that does the cleanup is returned only in the animated case; callers
			// should run it after the transition finishes. With transition non-null but style
			// None, the items were already swapped immediately, and only the color animates.
			if (animationStyle != NavigationBarItemAnimation.None && transition != null)
			{
				// Animation must be synchronized with the 
				// Forms animation that moves the page contents left or right
				return () =>
				{
					// delete all of the old items
					if (currentLeftItem != null && currentLeftItem != newLeftItem)
						Container.Children.Remove(currentLeftItem);
					// A view that stays in the same slot is the same reference, so it is not
					// removed.
					if (currentCenterItem != null && currentCenterItem != newCenterItem)
						Container.Children.Remove(currentCenterItem);
					if (currentRightItem != null && currentRightItem != newRightItem)
						Container.Children.Remove(currentRightItem);
					
					// now the current items are the new items
					_leftItem = newLeftItem;
					_centerItem = newCenterItem;
					_rightItem = newRightItem;
					
					// LayoutChildren now sets absolute-layout bounds for the stored items, which
					// replace the frames set by hand during the animation.
					this.ForceLayout();
				};
			}
			else
			{
				return () => { };
			}
		}

		Rectangle FrameToPositionOutOfViewLeft(View item)
		{
			// Each frame helper measures the view against the bar's Width and the content height,
			// then centers it vertically between the top and bottom margins. For example, Height
			// 64, margins 25 and 5, and item height 20 give y = ((64-30)-20)/2+25 = 32.
			double constraintHeight = HeightAvailableForContent();
			var idealSize = item.Measure(this.Width, constraintHeight);
			// x is minus the width, so the view's right edge sits at 0, just off the left side.
			var x = -1 * idealSize.Request.Width;
			var y = ((Height - Margin.Top - Margin.Bottom) - idealSize.Request.Height) / 2 + Margin.Top;
			return new Rectangle(x, y, idealSize.Request.Width, idealSize.Request.Height);
		}
		Rectangle FrameToPositionItemForLeftPosition(View item)
		{
			double constraintHeight = HeightAvailableForContent();
			var idealSize = item.Measure(this.Width, constraintHeight);
			// With the default margin the left view starts 5 units from the bar's left edge.
			var x = Margin.Left;
			var y = ((Height - Margin.Top - Margin.Bottom) - idealSize.Request.Height) / 2 + Margin.Top;
			return new Rectangle(x, y, idealSize.Request.Width, idealSize.Request.Height);
		}
		Rectangle FrameToCenterItemInBar(View item)
		{
			double constraintHeight = HeightAvailableForContent();
			var idealSize = item.Measure(this.Width, constraintHeight);
			// Horizontal centering inside the margins. For example, Width 320, margins 5 and 5,
			// and item width 100 give x = (310-100)/2+5 = 110.
			var x = ((this.Width - Margin.Left - Margin.Right) - idealSize.Request.Width) / 2 + Margin.Left;
			var y = ((Height - Margin.Top - Margin.Bottom) - idealSize.Request.Height) / 2 + Margin.Top;
			return new Rectangle(x, y, idealSize.Request.Width, idealSize.Request.Height);
		}
		Rectangle FrameToPositionItemForRightPosition(View item)
		{
			double constraintHeight = HeightAvailableForContent();
			var idealSize = item.Measure(this.Width, constraintHeight);
			// The right edge lines up with the right margin. For example, 320-5-30 gives x = 285
			// for a 30-wide view.
			var x = Width - Margin.Right - idealSize.Request.Width;
			var y = ((Height - Margin.Top - Margin.Bottom) - idealSize.Request.Height) / 2 + Margin.Top;
			return new Rectangle(x, y, idealSize.Request.Width, idealSize.Request.Height);
		}
		Rectangle FrameToPositionOutOfViewRight(View item)
		{
			double constraintHeight = HeightAvailableForContent();
			var idealSize = item.Measure(this.Width, constraintHeight);
			// x equals Width, so the view starts just past the right edge.
			var x = Width;
			var y = ((Height - Margin.Top - Margin.Bottom) - idealSize.Request.Height) / 2 + Margin.Top;
			return new Rectangle(x, y, idealSize.Request.Width, idealSize.Request.Height);
		}

		/// <summary>
		/// Only the stored items get bounds here. Views still being animated in are not stored yet
		/// and are placed by the Layout calls in the animation callbacks.
		/// </summary>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);
			if (LeftItem != null) 
				AbsoluteLayout.SetLayoutBounds(LeftItem, FrameToPositionItemForLeftPosition(LeftItem));
			if (CenterItem != null) 
				AbsoluteLayout.SetLayoutBounds(CenterItem, FrameToCenterItemInBar(CenterItem));
			if (_rightItem != null) 
				AbsoluteLayout.SetLayoutBounds(RightItem, FrameToPositionItemForRightPosition(RightItem));			
			// The separator runs across the full width along the bottom edge, with a thickness of
			// its HeightRequest.
			AbsoluteLayout.SetLayoutBounds(Separator, new Rectangle(0, height - Separator.HeightRequest, width, Separator.HeightRequest));
		}

		/// <summary>
		/// Uses HeightRequest rather than the laid-out Height. Reading Margin here may fill in the
		/// platform default margin.
		/// </summary>
		public double HeightAvailableForContent() { return HeightRequest - Margin.Top - Margin.Bottom; }
	}
}
