/*
 * Turns raw touches on a BadgedStateButton into touch states for the shared element, and performs
 * a click only when a press is released inside the view. startCoords holds the press start. A Down
 * event sets it, and it is cleared once the gesture counts as moved or canceled. After that, Move,
 * Cancel and Up events are ignored until the next Down.
 */
using System;
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ElteVan.GUI.Views;
using ElteVan.GUI.Models;

[assembly: ExportRenderer(typeof(BadgedStateButton), typeof(ElteVan.Droid.BadgedStateButtonRenderer))]
namespace ElteVan.Droid
{
	public class BadgedStateButtonRenderer : ViewRenderer<BadgedStateButton, FormsViewGroup>
	{
		private MotionEvent.PointerCoords startCoords;
		/// <summary>
		/// The movement limit is in density-independent units, so 8 at density 2.0 means 16 pixels.
		/// </summary>
		private static double _moveThreshhold = 8;

		public BadgedStateButtonRenderer() {
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev) {
			// OnTouchEvent always returns true, so every touch is taken from child views and
			// handled here.
			return OnTouchEvent(ev);
		}

		public override bool OnTouchEvent(MotionEvent e) {
			if (e.Action == MotionEventActions.Down)
			{
				startCoords = new MotionEvent.PointerCoords();
				e.GetPointerCoords(0, startCoords);
				Element.TouchStateChanged(GUITouchState.Began, TouchInside(startCoords));
			}
			else if (e.Action == MotionEventActions.Move)
			{
				if (startCoords != null)
				{
					MotionEvent.PointerCoords currentCoords = new MotionEvent.PointerCoords();
					e.GetPointerCoords(0, currentCoords);
					float density = Context.Resources.DisplayMetrics.Density;

					// Moving the threshold distance, or leaving the bounds with a shorter move,
					// ends the press as Moved.
					if (DistanceBetweenPoints(startCoords, currentCoords) >= _moveThreshhold * density)
					{
						// send move change
						Element.TouchStateChanged(GUITouchState.Moved, TouchInside(currentCoords));
						startCoords = null;
					}
					else if (!TouchInside(currentCoords))
					{
						// send move change
						Element.TouchStateChanged(GUITouchState.Moved, TouchInside(currentCoords));
						startCoords = null;
					}
				}
			}
			else if (e.Action == MotionEventActions.Cancel)
			{
				if (startCoords != null)
				{
					MotionEvent.PointerCoords currentCoords = new MotionEvent.PointerCoords();
					e.GetPointerCoords(0, currentCoords);

					// cancel the gesture
					Element.TouchStateChanged(GUITouchState.Moved, TouchInside(currentCoords));
					startCoords = null;
				}
			}
			else if (e.Action == MotionEventActions.Up)
			{
				if (startCoords != null)
				{
					MotionEvent.PointerCoords currentCoords = new MotionEvent.PointerCoords();
					e.GetPointerCoords(0, currentCoords);

					if (TouchInside(currentCoords))
					{
						// Commit the gesture
						Element.TouchStateChanged(GUITouchState.Ended, true);
						// startCoords is not cleared here, and the next Down replaces it.
						ViewGroup.PerformClick();
					}
				}
			}

			return true;
		}

		private bool TouchInside(Android.Views.MotionEvent.PointerCoords point) {
			// Coordinates are relative to the view, and points exactly on an edge count as inside.
			if (point.X >= 0 && point.Y >= 0 && point.X <= Width && point.Y <= Height) {
				return true;
			}

			return false;
		}

		private double DistanceBetweenPoints(Android.Views.MotionEvent.PointerCoords point1, Android.Views.MotionEvent.PointerCoords point2) {
			double deltaX = point2.X - point1.X;
			double deltaY = point2.Y - point1.Y;

			return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
		}
	}
}
