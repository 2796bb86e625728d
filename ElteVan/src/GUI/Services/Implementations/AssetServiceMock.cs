/*
 * Hands out one lazily created shared instance whose only method loads a Xamarin.Forms image from
 * a file by name.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.GUI.Services.Implementations
{
    public class AssetServiceMock
    {

        /// <summary>
        /// Backing field for Get; it is public, so callers can also replace or clear it.
        /// </summary>
        public static AssetServiceMock _service;

        public AssetServiceMock()
        {

        }

        public static AssetServiceMock Get()
        {
            if (_service == null)
            {
                _service = new AssetServiceMock();
            }
            return _service;
        }

        public ImageSource ImageSourceWithName(String imageName)
        {
            return ImageSource.FromFile(imageName);
        }
    }
}
