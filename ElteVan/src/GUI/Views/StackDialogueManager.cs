/*
 * Animated host that shows one StackDialogue at a time between thin top and bottom gradient
 * strips. PresentDialogue makes the host visible, takes the dialogue's background colour, fades
 * older dialogues out while the new one fades in, and animates the host's height from its current
 * value to the dialogue's measured height. Older dialogues are removed after that animation only
 * when onFinish is given. Dismiss shrinks the height to zero, removes every dialogue and hides the
 * host. Both animations use the same name on this view.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using Autofac;

using ElteVan.GUI.Services.Contracts;

namespace ElteVan.GUI.Views
{
    public class StackDialogueManager : AbsoluteLayout
    {
        public StackDialogueManager() : base()
        {
            // Hidden until the first dialogue is presented.
            Opacity = 0;

            Image topGradient = new Image(){
                Source = ImageSource.FromFile("gradientTOP.png"),
				Aspect = Aspect.Fill
            };
            // 7-unit-high strips pinned to the top (y 0) and bottom (y 1, proportional), each
            // spanning the full width.
            AbsoluteLayout.SetLayoutFlags(topGradient, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(topGradient, new Rectangle(0, 0, 1, 7));
            Children.Add(topGradient);

            Image bottomGradient = new Image(){
                Source = ImageSource.FromFile("gradientBOTTOM.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutFlags(bottomGradient, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            AbsoluteLayout.SetLayoutBounds(bottomGradient, new Rectangle(0, 1, 1, 7));
			Children.Add(bottomGradient);
        }

        void RemoveDialogues(StackDialogue dialogueToKeep = null)
        {
            // Removals are collected first because Children cannot change while it is being
            // enumerated. Gradient images and dialogueToKeep stay.
            var viewsToRemove = new List<View>();

            foreach (var view in Children)
            {
                if (view is StackDialogue
                    && !object.Equals(view, dialogueToKeep))
                {
                    viewsToRemove.Add(view);
                }
            }

            foreach (var view in viewsToRemove)
            {
                Children.Remove(view);
            }
        }

		public async void PresentDialogue(StackDialogue dialogue, Action<StackDialogue> onFinish = null)
		{
			Opacity = 1;
			BackgroundColor = dialogue.DialogueBackgroundColor;

			// The starting height is read before the new dialogue is added.
			double height0 = Height;

            dialogue.Opacity = 0;
            double screenWidth = App.Container.Resolve<IScreenSize>().GetScaledScreenSize().Width;

            foreach (var containedView in Children)
            {
                if (containedView is StackDialogue)
                {
                    // The fade is not awaited, so it runs alongside the fade-in and the height
                    // animation.
                    containedView.FadeTo(0, 250);
                }
            }

            // The new dialogue starts at 0.2 opacity and fades to 1 over 250 ms.
            dialogue.Opacity = 0.2;
            Children.Add(dialogue);
            dialogue.FadeTo(1, 250);

            // Measured at the scaled screen width with unbounded height, so the target is the
            // dialogue's natural height.
            double height1 = dialogue.Measure(screenWidth, double.PositiveInfinity).Request.Height;

            Animation heightAnimation = new Animation(
                t =>
                {
                    // Going from 0 to 120, t = 0.5 gives a requested height of 60. Setting both
                    // values keeps the minimum from holding the host taller.
                    MinimumHeightRequest = height0 + t * (height1 - height0);
                    HeightRequest = MinimumHeightRequest;
                },
                0, 1
                );
            heightAnimation.Commit(
                this,
                "dialogue-container-size",
                16,
                250,
                Easing.SinInOut,
                (t, succes) =>
                {
                    // Without onFinish, older dialogues stay in Children at opacity 0.
                    if (onFinish != null)
                    {
                        // Children is changed on the main thread, and the dialogue to keep is
                        // removed before the caller is notified.
                        Device.BeginInvokeOnMainThread(() =>
                            {
                                RemoveDialogues(dialogue);
                                onFinish(dialogue);
                            });
                    }
                });
		}

        public void Dismiss(Action onFinish = null)
        {
            double height0 = Height;
            Animation heightAnimation = new Animation(
                t =>
                {
                    // From 120, t = 0.25 gives 90, reaching 0 at the end.
                    MinimumHeightRequest = (1 - t) * height0;
                    HeightRequest = MinimumHeightRequest;
                },
                0,
                1
                );
            heightAnimation.Commit(
                this,
                "dialogue-container-size",
                16,
                250,
                Easing.SinInOut,
                (t, s) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                        {
                            // All dialogues are removed but the gradients remain. The host is
                            // hidden before onFinish runs.
                            RemoveDialogues();
                            Opacity = 0;
                            if (onFinish != null)
                            {
                                onFinish();
                            }
                        });
                }
            );
        }
    }
}
