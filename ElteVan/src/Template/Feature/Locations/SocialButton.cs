/*
 * Shows a fixed-size, transparent button whose icon depends on a social link's type, and opens
 * that link's URL when clicked. Setting Link chooses the icon. It hides the button for any type
 * other than Facebook, Twitter or Website. The click handler reads Link at click time, so it uses
 * whatever link was last assigned.
 */
using System;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.Locations
{
    public class SocialButton : BadgedStateButton
    {
        public static double SocialWidth = 29.0;
        public static double SocialHeight = 29.0;

        SocialLink _link;
        StateImage _image;


        public SocialButton() : base()
        {
            // Image is created on first access, so the constructor and the Link setter share one
            // StateImage.
            ContentView = Image;
            WidthRequest = SocialWidth;
            HeightRequest = SocialHeight;
            StandardBackgroundColor = Color.Transparent;
            DepressedBackgroundColor = Color.Transparent;
            ClickedHandler = () =>
            {
                // Only well-formed absolute URLs are opened; exceptions from opening are caught
                // and ignored.
                if (Uri.IsWellFormedUriString(Link.Url, UriKind.Absolute))
                {
                    try
                    {
                        Device.OpenUri(new Uri(Link.Url));
                    }
                    catch
                    {
                    }
                }
            };
        }

        public SocialLink Link
        {
            get => _link;
            set
            {
                _link = value;
                switch (_link.Type)
                {
                    case SocialType.Facebook:
                        Image.StandardImageSource = ImageSource.FromFile("facebook.png");
                        break;
                    case SocialType.Twitter:
                        Image.StandardImageSource = ImageSource.FromFile("twitter.png");
                        break;
                    case SocialType.Website:
                        Image.StandardImageSource = ImageSource.FromFile("weblink.png");
                        break;
                    // Unsupported link types get no image and make the button invisible.
                    default:
                        Image.StandardImageSource = null;
                        this.IsVisible = false;
                        break;
                }
            }
        }

        protected StateImage Image
        {
            get
            {
                if (_image == null)
                {
                    _image = new StateImage();
                }
                return _image;
            }
        }
    }
}
