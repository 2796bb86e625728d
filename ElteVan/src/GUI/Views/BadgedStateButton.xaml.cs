using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using ElteVan.GUI.Models;
using ElteVan.GUI.Views;
using ElteVan.GUI.Contracts;
using System.Reflection;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// This is a content view that has an attached badge. It has a few convenience methods to add touch input.
	/// </summary>
	[ContentProperty("ContentView")]
	public partial class BadgedStateButton : ContentView
	{
		/// <summary>
		/// Set when a touch begins while Focused, so that a cancelled touch can restore Focused. It
		/// is cleared after every end or cancel.
		/// </summary>
		bool _wasFocused = false;

		public static readonly Color DefaultStandardBackgroundColor = Color.Transparent;
		public static readonly Color DefaultDepressedBackgroundColor = Color.FromHex("#CCFFFFFF");
		public static readonly Color DefaultFocusedBackgroundColor = Color.FromHex("#CCFF0000");
		public static readonly Color DefaultDisabledBackgroundColor = Color.Gray.MultiplyAlpha(0.33);
		List<IControlState> _controlStateItems;

		public BadgedStateButton()
		{
			InitializeComponent();

			// This must follow InitializeComponent, because the radius is stored on
			// RoundedBoxView, which the XAML creates.
			CornerRadius = AppStylesheet.ButtonCornerRoundness;
			// The badge starts hidden. Only the show animation makes it visible again.
			Badge.IsVisible = false;
		}

		public static readonly BindableProperty ContentViewProperty = BindableProperty.Create("ContentView", typeof(View), typeof(BadgedStateButton), new ContentView(), BindingMode.OneWay);
		/// <summary>
		/// Content view to be displayed in the background.
		/// </summary>
		/// <value>The content view.</value>
		public View ContentView
		{
			get
			{
				return (View)GetValue(ContentViewProperty);
			}
			set
			{
				SetValue(ContentViewProperty, value);
				// Besides storing the view, the setter adds it to the container (once, and not the
				// default view that all buttons share) and rescans it for IControlState children.
				if (value.Parent == null && value != ContentViewProperty.DefaultValue)
					ContentContainer.Children.Add(value);

				//get all state items for later
				_controlStateItems = StateItemsInContentView();
			}
		}

		public static readonly BindableProperty StandardBackgroundColorProperty = BindableProperty.Create("StandardBackgroundColor", typeof(Color), typeof(BadgedStateButton), DefaultStandardBackgroundColor);
		/// <summary>
		/// Gets or sets the color of the standard background.
		/// </summary>
		/// <value>The color of the standard background.</value>
		public Color StandardBackgroundColor
		{
			get
			{
				return (Color)GetValue(StandardBackgroundColorProperty);
			}
			set
			{
				SetValue(StandardBackgroundColorProperty, value);
			}
		}

		public static readonly BindableProperty FocusedBackgroundColorProperty = BindableProperty.Create("FocusedBackgroundColor", typeof(Color), typeof(BadgedStateButton), DefaultFocusedBackgroundColor);
		/// <summary>
		/// Gets or sets the color of the focused background.
		/// </summary>
		/// <value>The color of the focused background.</value>
		public Color FocusedBackgroundColor
		{
			get
			{
				return (Color)GetValue(FocusedBackgroundColorProperty);
			}
			set
			{
				SetValue(FocusedBackgroundColorProperty, value);
			}
		}

		public static readonly BindableProperty DepressedBackgroundColorProperty = BindableProperty.Create("DepressedBackgroundColor", typeof(Color), typeof(BadgedStateButton), DefaultDepressedBackgroundColor);
		/// <summary>
		/// Gets or sets the color of the depressed background.
		/// </summary>
		/// <value>The color of the depressed background.</value>
		public Color DepressedBackgroundColor
		{
			get
			{
				return (Color)GetValue(DepressedBackgroundColorProperty);
			}
			set
			{
				SetValue(DepressedBackgroundColorProperty, value);
			}
		}

		public static readonly BindableProperty DisabledBackgroundColorProperty = BindableProperty.Create("DisabledBackgroundColor", typeof(Color), typeof(BadgedStateButton), DefaultDisabledBackgroundColor);
		/// <summary>
		/// Gets or sets the color of the disabled background.
		/// </summary>
		/// <value>The color of the disabled background.</value>
		public Color DisabledBackgroundColor
		{
			get
			{
				return (Color)GetValue(DisabledBackgroundColorProperty);
			}
			set
			{
				SetValue(DisabledBackgroundColorProperty, value);
			}
		}
			
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(double), typeof(BadgedStateButton), 0.0);
		/// <summary>
		/// Gets or sets the radius of the corners for the button.
		/// </summary>
		/// <value>The radius of the corners.</value>
		public double CornerRadius
		{
			get
			{
				return RoundedBoxView.CornerRadius;
			}
			set
			{
				RoundedBoxView.CornerRadius = value;
			}
		}

		public static readonly BindableProperty EnabledProperty = BindableProperty.Create("Enabled", typeof(bool), typeof(BadgedStateButton), true);
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ElteVan.GUI.Views.BadgedStateButton"/> is supposed to have actions run.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get
			{
				return (bool)GetValue(EnabledProperty);
			}
			set
			{
				// Children get the flag before the colour changes. While disabled the State setter
				// skips repainting, so re-enabling reassigns State to show the stored state.
				SetValue(EnabledProperty, value);

				//apply state in all childrens
				if (_controlStateItems != null)
				{
					foreach (IControlState item in _controlStateItems)
						item.Enabled = value;
				}
					
				if (value)
				{
					State = State;
				}
				else
				{
					RoundedBoxView.BackgroundColor = DisabledBackgroundColor;
				}
			}
		}

		public static readonly BindableProperty StateProperty = BindableProperty.Create("State", typeof(GUIComponentState), typeof(BadgedStateButton), GUIComponentState.Standard);
		/// <summary>
		/// Gets or sets the state of visual values.
		/// </summary>
		/// <value>The state.</value>
		public GUIComponentState State
		{
			get
			{
				return (GUIComponentState)GetValue(StateProperty);
			}
			set
			{
				SetValue(StateProperty, value);

				// A state set while disabled is stored but not shown; enabling the button later
				// applies it.
				if (Enabled)
				{
					GUIComponentState guiState = value;
				
					//edit all comopnents if they exist
					if (_controlStateItems != null)
					{
						foreach (IControlState item in _controlStateItems)
							item.State = guiState;
					}

					// Any state other than these three leaves the background unchanged.
					if (guiState == GUIComponentState.Standard)
					{
						RoundedBoxView.BackgroundColor = StandardBackgroundColor;
					}
					else if (guiState == GUIComponentState.Focused)
					{
						RoundedBoxView.BackgroundColor = FocusedBackgroundColor;
					}
					else if (guiState == GUIComponentState.Depressed)
					{
						RoundedBoxView.BackgroundColor = DepressedBackgroundColor;
					}
				}
			}
		}

		public bool OverrideScrollViewBehavior { get; set; }

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
			// Binding updates call SetValue directly and skip the setter. Rerunning the setter
			// here keeps the badge label and animation in step.
			switch (propertyName)
			{
			case "BadgeText": 
				BadgeText = BadgeText;
				break;
			}
		}

		/// <summary>
		/// Whitespace counts as empty, so the default " " keeps the badge hidden.
		/// </summary>
		public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create("BadgeText", typeof(string), typeof(BadgedStateButton), " ");
		/// <summary>
		/// Gets or sets the text for the internal badge.
		/// </summary>
		/// <value>The text of the badge.</value>
		public string BadgeText
		{
			get
			{
				return (string)GetValue(BadgeTextProperty);
			}
			set
			{
				// The previous text is read from the label, because after a binding update
				// GetValue already returns the new value.
				var oldValue = Badge.Text;
				var newValue = value;

				bool oldValueIsNull = oldValue == null || oldValue.Trim().Length == 0;
				bool isHiding = newValue == null || newValue.Trim().Length == 0;
				// Animates only when crossing between empty and non-empty: "" to "3" shows, "3" to
				// "5" just swaps the text, "5" to " " hides.
				bool shouldAnimate = oldValueIsNull != isHiding;

				SetValue(BadgeTextProperty, newValue);

				// you cannot bind to an internal property but, you can manually control it ad-hoc
				Badge.Text = newValue;

				if (shouldAnimate)
				{
					if (isHiding)
					{
						// Scale and opacity fall from 1 to 0, while IsVisible stays true.
						var hideAnimation = new Animation(new Action<double>(time => {
							Badge.Scale = (1 - time);
							Badge.Opacity = (1 - time);
						}), 0.0, 1.0);
						hideAnimation.Commit(Badge, "badge-hide", length: 250, rate: 1000);
					}
					else
					{
						var showAnimation = new Animation(new Action<double>(time => {
							Badge.Scale = (time);
							Badge.Opacity = (time);
							// Needed because the constructor hid the badge.
							Badge.IsVisible = true;
						}), 0.0, 1.0);
						showAnimation.Commit(Badge, "badge-show", length: 250, rate: 1000);
					}
				}
			}
		}

		public RoundedLabelBadge GetBadge()
		{
			return Badge;
		}

		public RoundedBoxView GetBackingView()
		{
			return RoundedBoxView;
		}

		public Action ClickedHandler { get; set; }

		protected override void OnChildMeasureInvalidated()
		{
			base.OnChildMeasureInvalidated();

			//cause visual changes if needed
			BadgeText = BadgeText;
			// Reassigning reruns each setter, which repaints the state colour and collects the
			// state items again.
			State = State;
			ContentView = ContentView;
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);
			// The badge overhangs the top-right corner by half its height: width 100 and a 30×20
			// badge give x 80, y -10.
			SizeRequest badgeRequest = Badge.Measure(width, height);
			double badgeWidth = badgeRequest.Request.Width;
			double badgeHeight = badgeRequest.Request.Height;

			//fix rounded edges
			CornerRadius = CornerRadius;

			//fix layout of child views
			AbsoluteLayout.SetLayoutBounds(Badge, new Rectangle(width - badgeWidth + badgeHeight / 2, - badgeHeight / 2, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			// Background and content both fill the whole button.
			AbsoluteLayout.SetLayoutBounds(RoundedBoxView, new Rectangle(0, 0, width, height));
			AbsoluteLayout.SetLayoutBounds(ContentView, new Rectangle(0, 0, width, height));
		}

		/// <summary>
		/// Signals the internal animation framework to animate the appropriate components in the activation.
		/// </summary>
		/// <param name="touchState">Touch state.</param>
		/// <param name="inside">If set to <c>true</c>the touch is within the expected bounds.</param>
		public void TouchStateChanged(GUITouchState touchState, bool inside)
		{
			// While disabled, touches change nothing and never call ClickedHandler.
			if (Enabled)
			{
				if (touchState == GUITouchState.Began)
				{
					if (State == GUIComponentState.Focused)
					{
						_wasFocused = true;
					}
					State = GUIComponentState.Depressed;

				}
				else if (touchState == GUITouchState.Cancelled || touchState == GUITouchState.Ended)
				{
					// A cancel restores the pre-touch look. A completed touch always ends in
					// Standard, even if the button was focused.
					if (touchState == GUITouchState.Cancelled)
					{
						if (_wasFocused)
						{
							State = GUIComponentState.Focused;
						}
						else
						{
							State = GUIComponentState.Standard;
						}
					}
					else
					{
						State = GUIComponentState.Standard;
					}

					_wasFocused = false;
				}

				// Fires only for a touch that ends inside the bounds; ending outside just resets
				// the look.
				if (touchState == GUITouchState.Ended && inside)
				{
					if (ClickedHandler != null)
						ClickedHandler();
				}
			}
		}

		/// <summary>
		/// Never returns null, and is empty when there is no content view. A content view that is
		/// itself IControlState is returned alone, and its children are not searched.
		/// </summary>
		List<IControlState> StateItemsInContentView()
		{
			var uicomponents = new List<IControlState>();

			if (ContentView == null)
				return uicomponents;

			//if the base object is a view then just use it
			if (ContentView is IControlState)
			{
				uicomponents.Add((IControlState)ContentView);
				return uicomponents;
			}

			var contentViewProperties = ContentView.GetType().GetRuntimeProperties();

			foreach (var prop in contentViewProperties)
			{
				// Only the first property named exactly "Children" is read; nested levels match
				// the name ignoring case.
				if (prop.Name == "Children")
				{
					var collection = prop.GetMethod.Invoke(ContentView, null);
					if (collection is IEnumerable)
					{
						uicomponents.AddRange(AddStateItemsFromEnumerable(collection as IEnumerable));
					}

					break;
				}
			}
			return uicomponents;
		}

		/// <summary>
		/// Collects depth-first. An IControlState item is taken without searching its own children.
		/// </summary>
		List<IControlState> AddStateItemsFromEnumerable(IEnumerable collection)
		{
			var uicomponents = new List<IControlState>();

			foreach (var item in collection)
			{
				var childrenProperty = item.GetType().GetRuntimeProperties()
					.Where(x => string.Equals(x.Name, "Children", System.StringComparison.OrdinalIgnoreCase))
					.FirstOrDefault();

				try {
					if (item is IControlState)
					{
						uicomponents.Add(((IControlState)item));
					}
					else if (childrenProperty != null)
					{

						var childCollection = childrenProperty.GetMethod.Invoke(item, null);
						if (childCollection is IEnumerable)
						{
							uicomponents.AddRange(AddStateItemsFromEnumerable(childCollection as IEnumerable));
						}
					}
				}
				catch(Exception e) {
					// A failure on one item is logged with its property names and skips only that
					// item's subtree.
					App.LoggerService.WriteMessage("EXCEPTION: " + e.Message);
					var properties = item.GetType().GetRuntimeProperties();
					foreach (var pp in properties)
					{
						App.LoggerService.WriteMessage("EXCEPTION: "  + pp.Name + "  " + pp.DeclaringType);
					}

				}
			}

			return uicomponents;

		}
			
	}
}
