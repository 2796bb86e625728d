/*
 * At construction, binds the view's image to the item's ImageSource property and its label to
 * PrimaryText, both by property name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElteVan.Template.Feature.Menu
{
    public partial class CenteredImageCellView : ContentView
    {
        public CenteredImageCellView()
        {
            InitializeComponent();

            Image.SetBinding(Image.SourceProperty, "ImageSource");
            Label.SetBinding(Label.TextProperty, "PrimaryText");
        }
    }
}
