/*
 * Shows an image in a tinted box and fades it in once it loads. The inner image reports load
 * completion through a property-change hook. Without resize, that hook sizes the image to the box
 * and fades it in. With resize, OnSizeAllocated animates the box height to fit the image, once per
 * source. Either path ends by calling LoadingFinished.
 */
using System;

using Xamarin.Forms;

namespace ElteVan.GUI.Views
{
	public class WebImage: AbsoluteLayout
	{
		private bool _resizeEnabled;
		private bool _resized;
		private LoaderImage _image;

		public WebImage()
		{
			BackgroundColor = Color.Silver.MultiplyAlpha(0.2);
			Children.Add(Image, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
		}

		public void EnableResize(double initialHeight){
			// Heights below 1 are rejected; for example, 0.5 throws. The value becomes the box's
			// requested height until the fit animation runs.
			if (initialHeight < 1){
				throw new Exception("Unable to enable resize, initial height must be greater than 1");
			}
			HeightRequest = initialHeight;
			_resizeEnabled = true;
		}

		public void DisableResize(){
			_resizeEnabled = false;
		}

		public Action LoadingFinished{
			get;set;
		}

		protected override void OnSizeAllocated (double width, double height)
		{
			base.OnSizeAllocated (width, height);
			// Runs at most once per source, because _resized is cleared only by the Source setter.
			if (Children.Count < 1 || _resized){
				return;
			}

			if (width > 0 && height > 0){
				var childImage = Children[0] as LoaderImage;
				if (childImage != null && childImage.Width > 1 && childImage.Height > 0){
					// Set before the resize check, so a box with resize disabled also skips
					// further passes for this source.
					_resized = true;

					if (!_resizeEnabled){
						return;
					}

					var initialHeight = height;
					var desiredHeight = height;

					// If the image is as wide as the box but shorter, the box shrinks to the image
					// height. If the image is narrower, the height scales by the width ratio: a
					// 300x100 box with an image 150 wide gives 200.
					if (childImage.Height < height && Math.Abs(childImage.Width - width) < 1) {
						desiredHeight = childImage.Height;
					} else if (childImage.Width < width){
						desiredHeight = (width / childImage.Width) * height;
					}

					var initialColor = BackgroundColor;
					var animation = new Animation((Action<double>)((double progress) =>
						{
							Image.WidthRequest = width;
							// Height moves from the allocated height to the target as the eased
							// progress goes from 0 to 1, while the background alpha fades to zero.
							HeightRequest = ((desiredHeight - initialHeight) * progress) + initialHeight;
							BackgroundColor = new Color(initialColor.R, initialColor.G, initialColor.B, initialColor.A * (1 - progress));
						}), 0, 1);
					animation.Commit(this, Guid.NewGuid ().ToString (), 16, 500, Easing.CubicInOut, (double arg1, bool arg2) => {
	                    Image.FadeTo(1, 250);
						if (LoadingFinished != null) {
							LoadingFinished();
						}
	                });
				}
			}
		}

		public ImageSource Source{
			get { return Image.Source; }
			set {
				_resized = false;
				// Hidden until one of the load paths fades it back in.
				Image.Opacity = 0;
				Image.Source = value;
			}
		}

		private LoaderImage Image{
			get{
				if (_image == null){
					_image = new LoaderImage ();
					_image.Aspect = Aspect.AspectFit;
					_image.HorizontalOptions = LayoutOptions.Center;
					_image.LoadingFinished = (image) => {
						if (!_resizeEnabled){
							image.WidthRequest = WidthRequest;
							image.HeightRequest = HeightRequest;
							ForceLayout();

							var initialColor = BackgroundColor;
							var animation = new Animation((Action<double>)((double progress) =>
								{
									BackgroundColor = new Color(initialColor.R, initialColor.G, initialColor.B, initialColor.A * (1 - progress));
									image.Opacity = progress;
								}), 0, 1);
							animation.Commit(this, Guid.NewGuid ().ToString (), 16, 250, Easing.CubicInOut, (double arg1, bool arg2) => {
			                    if (LoadingFinished != null) {
									LoadingFinished();
								}
			                });
						}
					};
				}
				return _image;
			}
		}

		public Image GetImage(){
			return Image;
		}
	    
		private class LoaderImage: Image
		{
			public LoaderImage() { }

			public Action<LoaderImage> LoadingFinished{
				get; set;
			}

			override protected void OnPropertyChanged (string propertyName = null)
			{
				base.OnPropertyChanged (propertyName);
				// Fires when a change to IsLoading leaves it false, meaning loading has ended.
				if (string.Equals("IsLoading", propertyName, StringComparison.CurrentCultureIgnoreCase) 
					&& !IsLoading
					&& LoadingFinished != null) {
					LoadingFinished(this);
				}
			}
		}
	}
}
