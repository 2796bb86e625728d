/*
 * An overlay holding a label and an activity indicator that fades into and out of an
 * AbsoluteLayout. Presenting adds it at opacity 0 and animates it to 1 over 250 ms. Dismissing
 * animates it back to 0 and then removes it from the layout. Presenting refuses a view that
 * already has a parent, and dismissing needs an AbsoluteLayout parent, so one instance shows in
 * one place at a time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public partial class ActivityView : ContentView
    {
        public ActivityView()
        {
			InitializeComponent ();

            // With all flags set the bounds are proportional, so (0, 0, 1, 1) covers the whole
            // layout.
            AbsoluteLayout.SetLayoutFlags(this, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(this, new Rectangle(0, 0, 1, 1));
        }

        public string Text
        {
            get { return Label.Text; }
            set { Label.Text = value; }
        }

        public Label GetLabel()
        {
            return this.Label;
        }

        public ActivityIndicator GetIndicator()
        {
            return this.Indicator;
        }

        public void    PresentActivityViewInAbsoluteLayout(AbsoluteLayout absoluteLayout, Action finishedPresenting = null)
        {
            // When skipped, the finishedPresenting callback is never invoked.
            if (this.Parent != null)
            {
                App.LoggerService.WriteMessage("*** ActivityView already has parent, skipping presentation ***");
                return;
            }

            // Opacity is zeroed before adding, so the view does not appear fully opaque before the
            // first animation frame.
            this.Opacity = 0;
            absoluteLayout.Children.Add(this);

            var animation = new Animation();

            // t runs from 0 to 1 over the 250 ms and is used as the opacity directly.
            var childAnimation = new Animation(t => this.Opacity = t);
            animation.Add(0, 1, childAnimation);

                animation.Commit(this,   // Animatable Object
                     "activity-animation-present",        // Name (for cancellation)
                     1000,                      // Rate
                     250,     // Length in milliseconds
                     Easing.Linear,             // Easing function
                     (parentVal, canceled) =>
                     {
                        // The canceled flag is ignored, so the callback also runs if the animation
                        // is cancelled.
                        if (finishedPresenting != null)
                            finishedPresenting();
                    }
                );
        }

        public void DismissActivityView(Action finishedDismissal = null)
        {
            // When skipped, finishedDismissal is never invoked.
            if (this.Parent is AbsoluteLayout == false)
            {
                App.LoggerService.WriteMessage("*** ActivityView doesn't have an AbsoluteLayout parent, skipping dismissal ***");
                return;
            }

            var animation = new Animation();

            // 1 - t reverses the fade; for example, at t = 0.25 the opacity is 0.75.
            var childAnimation  = new Animation(t => this.Opacity = 1 - t);
            animation.Add(0, 1, childAnimation);

            animation.Commit(this,   // Animatable Object
                 "activity-animation-dismiss",        // Name (for cancellation)
                 1000,                      // Rate
                 250,     // Length in milliseconds
                 Easing.Linear,             // Easing function
                 (parentVal, canceled) =>
                    {
                        // The callback runs before removal, so the view is still in the layout
                        // when it executes.
                        if (finishedDismissal != null)
                            finishedDismissal();

                        // The parent is checked again because it may have changed during the
                        // animation.
                        if (this.Parent is AbsoluteLayout == true)
                        {
                            AbsoluteLayout layout = (AbsoluteLayout)this.Parent;
                            layout.Children.Remove(this);
                        }
                    }
            );
        }
    }
}
