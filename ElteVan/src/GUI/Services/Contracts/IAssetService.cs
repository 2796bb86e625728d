/*
 * Service that resolves an image name to a Xamarin.Forms ImageSource.
 */
using Xamarin.Forms;

namespace ElteVan.GUI.Services.Contracts {
    public interface IAssetService {

        ImageSource ImageSourceWithName(string imageName);
    }


}
