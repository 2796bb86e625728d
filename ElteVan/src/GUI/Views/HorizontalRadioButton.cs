/*
 * Segment<T> is one selectable option: a label, an image, a value and a badge text that raises
 * PropertyChanged. Segments are equal only when they share the Guid made at construction.
 * HorizontalRadioButton<T> turns a segment list into one BadgedStateButton per segment in
 * AddSegments and binds each button to its segment. It lays the buttons out as equal-width
 * columns. A tap assigns SelectedSegment, whose setter decides whether ClickedHandler fires and
 * repaints every button's state. Colors, borders, height and badge styling are read only while
 * AddSegments builds buttons, so they must be set before calling it.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Autofac;
using System.Linq;
using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Views
{
	public class Segment<T>: INotifyPropertyChanged
	{
		public Segment()
		{
			// Identity is this per-instance Guid, so two segments with the same Display and Value
			// are still different selections.
			_id = Guid.NewGuid();
		}

		private Guid _id;
		public  Guid ID
		{
			get {
				return _id;
			}
		}
		public String Display { get; set; }
		public ImageSource Image { get; set; }
		public T Value { get; set; }

		private string _badgeText;
		public string BadgeText {
			get {
				return _badgeText;
			}
			set {
				// Only a real change raises PropertyChanged; null to null counts as equal, so no
				// event fires.
				if (!string.Equals(_badgeText, value)) {
					_badgeText = value;
					if (PropertyChanged != null)
					{
						PropertyChanged(this, new PropertyChangedEventArgs("BadgeText"));
					}
				}
			}
		}

		public override bool Equals(object obj)
		{
			var theSegment = obj as Segment<T>;
			if (theSegment == null) {
				return false;
			}
			return ID == theSegment.ID;
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}

	public class HorizontalRadioButton<T> : AbsoluteLayout
	{
		public HorizontalRadioButton()
		{
			_segments = new List<Segment<T>>();
		}

		private List<Segment<T>> _segments;
		public IReadOnlyList<Segment<T>> Segments { get { return _segments; } }

		public bool Momentary { get; set; }
		public bool Clearable { get; set; }
		public double ButtonSpacing { get; set; }
		public Color BorderColor { get; set; }
		public double BorderWidth { get; set; }

		public Color SelectedColor {get;set;}
		public Color SelectedTextColor {get;set;}
		public Color UnselectedColor {get;set;}
		public Color UnselectedTextColor {get;set;}

		public Thickness ButtonPadding {get;set;}

		private double? _buttonHeight;
		/// <summary>
		/// Falls back to the stylesheet height on first read and keeps that value afterwards.
		/// </summary>
		public double ButtonHeight {get {
				if (!_buttonHeight.HasValue){
					_buttonHeight = AppStylesheet.ButtonHeight;
				}
				return _buttonHeight.Value;

			} 
			set {
				_buttonHeight = value;
			}
		}

		private Segment<T> _selectedSegment;
		/// <summary>
		/// Setting the current selection again changes nothing, unless Clearable, in which case the
		/// selection is cleared. ClickedHandler runs when the selection changes, including a
		/// change to null, and on every non-null set when Momentary. Button states are refreshed on every set.
		/// </summary>
		public Segment<T> SelectedSegment {
			set {
				var valueDidChange = false;
				// For example, with A selected, setting A again leaves valueDidChange false. Then
				// Clearable turns the set into a clear and the handler gets null. Momentary alone
				// refires the handler with A. With neither flag, only the button states below are
				// refreshed.
				if (_selectedSegment != null && value == null || _selectedSegment == null && value != null) {
					valueDidChange = true;
				} else if (_selectedSegment != null && value != null) {
					valueDidChange = !(_selectedSegment.Equals (value));
				}
				// This also fires when null is set while nothing is selected, so a Clearable
				// control reports null again.
				if (!valueDidChange && Clearable) {
					value = null;
					valueDidChange = true;
				}
				if (valueDidChange || (Momentary && value != null)) {
					_selectedSegment = value;
					if (ClickedHandler != null) {
						// The handler receives the value just stored, which may be null.
						ClickedHandler(SelectedSegment);
					}
				}

				// Every child is cast to BadgedStateButton, which holds while AddSegments is the
				// only code adding children. In Momentary mode the matching button is left in
				// whatever state it already has rather than reset.
				foreach (var v in Children) {
					var theButton = v as BadgedStateButton;
					var obj = theButton.BindingContext as Segment<T>;
					if (obj != null && _selectedSegment != null && _selectedSegment.ID == obj.ID) {
						if (!Momentary) {
							theButton.State = Models.GUIComponentState.Focused;
						}
					} else {
						theButton.State = Models.GUIComponentState.Standard;
					}
				}
			} 
			get {
				return _selectedSegment;
			}
		}

		public Action<Segment<T>> ClickedHandler { get; set; }

		private string _badgeFont;
		public string BadgeFont {
			get {
				if (_badgeFont == null) {
					// Defaults are filled in lazily on first read, so assigning any badge style
					// before AddSegments overrides them.
					_badgeFont = "Bold";
				}
				return _badgeFont;
			}
			set {
				_badgeFont = value;
			}
		}

		private FontAttributes? _badgeFontAttrib;
		public FontAttributes BadgeFontAttrib {
			get {
				if (!_badgeFontAttrib.HasValue) {
					_badgeFontAttrib = FontAttributes.Bold;
				}
				return _badgeFontAttrib.Value;
			}
			set {
				_badgeFontAttrib = value;
			}
		}

		private double? _badgeFontSize;
		public double BadgeFontSize {
			get {
				if (!_badgeFontSize.HasValue) {
					_badgeFontSize = 10;
				}
				return _badgeFontSize.Value;
			}
			set {
				_badgeFontSize = value;
			}
		}

		private Color? _badgeColor;
		public Color BadgeColor {
			get {
				if (!_badgeColor.HasValue) {
					_badgeColor = AppStylesheet.ColorFromKey("AlertColor");
				}
				return _badgeColor.Value;
			}
			set {
				_badgeColor = value;
			}
		}

		private Color? _badgeFontColor;
		public Color BadgeFontColor {
			get {
				if (!_badgeFontColor.HasValue) {
					_badgeFontColor = AppStylesheet.ColorFromKey("LightFontColor");
				}
				return _badgeFontColor.Value;
			}
			set {
				_badgeFontColor = value;
			}
		}


		public void AddSegments(List<Segment<T>> segments)
		{
			// The caller's list object itself becomes Segments, with no copy. Passing null leaves
			// no buttons and Segments returning null. The current selection is kept.
			Children.Clear();
			this._segments = segments;
			if (_segments == null) return;
			foreach (var segment in segments) {
				var newButton = new BadgedStateButton {
					StandardBackgroundColor = UnselectedColor,
					DepressedBackgroundColor = Color.White.MultiplyAlpha(.5),
					FocusedBackgroundColor = SelectedColor,
					HeightRequest = ButtonHeight,
					MinimumHeightRequest = ButtonHeight
				};

				// Each styling property is copied into the button once, so later changes to these
				// properties do not reach existing buttons.
				newButton.GetBadge().BadgeColor = BadgeColor;
				newButton.GetBadge().GetLabel().FontFamily = BadgeFont;
				newButton.GetBadge().GetLabel().FontAttributes = BadgeFontAttrib;
				newButton.GetBadge().GetLabel().FontSize = BadgeFontSize;

				newButton.GetBackingView().StrokeColor = BorderColor;
				newButton.GetBackingView().StrokeWidth = BorderWidth;
				newButton.GetBadge().IsVisible = false;
				// The binding resolves against the segment set as BindingContext below, so
				// changing a segment's BadgeText updates its badge through PropertyChanged.
				newButton.SetBinding(BadgedStateButton.BadgeTextProperty, new Binding("BadgeText", BindingMode.TwoWay));
				var layout = new AbsoluteLayout();
				var theImage = new StateImage {
					Aspect = Aspect.AspectFit
				};
				theImage.SetBinding(StateImage.StandardImageSourceProperty, "Image");
				theImage.SetBinding(StateImage.FocusedImageSourceProperty, "Image");
				layout.Children.Add(theImage);
				AbsoluteLayout.SetLayoutFlags(theImage, AbsoluteLayoutFlags.All);
				// The image is centered at 75% of the button's width and height; the label below
				// is centered at its natural size.
				AbsoluteLayout.SetLayoutBounds(theImage, new Rectangle(0.5, 0.5, 0.75, 0.75));
				var theLabel = new CustomFontStateLabel{
					StandardColor = UnselectedTextColor,
					DepressedColor = UnselectedTextColor,
					FocusedColor = SelectedTextColor,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontFamily = AppStylesheet.ButtonFont,
					FontAttributes = AppStylesheet.ButtonFontAttribute,
					FontSize = AppStylesheet.ButtonFontSize
				};
				theLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Display");
				layout.Children.Add(theLabel);
				AbsoluteLayout.SetLayoutFlags(theLabel, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds(theLabel, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				newButton.ContentView = layout;
				newButton.BindingContext = segment;
				// The tap reads BindingContext at tap time, so the selected segment is whatever
				// the button is bound to then.
				newButton.ClickedHandler = () => {
					SelectedSegment = newButton.BindingContext as Segment<T>;
				};
				Children.Add(newButton);
			}
		}

		/// <summary>
		/// The column width is the larger of the equal screen share and each label's ideal width,
		/// then scaled back to a total. For example, 3 segments, screen width 320, padding 10+10
		/// and spacing 5 give a share of (320-20-10)/3 ≈ 96.7. If the widest label needs 120, the
		/// result is 120*3+20+2*5 = 390.
		/// </summary>
		public double WidthRequestForSegments(List<Segment<T>> segments)
		{
			var minWidth = GetScreenConstrainedButtonSize(segments.Count).Width;
			foreach (var segment in segments){
				minWidth = Math.Max(minWidth, GetIdealButtonSizeForSegmentText(segment.Display).Width);
			}
			return (minWidth * segments.Count) + ButtonPadding.Left + ButtonPadding.Right + ((segments.Count - 1) * ButtonSpacing);
		}

		protected override void LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);

			width -= ButtonPadding.Left + ButtonPadding.Right;
			height -= ButtonPadding.Top + ButtonPadding.Bottom;

			// For example, with 300 usable width, 3 children and spacing 6, each button is
			// (300-12)/3 = 96 wide. The third starts at padding.Left + 192 + 12. With no children
			// the loop does not run.
			var buttonWidth = (width - ((Children.Count - 1) * ButtonSpacing)) / Children.Count;
			for (var i = 0; i < Children.Count; i++) {
				var child = Children[i];
				AbsoluteLayout.SetLayoutBounds (child, new Rectangle (ButtonPadding.Left + (i * buttonWidth) + (i * ButtonSpacing), ButtonPadding.Top, buttonWidth, height));
			}
		}

		protected Size GetIdealButtonSizeForSegmentText(string text)
		{
			// Empty text contributes zero width, so it never widens the columns.
			if (string.IsNullOrEmpty(text)){
				return new Size(0, ButtonHeight);
			}
			var theMeasure = App.Container.Resolve<ITextMeasurement>();
			// Twice the button spacing is added to the measured text width as side margin.
			return new Size(theMeasure.MeasureTextSize(text, 1000, AppStylesheet.ButtonFontSize, AppStylesheet.ButtonFont).Width + ButtonSpacing * 2, ButtonHeight);
		}

		protected Size GetScreenConstrainedButtonSize(int numberOfButtons)
		{
			if (numberOfButtons == 0) {
				return new Size (0, 0);
			}
			var theSize = App.Container.Resolve<IScreenSize> ();
			var screenWidth = theSize.GetScaledScreenSize ().Width;
			var totalSpacerWidth = ButtonSpacing * (numberOfButtons - 1);
			var horizontalPadding = ButtonPadding.Left + ButtonPadding.Right;
			// For example, screen width 320, padding 10+10, spacing 5 and 2 buttons give
			// (320-20-5)/2 = 147.5 per button.
			return new Size ((screenWidth - horizontalPadding - totalSpacerWidth) / numberOfButtons, ButtonHeight);
		}

		public IList<Segment<T>> GetSegmentsWithValue(T segmentValue)
		{
			// Matching uses the value's own Equals and returns every match, possibly an empty
			// list.
			return Segments.Where(x => x.Value.Equals(segmentValue)).ToList();
		}
	}
}
