/*
 * Builds a modal header from the back button, close button, title label and separator declared in
 * its XAML, positioned with AbsoluteLayout bounds. The HeaderText setter copies the title into the
 * label. Each layout pass measures that title through the ITextMeasurement service from
 * App.Container and shrinks the label's box when centred text would reach under the buttons.
 */
using System;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using Xamarin.Forms;

namespace ElteVan.GUI.Views
{       
    public partial class ModalHeader : ContentView
    {
        /// <summary>
        /// Shared by every instance: 10 units of horizontal padding on each side of the title and
        /// none vertically.
        /// </summary>
        private static Thickness TextMargin = new Thickness(10, 0, 10, 0); 

        public ModalHeader()
        {            
            InitializeComponent();  

            // Back button background stays transparent whether idle, pressed or disabled.
            BackButton.StandardBackgroundColor = Color.Transparent;
            BackButton.DepressedBackgroundColor = Color.Transparent;
            BackButton.DisabledBackgroundColor = Color.Transparent;
        }

        public BadgedStateButton GetBackButton()
        {
            return BackButton;
        }

        public BadgedStateButton GetButton()
        {
            return CloseButton;
        }

        public CustomFontStateLabel GetTitleLabel()
        {
            return TitleLabel;
        }

        #region Properties

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create("HeaderText", typeof(string), typeof(ModalHeader), default(string));

        public string HeaderText
        {
            get
            {
                return (string)GetValue(HeaderTextProperty);
            }
            set
            {
                SetValue(HeaderTextProperty, value);

                // Besides storing the bindable value, the setter pushes it straight to TitleLabel.
                TitleLabel.Text = value;
            }
        }
        #endregion

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);

            double buttonsWidth = CloseButton.WidthRequest;
            double backButtonWidth = BackButton.WidthRequest;
            if (BackButton.IsVisible)
                buttonsWidth += backButtonWidth;

            // Max width is unbounded, so the result is the title's natural one-line width.
            Size textSize = App.Container.Resolve<ITextMeasurement>().MeasureTextSize(TitleLabel.Text, Double.MaxValue, TitleLabel.FontSize, TitleLabel.FontFamily);

            double workWidth = width - TextMargin.Left - TextMargin.Right;
            double workHeight = height - TextMargin.Top - TextMargin.Bottom;

            //autocenter the title text by subtracting the size of the buttons from all elements
            if ((textSize.Width / 2) > ((workWidth / 2) - buttonsWidth))
            {
                // Example: width 300 gives workWidth 280; close 40 plus visible back 40 gives 80;
                // limit 140-80=60. A title 150 wide has half 75>60, so the label narrows to 200
                // and starts after the back button at x=50.
                if (BackButton.IsVisible)
                {
                    AbsoluteLayout.SetLayoutBounds(TitleLabel, new Rectangle(TextMargin.Left + BackButton.WidthRequest, TextMargin.Top, workWidth - buttonsWidth, workHeight));
                }
                else
                {
                    AbsoluteLayout.SetLayoutBounds(TitleLabel, new Rectangle(TextMargin.Left, TextMargin.Top, workWidth - buttonsWidth, workHeight));
                }
            }
            else
            {
                // The title's half-width fits beside the buttons, so the label spans the full
                // working width.
                AbsoluteLayout.SetLayoutBounds(TitleLabel, new Rectangle(TextMargin.Left, TextMargin.Top, workWidth, workHeight));
            }

            // HeightRequest is used directly as the separator height.
            double separatorHeight = Separator.HeightRequest;
            // Placed at y = height - separatorHeight, so the separator ends at the bottom edge of the header's
            // given bounds.
            AbsoluteLayout.SetLayoutBounds(Separator, new Rectangle(0, height - separatorHeight, width, separatorHeight));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
