using Xamarin.Forms;

namespace ElteVan.GUI.Services.Contracts
{
	/// <summary>
	/// Measures images so layouts can size around them.
	/// </summary>
	public interface IImageMeasurement
	{
		/// <summary>
        ///  Measures the background for the point image size, note that there is
        ///  a 5% margin added for each of the width and height which is accounted for in this measurement
        /// </summary>
		Size GetBackgroundPointImageSize();

		/// <summary>
        ///  Measures the size of the image resource with the given name.
        /// </summary>
        Size GetImageSizeForResourceNamed(string resourceName);
    }
}
