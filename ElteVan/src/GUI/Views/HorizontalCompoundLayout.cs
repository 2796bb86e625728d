/*
 * Lays out a compound home cell's child models as equal-width columns in one grid row, rebuilding
 * the columns each time the binding context changes. Styling comes from a stylesheet that is
 * merged with any earlier one rather than replacing it.
 */
using ElteVan.GUI.Models;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	/// <summary>
	/// A home module that shows the tiles of a CompoundHomeCellModel side by side, equal widths,
	/// each bound to its own model. Subclasses give the view for one tile.
	/// </summary>
	public abstract class HorizontalCompoundLayout : ContentView, IHomeModuleStyle
	{
		readonly Grid _grid = new Grid { RowSpacing = 0 };
		HomeCellModelStylesheet _stylesheet;

		protected HorizontalCompoundLayout ()
		{
			Content = _grid;
		}

		protected abstract View SubviewForModel (HomeCellModel model);

		public HomeCellModelStylesheet Stylesheet {
			get { return _stylesheet; }
			set {
				// Assigning null clears the stylesheet without resetting the colours or padding
				// already applied.
				if (_stylesheet != null && value != null) {
					value = HomeCellModelStylesheet.MergeStylesheets (_stylesheet, value);
				}
				_stylesheet = value;
				if (_stylesheet != null) {
					BackgroundColor = _stylesheet.GetBackgroundColor ();
					Padding = _stylesheet.GetContentPadding ();
					_grid.ColumnSpacing = _stylesheet.Spacing ?? 0;
					if (_stylesheet.Height.HasValue) {
						HeightRequest = _stylesheet.Height.Value;
					}
				}
			}
		}

		protected override void OnBindingContextChanged ()
		{
			base.OnBindingContextChanged ();

			var model = BindingContext as CompoundHomeCellModel;
			// Old columns are cleared before the null check, so a non-compound context leaves the
			// module empty.
			_grid.Children.Clear ();
			_grid.ColumnDefinitions.Clear ();
			if (model == null) {
				return;
			}
			if (model.Stylesheet != null) {
				Stylesheet = model.Stylesheet;
			}
			foreach (var child in model.Models) {
				var view = SubviewForModel (child);
				// Children without a view take no column, so three models with one null view give
				// two half-width columns.
				if (view == null) {
					continue;
				}
				view.BindingContext = child;
				// Star widths share the row equally; each view goes into the column just added.
				_grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				_grid.Children.Add (view, _grid.ColumnDefinitions.Count - 1, 0);
			}
		}
	}
}
