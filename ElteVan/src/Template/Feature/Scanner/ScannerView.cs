/*
 * Builds the barcode scanning area as an absolute layout: a full-size ZXing camera view, a torch
 * toggle in the top-left corner and three thin white boxes drawn over it. Its size comes from the
 * scaled screen size, resolved from the app's Autofac container. The scanner, torch button and
 * instruction label are each created the first time their property is read. The scanner accepts
 * only the barcode formats that BarcodeFormatHelper reports as supported, and the torch button
 * flips that same scanner's torch.
 */
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using ZXing;
using Autofac;
using ElteVan.GUI.Services.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Domain;
using ElteVan.GUI.Helpers;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.Scanner
{
    public class ScannerView : AbsoluteLayout
    {
        /// <summary>
        /// Public static offset in layout units, shared by the torch button and the white boxes;
        /// bounds are computed when the view is built, so changing it later doesn't move views
        /// already placed.
        /// </summary>
        public static double Margin = 20;

        Label _instructionLabel;
        ZXingScannerView _zxScannerView;
        BadgedStateButton _torchButton;

        public ScannerView()
        {
            IScreenSize _screenSize = App.Container.Resolve<IScreenSize>();

            Size screenSize = _screenSize.GetScaledScreenSize();

            WidthRequest = screenSize.Width;

            // Screens taller than 480 get a square area and shorter ones a 16:9 strip, e.g. a
            // width of 320 gives a height of 320 × 9 / 16 = 180.
            if (screenSize.Height > 480)
            	{
                HeightRequest = screenSize.Width;
            } 
            else 
            	{
                HeightRequest = screenSize.Width * 9f / 16f;
            }

            // The scanner is added first, so the torch button and boxes added afterwards draw on
            // top of it.
            Children.Add(ZXScannerView);
            Children.Add(TorchButton);

            BoxView topBoxView = new BoxView { 
                BackgroundColor=Color.White
            };
            // With only YProportional set, 0.5 centres the box vertically while X, width and
            // height stay absolute, so this box is 1 unit wide and Margin tall at x = Margin.
            AbsoluteLayout.SetLayoutFlags(topBoxView, AbsoluteLayoutFlags.YProportional );
            AbsoluteLayout.SetLayoutBounds(topBoxView, new Rectangle(ScannerView.Margin, 0.5, 1, ScannerView.Margin));
            Children.Add(topBoxView);

            BoxView rightBoxView = new BoxView { 
                BackgroundColor=Color.White
            };
            AbsoluteLayout.SetLayoutFlags(rightBoxView, AbsoluteLayoutFlags.YProportional );
            // Same shape as the first box, placed Margin in from the right edge of the screen
            // width.
            AbsoluteLayout.SetLayoutBounds(rightBoxView, new Rectangle(screenSize.Width - ScannerView.Margin, 0.5, 1, ScannerView.Margin));
            Children.Add(rightBoxView);

            BoxView bottomBoxView = new BoxView { 
                BackgroundColor=Color.White
            };
            AbsoluteLayout.SetLayoutFlags(bottomBoxView, AbsoluteLayoutFlags.YProportional );
            // Horizontal 1-unit line from Margin to the screen width minus Margin, e.g. 280 wide
            // on a 320-wide screen.
            AbsoluteLayout.SetLayoutBounds(bottomBoxView, new Rectangle(ScannerView.Margin, 0.5, screenSize.Width - (2 * Margin), 1));
            Children.Add(bottomBoxView);
        }

        Label InstructionLabel
        {
            get
            {
                if (_instructionLabel == null) 
                	{
                    _instructionLabel = new Label() {
                        Text = AppResources.ScanInstructions,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = AppStylesheet.ColorFromKey("DarkFontColor"),
                        FontSize = 14f,
                        FontFamily = AppStylesheet.FontFromKey("Bold"),
                        FontAttributes = AppStylesheet.FontAttributeFromFontKey("Bold"),
                        BackgroundColor = AppStylesheet.ColorFromKey("TransluscentColor")
                    };
                    // X, Y and width are proportional, so (0, 1, 1, AutoSize) spans the full width
                    // at the bottom, with its height sized to the text.
                    AbsoluteLayout.SetLayoutFlags(_instructionLabel, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                    AbsoluteLayout.SetLayoutBounds(_instructionLabel, new Rectangle(0, 1, 1, AbsoluteLayout.AutoSize));

                }
                return _instructionLabel;
            }
        }

        public ZXingScannerView ZXScannerView
        {
            get
            {
                if (_zxScannerView == null) 
               		{
                    _zxScannerView = new ZXingScannerView();
					MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions();
					// Decoding stays with ZXing's own scanner instead of the platform's native
					// one.
					options.UseNativeScanning = false;
		             if (BarcodeFormatHelper.IsSupported(Constants.CodeQR))
		                 	{
		                     options.PossibleFormats.Add(BarcodeFormat.QR_CODE);
		                 }
		 
		             if (BarcodeFormatHelper.IsSupported(Constants.Code128))
		                 	{
		                 options.PossibleFormats.Add(BarcodeFormat.CODE_128);
		             }
		             if (BarcodeFormatHelper.IsSupported(Constants.CodeITF))
                 	{
		                 options.PossibleFormats.Add(BarcodeFormat.ITF);
		             }
					_zxScannerView.Options = options;

                    // All flags are set, so (0, 0, 1, 1) fills the whole layout.
                    AbsoluteLayout.SetLayoutFlags(_zxScannerView, AbsoluteLayoutFlags.All);
                    AbsoluteLayout.SetLayoutBounds(_zxScannerView, new Rectangle(0, 0, 1, 1));
                }
                return _zxScannerView;
            }
        }

        BadgedStateButton TorchButton
        {
            get
            {
                if (_torchButton == null) 
                	{
                    _torchButton = new BadgedStateButton();

                    _torchButton.GetBadge().IsVisible = false;

                    _torchButton.WidthRequest = 40;
                    _torchButton.HeightRequest = 40;

                    _torchButton.StandardBackgroundColor = AppStylesheet.ColorFromKey("TransluscentColor");
                    _torchButton.DepressedBackgroundColor = AppStylesheet.ColorFromKey("FaintColor");
                    _torchButton.FocusedBackgroundColor = AppStylesheet.ColorFromKey("PrimaryAccentColor");


                    // Reads ZXScannerView through its property, so the scanner is created if it
                    // doesn't exist yet.
                    _torchButton.ClickedHandler = () =>
                    	{
                        ZXScannerView.ToggleTorch();
                    };

                    StateImage _torchImage = new StateImage();
                    _torchImage.StandardImageSource = Xamarin.Forms.ImageSource.FromFile("flash.png");

					
                    _torchButton.ContentView = _torchImage;

                    // The property is read here only after _torchButton is assigned, so it returns
                    // this same button; bounds are absolute, Margin from the top-left and 40 by
                    // 40.
                    AbsoluteLayout.SetLayoutBounds(TorchButton, new Rectangle(ScannerView.Margin, ScannerView.Margin, TorchButton.WidthRequest, TorchButton.HeightRequest));
                }
                return _torchButton;
            }
        }


    }
}
