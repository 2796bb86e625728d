/*
 * Shows a state image with a text badge in its top-right corner, laid out from the XAML-defined
 * StateImage and Badge children. Setting BadgeText fades and scales the badge in or out when its
 * text switches between blank and non-blank. Both the bindable-property change hook and child
 * re-measuring route back through that setter. State and Enabled pass straight through to the
 * image.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ElteVan.GUI.Models;
using ElteVan.GUI.Contracts;

namespace ElteVan.GUI.Views
{
	public partial class BadgedStateImage : ContentView, IControlState
	{		
		public static readonly	BindableProperty	CornerRadiusProperty = BindableProperty.Create ("CornerRadius", typeof(double), typeof(BadgedStateImage), (double)0);
		public static readonly	BindableProperty	BadgeTextProperty = BindableProperty.Create ("BadgeText", typeof(string), typeof(BadgedStateImage), " ");
		
		/// <summary>
		/// Reads and writes StateImage directly, not the value held by CornerRadiusProperty.
		/// </summary>
		public					double				CornerRadius { 	get { return StateImage.CornerRadius; } set { StateImage.CornerRadius = value; } }
		public					string				BadgeText { 	get { return (string)GetValue(BadgeTextProperty); } set {
				string from = Badge.Text;
				string to = value;
				
				// Null or whitespace-only text counts as hidden, so "3" to "" animates out while
				// "3" to "4" does not animate.
				bool wasHidden = (from == null || from.Trim().Length == 0);
				bool toHidden = (to == null || to.Trim().Length == 0);
				bool needsAnimation = wasHidden != toHidden;
				
				SetValue(BadgeTextProperty, value);
				Badge.Text = value;
				
				if (needsAnimation) {
					if (toHidden) {
						Animation animation = new Animation (
							                      delegate(double time) {											
								Badge.Scale = (1 - time);
								Badge.Opacity = (1 - time);
							}, 0, 1, Easing.Linear);
						
						// Over 200 ms the badge goes from full size and opacity to zero; the
						// scale-in branch below does the reverse.
						animation.Commit(Badge, "badge", rate: 1000, length: 200, easing: Easing.Linear);							
					} else {
						Animation animation = new Animation (
							                      delegate(double time) {											
								Badge.Scale = time;
								Badge.Opacity = time;
							}, 0, 1, Easing.Linear);
						
						animation.Commit(Badge, "badge", rate: 1000, length: 200, easing: Easing.Linear);							
					}
				}
			}
		}
		
		public					RoundedStateImage   	GetStateImage() { return StateImage; }
		public					RoundedLabelBadge		GetBadge() { return Badge; }
		public					bool					CenterBadgeOnCorner { get; set; }
		
		public 							BadgedStateImage () 
		{
			InitializeComponent ();
		}

		protected 	override		void 				OnPropertyChanged (string propertyName)
		{
			base.OnPropertyChanged (propertyName);

			switch (propertyName) {
			// A binding updates the stored value without calling the setter, so reassigning it
			// pushes the text to Badge and runs the show/hide check.
			case "BadgeText": BadgeText = BadgeText; break;
			}
		}
		
		protected	override		void				OnChildMeasureInvalidated ()
		{
			base.OnChildMeasureInvalidated ();
			BadgeText = BadgeText;
		}
		
		protected	override		void				LayoutChildren (double x, double y, double width, double height)
		{
			base.LayoutChildren (x, y, width, height);
			
			StateImage.WidthRequest = width;
			StateImage.HeightRequest = height;
			
			SizeRequest badgeSize = Badge.Measure (width, height);
			
			double badgeWidth = badgeSize.Request.Width;
			double badgeHeight = badgeSize.Request.Height;
			
			// For width 100 and a 20x20 badge, the badge sits at (80, 0); with CenterBadgeOnCorner
			// it moves to (90, -10), shifting both axes by half the badge height.
			double badgeX = width - badgeWidth;
			double badgeY = 0;
			
			if (CenterBadgeOnCorner) {
				badgeX += badgeHeight / 2;
				badgeY -= badgeHeight / 2;
			}
			
			AbsoluteLayout.SetLayoutBounds (Badge, new Rectangle (badgeX, badgeY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
		}
		
		#region IControlState implementation
		/// <summary>
		/// Delegates to StateImage, which holds the actual state.
		/// </summary>
		public GUIComponentState State {
			get {
				return StateImage.State;
			}
			set {
				StateImage.State = value;
			}
		}
		#endregion
		#region IControlState implementation
		public new bool Enabled {
			get {
				return StateImage.Enabled;
			}
			set {
				StateImage.Enabled = value;
			}
		}
		#endregion
	}
}
