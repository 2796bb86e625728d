/*
 * Base for inbox list pages. It places the subclass's message list inside a full-size
 * `AbsoluteLayout`. When `NoNewMessages` is broadcast, it fades in a centred "no messages" label.
 * Each time the page appears it removes those labels and reloads the first page of the list.
 */
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using System;
using System.Linq;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Contracts;
using ElteVan.Domain;

namespace ElteVan.Template.Feature.Inbox
{
  /// <summary>
  /// Subclasses supply `Stylesheet` and `MessageList`. Both are read from this constructor, before
  /// the subclass constructor body runs, so their getters must not depend on state that constructor
  /// sets.
  /// </summary>
  public abstract class MessagesBasePage : GUI.Views.GeneralNavigationPage, IAuthPage
  {
		public static readonly string TrackingCategory = "MessagesPage";

		AbsoluteLayout _container;

		protected abstract TemplateFeatureInboxStylesheet Stylesheet { get; }

		protected abstract MessagesListViewBase MessageList { get; }

		protected AbsoluteLayout Container { 
			get {
				if (_container == null) {
					_container = new AbsoluteLayout ();
				}
				return _container;
			}
		}

		public MessagesBasePage ()
		{
			Title = Mobile.Localization.AppResources.Messages;
			Content = Container;
			Content.BackgroundColor = Stylesheet.BackgroundColor;
			// Bounds (0,0,1,1) with `AbsoluteLayoutFlags.All` make the list fill the whole
			// container.
			Container.Children.Add (
				MessageList,
				new Rectangle (0, 0, 1, 1),
				AbsoluteLayoutFlags.All
			);

			// Every broadcast adds another label. They pile up until `OnAppearing` clears them.
			MessagingCenter.Subscribe (this, Constants.NoNewMessages, (object sender) => {

				AbsoluteLayout l = (this.Content as AbsoluteLayout);
				if (l == null)
				    return;
			    // The label starts invisible (`Opacity` 0) and is faded to 1 over 250 ms below.
			    var labelStatus = new Label { 
						Text = AppResources.NoMessages,
						HorizontalOptions = LayoutOptions.CenterAndExpand,
						VerticalOptions = LayoutOptions.CenterAndExpand,
						FontSize = Stylesheet.TitleFontSize,
						FontFamily = Stylesheet.TitleFont,
						FontAttributes = Stylesheet.TitleFontAttributeValue,
						TextColor = Stylesheet.FontColor,
						Opacity = 0
				};
				labelStatus.Text = AppResources.NoMessages.ToUpper();
				AbsoluteLayout.SetLayoutFlags (labelStatus, AbsoluteLayoutFlags.PositionProportional);
				// Proportional position 0.5,0.5 with auto size centres the label in the container.
				AbsoluteLayout.SetLayoutBounds (labelStatus, new Rectangle (0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				l.Children.Add (labelStatus);
				labelStatus.FadeTo (1, 250, Easing.Linear);
			});
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			AbsoluteLayout l = (this.Content as AbsoluteLayout);
			if (l != null) {
				// `ToList` takes a snapshot, so removing children does not change the collection
				// being enumerated. Only `Label` children go; the list view stays.
				foreach (var label in l.Children.OfType<Label> ().ToList ())
					l.Children.Remove (label);
			}
			MessageList.LoadFirstPage ();
		}

		#region IPresentationStyle overrides

		public override GUI.Contracts.PresentationStyle PreferredPresentationStyle {
			get {
				return GUI.Contracts.PresentationStyle.Navigation;
			}
		}

		#endregion

		#region IAuthPage implementation

		public bool PageRequiresAuth {
			get {
				return true;
			}
		}
		
		#endregion
  }
}
