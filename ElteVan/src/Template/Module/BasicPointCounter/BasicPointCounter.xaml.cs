/*
 * Shows a point total with a caption, or a login prompt when no total is bound. The constructor
 * binds the total and caption to the binding context's PrimaryText and SecondaryText, styles the
 * child views from the static template stylesheet, and wires both buttons. The TargetPointValue
 * setter picks which button is visible, and OnPropertyChanged re-runs it when a binding changes
 * the value. Assigning Stylesheet merges the new stylesheet with the current one and recomputes
 * the height. OnBindingContextChanged sizes the caption's spacers or lines to the available width,
 * and LayoutChildren insets the background and both buttons by the stylesheet paddings.
 */
using System;
using Autofac;
using ElteVan.Domain;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Models;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Module.BasicPointCounter
{
  public partial class BasicPointCounter : ContentView, IHomeModuleStyle
  {
    #region Public Properties

    /// <summary>
    /// Defaults to "0". Its name must match the case in OnPropertyChanged so that values arriving
    /// through the binding also run the setter's visibility logic.
    /// </summary>
    public static readonly BindableProperty TargetPointValueProperty =
      BindableProperty.Create<BasicPointCounter, string>(p => p.TargetPointValue, "0");

    public string TargetPointValue
    {
      get { return (string)GetValue(TargetPointValueProperty); }
      set
      {
        SetValue(TargetPointValueProperty, value);
        // An empty or whitespace value means there is no total: the login button replaces the
        // points button and the number reads "0". Any other value is passed to PointHelper to fill
        // the number label.
        if (string.IsNullOrWhiteSpace(value))
        {
          LoginButton.IsVisible = true;
          Button.IsVisible = false;
          PointNumber.Text = "0";
        }
        else
        {
          Button.IsVisible = true;
          LoginButton.IsVisible = false;
          PointHelper.CountPointLabel(PointNumber, value);
        }
      }
    }

    private HomeCellModelStylesheet _stylesheet;

    public HomeCellModelStylesheet Stylesheet
    {
      get { return _stylesheet; }
      set
      {
        // When a stylesheet already exists, the incoming one is combined with it through
        // MergeStylesheets instead of replacing it. Assigning null clears the field and leaves the
        // current colors and height as they were.
        if (_stylesheet != null && value != null)
        {
          value = HomeCellModelStylesheet.MergeStylesheets(_stylesheet, value);
        }
        _stylesheet = value;
        if (_stylesheet != null)
        {
          Background.BackgroundColor = _stylesheet.GetBackgroundColor();
          // Spacing is nullable here, so .Value requires the resulting stylesheet to carry a
          // spacing.
          LabelStack.Spacing = _stylesheet.Spacing.Value;
          PointNumber.StandardColor = _stylesheet.GetTextColor();
          // The height depends on the fonts and sizes already set on PointNumber and PointLabel,
          // as well as on this stylesheet's spacing and paddings.
          HeightRequest = CalculateHeight();
        }
      }
    }

    #endregion

    public BasicPointCounter()
    {
      InitializeComponent();

      // Changes made through this binding reach TargetPointValue by way of the bindable property,
      // not the CLR setter, which is why OnPropertyChanged reapplies the setter.
      SetBinding(TargetPointValueProperty, new Binding("PrimaryText", BindingMode.TwoWay));
      PointLabel.SetBinding(Label.TextProperty, new Binding("SecondaryText", BindingMode.TwoWay));
      //static
      PointNumber.DepressedColor = TemplateModuleBasicPointCounterStylesheet.PointsDepressedFontColor;
      PointNumber.FontSize = TemplateModuleBasicPointCounterStylesheet.PointsLabelFontSize;
      PointNumber.FontFamily = TemplateModuleBasicPointCounterStylesheet.PointsLabelFont;
      PointNumber.FontAttributes = TemplateModuleBasicPointCounterStylesheet.PointsLabelFontAttributes;

      LeftLine.BackgroundColor = TemplateModuleBasicPointCounterStylesheet.PointsLabelStandardFontColor;
      RightLine.BackgroundColor = TemplateModuleBasicPointCounterStylesheet.PointsLabelStandardFontColor;
      PointLabel.StandardColor = TemplateModuleBasicPointCounterStylesheet.PointsLabelStandardFontColor;
      PointLabel.DepressedColor = TemplateModuleBasicPointCounterStylesheet.PointsDepressedFontColor;
      PointLabel.FontSize = TemplateModuleBasicPointCounterStylesheet.PointsNameFontSize;

      PointLabel.FontFamily = TemplateModuleBasicPointCounterStylesheet.PointsNameFont;
      PointLabel.FontAttributes = TemplateModuleBasicPointCounterStylesheet.PointsNameFontAttributes;

      // This must come after the font settings above, because assigning Stylesheet calls
      // CalculateHeight, which measures text using PointNumber's and PointLabel's font sizes and
      // families.
      Stylesheet = new BasicPointCounterStylesheet();

      Button.DisabledBackgroundColor = Color.Transparent;
      // Does nothing unless the binding context is a HomeCellModel.
      Button.ClickedHandler = () =>
      {
        var model = BindingContext as HomeCellModel;
        if (model != null)
        {
          HomeModelButtonHelper.HandleClick(model);
        }
      };

      LoginButton.StandardBackgroundColor = TemplateModuleBasicPointCounterStylesheet.LoginButtonBackgroundColor;
      LoginButton.DepressedBackgroundColor = TemplateModuleBasicPointCounterStylesheet.LoginButtonDepressedBackgroundColor;
      LoginButton.ClickedHandler = () =>
      {
        var model = BindingContext as HomeCellModel;
        // The login page is presented only when the factory returns a view that is both ILoginPage
        // and IPresentationStyle and a HomeCellModel is bound. Credentials are destroyed and the
        // logout message sent only after presenting, so a failed lookup leaves the credentials
        // untouched.
        var loginViewType = ViewFactory.GetViewWithType("LoginPage") as ILoginPage;
        if (loginViewType != null && model != null)
        {
          var loginView = loginViewType as IPresentationStyle;
          if (loginView != null)
          {
            model.PagePresenter.PresentPage(loginView);
            LoginHelper.DestroyUserCredentials();
            MessagingCenter.Send((object)this, Constants.LogoutMessage);
          }
        }
      };

      LoginLeftLine.BackgroundColor = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeStandardFontColor;
      LoginRightLine.BackgroundColor = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeStandardFontColor;
      LoginButtonLabel.StandardColor = TemplateModuleBasicPointCounterStylesheet.LoginButtonFontColor;
      LoginButtonLabel.DepressedColor = TemplateModuleBasicPointCounterStylesheet.LoginButtonFontDepressedColor;
      LoginButtonLabel.FontSize = TemplateModuleBasicPointCounterStylesheet.LoginButtonFontSize;
      LoginButtonLabel.FontFamily = TemplateModuleBasicPointCounterStylesheet.LoginButtonFont;
      LoginButtonLabel.FontAttributes = TemplateModuleBasicPointCounterStylesheet.LoginButtonFontAttributes;
      LoginButtonLabel.Text = AppResources.PointCounterLogin;

      LoginMessageLabel.FontFamily = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeFont;
      LoginMessageLabel.FontAttributes = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeFontAttributes;
      LoginMessageLabel.FontSize = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeFontSize;
      LoginMessageLabel.StandardColor = TemplateModuleBasicPointCounterStylesheet.LoginWelcomeStandardFontColor;
      LoginMessageLabel.DepressedColor = TemplateModuleBasicPointCounterStylesheet.LoginButtonFontDepressedColor;
      LoginLabelStack.Spacing = TemplateModuleBasicPointCounterStylesheet.LoginStackSpacing;
      LoginMessageLabel.Text = AppResources.PointCounterLoginWelcome;

      // The lines are made transparent rather than removed, so they still take up their width in
      // the calculations in OnBindingContextChanged.
      if (TemplateModuleBasicPointCounterStylesheet.HideLines)
      {
        LeftLine.Opacity = 0;
        RightLine.Opacity = 0;
        LoginLeftLine.Opacity = 0;
        LoginRightLine.Opacity = 0;
      }
    }

    protected override void LayoutChildren(double x, double y, double width, double height)
    {
      base.LayoutChildren(x, y, width, height);

      // Relies on Stylesheet being non-null, which the constructor ensures by assigning a default.
      var bgPadding = Stylesheet.GetBackgroundPadding();
      var contentPadding = Stylesheet.GetContentPadding();

      // The background is inset by the background padding. For example, with width 320, left 10
      // and right 14, it starts at x 10 and is 296 wide.
      double relativeX = bgPadding.Left;
      double relativeY = bgPadding.Top;
      double relativeWidth = width - bgPadding.Left - bgPadding.Right;
      double relativeHeight = height - bgPadding.Top - bgPadding.Bottom;

      AbsoluteLayout.SetLayoutBounds(Background, new Rectangle(relativeX, relativeY, relativeWidth, relativeHeight));

      // Both buttons share the content-padded rectangle, and the TargetPointValue setter keeps
      // only one of them visible.
      relativeX = contentPadding.Left;
      relativeY = contentPadding.Top;
      relativeWidth = width - contentPadding.Left - contentPadding.Right;
      relativeHeight = height - contentPadding.Top - contentPadding.Bottom;

      AbsoluteLayout.SetLayoutBounds(Button, new Rectangle(relativeX, relativeY, relativeWidth, relativeHeight));
      AbsoluteLayout.SetLayoutBounds(LoginButton, new Rectangle(relativeX, relativeY, relativeWidth, relativeHeight));
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      var bindingContext = BindingContext as HomeCellModel;
      if (bindingContext != null)
      {
        // Only a non-null stylesheet is applied, so a context without one keeps the current
        // styling.
        if (bindingContext.Stylesheet != null)
        {
          Stylesheet = bindingContext.Stylesheet;
        }

        ITextMeasurement textMeasurementService = App.Container.Resolve<ITextMeasurement>();
        // The available width comes from the scaled screen width minus the content paddings, not
        // from this view's own width, so it can be known before layout.
        double screenWidth =
          App.Container.Resolve<IScreenSize>().GetScaledScreenSize().Width
          - Stylesheet.GetContentPadding().Left
          - Stylesheet.GetContentPadding().Right;
        // The caption is measured with a maximum width of 1000, and 2 is added as a margin.
        double pointLabelWidth =
          textMeasurementService.MeasureTextSize(bindingContext.SecondaryText, 1000, PointLabel.FontSize, PointLabel.FontFamily).Width
          + 2;

        //remove the spacers and empty lines if it doesn't fit
        if (pointLabelWidth < screenWidth)
        {
          // For example, available 300, caption 100, spacing 10 and line width 20 give a total of
          // 100 + 20 + 40 = 160, so each spacer gets (300 - 160) / 2 - 10 = 60.
          double totalWidth = pointLabelWidth + (PointLabelStack.Spacing * 2) + (LeftLine.WidthRequest * 2);
          if (totalWidth < screenWidth)
          {
            double spacerWidth = ((screenWidth - totalWidth) / 2) - PointLabelStack.Spacing;
            LeftSpacer.WidthRequest = spacerWidth;
            RightSpacer.WidthRequest = spacerWidth;
          }
          else
          {
            // When the caption fits but the spacers and lines together do not, the spacers are
            // dropped and the lines are resized. For example, available 300, caption 250 and
            // spacing 10 give lines of (300 - 250 - 20) / 2 = 15 each.
            PointLabelStack.Children.Remove(LeftSpacer);
            PointLabelStack.Children.Remove(RightSpacer);
            double lineWidth = (screenWidth - pointLabelWidth - (2 * PointLabelStack.Spacing)) / 2;
            LeftLine.WidthRequest = lineWidth;
            RightLine.WidthRequest = lineWidth;
          }
        }
        else
        {
          // A caption at least as wide as the available space loses both spacers and both lines,
          // leaving only the text.
          PointLabelStack.Children.Remove(LeftSpacer);
          PointLabelStack.Children.Remove(RightSpacer);
          PointLabelStack.Children.Remove(LeftLine);
          PointLabelStack.Children.Remove(RightLine);
        }
          
      }
    }

    private double CalculateHeight()
    {
      // These start as the labels' font families. On Android the lambda below replaces a default
      // font with null before measuring.
      string pointNumberFont = PointNumber.FontFamily;
      string pointLabelFont = PointLabel.FontFamily;

      // The second argument of Device.OnPlatform runs only on Android. The iOS argument is null,
      // so iOS keeps the families read above.
      Device.OnPlatform(null, () =>
        {
          if (PointNumber.isUsingDefaultFont())
          {
            pointNumberFont = null;
          }
          else
          {
            pointNumberFont = PointNumber.FontFamily;
          }
          if (PointLabel.isUsingDefaultFont())
          {
            pointLabelFont = null;
          }
          else
          {
            pointLabelFont = PointLabel.FontFamily;
          }
        });

      var textMeasurementService = App.Container.Resolve<ITextMeasurement>();
      // Fixed sample strings are measured instead of the current values, so the height stays the
      // same whatever number or caption is shown.
      var pointNumberSize = textMeasurementService.MeasureTextSize("1234567890", double.MaxValue, PointNumber.FontSize, pointNumberFont);
      var pointLabelSize = textMeasurementService.MeasureTextSize("Mg", double.MaxValue, PointLabel.FontSize, pointLabelFont);

      // For example, number height 40, caption height 20, spacing 5, top paddings 10 and 15, and
      // bottom paddings 8 and 4 give 40 + 20 + 5 + 15 + 8 = 88.
      double finalHeight = pointNumberSize.Height + pointLabelSize.Height + LabelStack.Spacing;

      // Both paddings are measured from the same outer edge in LayoutChildren, so only the larger
      // of each pair is added.
      finalHeight += Math.Max(Stylesheet.GetBackgroundPadding().Top, Stylesheet.GetContentPadding().Top);
      finalHeight += Math.Max(Stylesheet.GetBackgroundPadding().Bottom, Stylesheet.GetContentPadding().Bottom);

      return finalHeight;
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
     
      switch (propertyName)
      {
        // Values set through the binding bypass the CLR setter, so reassigning the property runs
        // its visibility and label logic for them.
        case "TargetPointValue":
          TargetPointValue = TargetPointValue;
          break;
      }
    }
  }
}
