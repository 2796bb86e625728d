/*
 * Renders a PagedScrollView2 on Android as a horizontal scroller. It takes over a touch gesture
 * once horizontal movement passes the system touch slop, scrolls itself by each move's delta, and
 * tells the element when dragging starts, moves and ends. OnElementChanged gives the element a
 * reference to this renderer, so the element can read the scroll offsets and call ScrollTo. The
 * element works in density-independent units and this view works in pixels, and the two are
 * converted with the display density. An animated ScrollTo runs a ValueAnimator on x only, and a
 * new Down or a new animated scroll pauses the running one.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using ElteVan.GUI.Views;
using ElteVan.Droid;
using Xamarin.Forms.Platform.Android;

[assembly:Xamarin.Forms.ExportRenderer(typeof(PagedScrollView2), typeof(PagedScrollViewRenderer2))]

namespace ElteVan.Droid
{
    public class PagedScrollViewRenderer2 : ViewRenderer, IPagedScrollRenderer
    {
        private IWindowManager _windowManager;
        private ViewConfiguration _vc;
        /// <summary>
        /// _x0 is set on Down and then moves forward with each applied move, so each ScrollBy uses
        /// only the step since the previous event. _y0 records the Down y.
        /// </summary>
        private float _x0, _y0;
        /// <summary>
        /// Latched once a move passes the touch slop, so later small moves keep scrolling. It is
        /// cleared on Up or Cancel.
        /// </summary>
        private bool _scrolled;
        /// <summary>
        /// Set on Down in OnInterceptTouchEvent. Moves in OnTouchEvent only scroll while this is
        /// true.
        /// </summary>
        private bool _scrolling;
        private bool _pagingAnimation;
        /// <summary>
        /// The running animated scroll, or null. Its pause and end handlers clear it.
        /// </summary>
        private ValueAnimator _animator;
        public PagedScrollViewRenderer2(Context context) : base(context)
        {
            _windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            _vc = ViewConfiguration.Get(context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Only on the first attach does the element receive this renderer as its callback
            // target.
            if (e.OldElement == null)
            {
                var pagedScrollView = Element as PagedScrollView2;
                pagedScrollView.PagedScrollRenderer = this;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            App.LoggerService.WriteMessage($"PagedScrollView OnTouchEvent: {e.Action}");

            float x = e.GetX();
            // Positive when the finger moves left. For example, _x0 = 300 and x = 280 give deltaX
            // = 20, so ScrollBy(20) moves the content 20 px.
            float deltaX = _x0 - x;

            PagedScrollView2 pagedScrollView = Element as PagedScrollView2;
            if (e.Action == MotionEventActions.Move)
            {
                // If already horizontally scrolled or magnitude of horizontal
                // scroll is more than the touch slop
                if (_scrolled || Math.Abs(deltaX) > _vc.ScaledTouchSlop)
                {
                    _scrolled = true;

                    if (_scrolling)
                    {
                        // Once horizontal scrolling has begun, ancestors are kept from taking the
                        // gesture back.
                        Parent.RequestDisallowInterceptTouchEvent(true);
                        // Resetting the anchor here makes the next delta relative to this event
                        // rather than to the original Down.
                        _x0 = x;

                        ScrollBy((int)deltaX, 0);
                        pagedScrollView?.ProcessScroll();
                    }
                }
                else
                {
                    // Below the slop, the parent is still allowed to intercept the gesture.
                    Parent.RequestDisallowInterceptTouchEvent(false);
                }
            }

            // At the end of a gesture the parent is released, the element is told the drag ended,
            // and both flags are cleared for the next Down.
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                Parent.RequestDisallowInterceptTouchEvent(false);
                pagedScrollView?.DragEnded();

                _scrolling = false;
                _scrolled = false;
            }

            // Consuming every event keeps the later Move and Up events coming to this view.
            return true;
        }
        
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            bool intercept = base.OnInterceptTouchEvent(ev);

            PagedScrollView2 pagedScrollView = Element as PagedScrollView2;

            // The gesture's start point and the _scrolling flag are set here, and OnTouchEvent
            // depends on both.
            if (ev.Action == MotionEventActions.Down)
            {
                _x0 = ev.GetX();
                _y0 = ev.GetY();

                if (_animator != null)
                {
                    // Pausing fires the AnimationPause handler, which clears _animator and reports
                    // the stopped position.
                    _animator.Pause();
                }

                pagedScrollView?.DragStarted();

                _scrolling = true;
            }

            if (ev.Action == MotionEventActions.Move)
            {
                float deltaX = Math.Abs(ev.GetX() - _x0);
                int touchSlop = _vc.ScaledTouchSlop;

                // For example, with a slop of 16 px, a 20 px horizontal move takes the gesture
                // from the children. Vertical movement is not checked.
                if (deltaX > touchSlop)
                {
                    intercept = true;
                }
            }

            App.LoggerService.WriteMessage($"PagedScrollView OnInterceptTouchEvent: {ev.Action} intercepted: {intercept}");

            return intercept;
        }

        double IPagedScrollRenderer.ScrollX
        {
            get
            {
                DisplayMetrics metrics = new DisplayMetrics();
                _windowManager.DefaultDisplay.GetMetrics(metrics);
                // Converts pixels to density-independent units. At density 2.0, an offset of 600
                // px reads as 300.
                return base.ScrollX / metrics.Density;
            }
        }

        double IPagedScrollRenderer.ScrollY
        {
            get
            {
                DisplayMetrics metrics = new DisplayMetrics();
                _windowManager.DefaultDisplay.GetMetrics(metrics);
                return base.ScrollY / metrics.Density;
            }
        }

        /// <summary>
        /// Takes density-independent units and converts them to pixels. At density 3.0, x = 100
        /// becomes 300 px, and the int casts below drop any fraction.
        /// </summary>
        public void ScrollTo(double x, double y, bool animate)
        {
            DisplayMetrics metrics = new DisplayMetrics();
            _windowManager.DefaultDisplay.GetMetrics(metrics);

            x *= metrics.Density;
            y *= metrics.Density;

            PagedScrollView2 pagedScrollView = Element as PagedScrollView2;
            if (pagedScrollView == null)
            {
                return;
            }

            if (!animate)
            {
                ScrollTo((int)x, (int)y);
                pagedScrollView.ProcessScroll();
                return;
            }

            _pagingAnimation = true;

            // Don't change horizontal scroll (x) yet
            ScrollTo(ScrollX, (int)y);

            if (_animator != null)
            {
                // Stops any earlier animation so that two animators never drive the scroll at
                // once.
                _animator.Pause();
            }

            // Animates the integer x from the current pixel offset to the target, while y stays
            // where it was set just above.
            _animator = ValueAnimator.OfInt(new[] { ScrollX, (int)x });
            _animator.SetInterpolator(new DecelerateInterpolator());
            // Both pause and end clear _animator and call ProcessScroll, so the element learns the
            // final offset whether the animation finished or was interrupted.
            _animator.AnimationPause += (sender, evt) => {
                _animator = null;
                pagedScrollView.ProcessScroll();
            };

            _animator.Update += (sender, evt) => {
                try
                {
                    // An exception in one frame is logged and swallowed, and the update handler
                    // keeps running for later frames.
                    ScrollTo((int)evt.Animation.AnimatedValue, (int)y);
                }
                catch(Exception e)
                {
                    App.LoggerService.WriteMessage($"Exception while animating PagedScrollView: {e.Message}");
                }
            };

            _animator.AnimationEnd += (sender, evt) => {
                _animator = null;
                pagedScrollView.ProcessScroll();
            };

            _animator.Start();
        }
    }
}
