/*
 * Base for home tiles: it keeps the texts and images that views bind to and raises PropertyChanged
 * on each change. Derived tiles supply Icon and TargetPage and may override RestoreDefaultLabel
 * and Update. UpperCase is applied when a value is read: stored texts keep their case, and the
 * getters upper-case PrimaryText and FeatureDisplayName.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ElteVan.GUI.Contracts;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ElteVan.GUI.Models
{
    /// <summary>
    /// A home page tile read from HomePageContent.json: CellType picks the model, Layout names the
    /// view type that shows it. Views bind to its texts, so they notify on change.
    /// </summary>
    [JsonConverter(typeof(HomeCellModelConverter))]
    public abstract class HomeCellModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Protected so that subclass constructors can set the default title without raising an
        /// event; RestoreDefaultLabel reads it back.
        /// </summary>
        protected string _featureDisplayName;

        private string _primaryText;
        private string _secondaryText;
        private string _badgeText;
        private string _backgroundImage;
        private ImageSource _imageSource;
        /// <summary>
        /// Tiles are shown unless JSON or code sets this to false.
        /// </summary>
        private bool _isVisible = true;
        private bool _upperCase;

        public event PropertyChangedEventHandler PropertyChanged;

        public string CellType { get; set; }

        public string Layout { get; set; }

        public HomeCellModelStylesheet Stylesheet { get; set; }

        public string FeatureDisplayName
        {
            // The ?. operator keeps a null name null in upper-case mode.
            get { return UpperCase ? _featureDisplayName?.ToUpper() : _featureDisplayName; }
            set { _featureDisplayName = value; OnPropertyChanged(); }
        }

        public string PrimaryText
        {
            get { return UpperCase ? _primaryText?.ToUpper() : _primaryText; }
            set { _primaryText = value; OnPropertyChanged(); }
        }

        public string SecondaryText
        {
            get { return _secondaryText; }
            set { _secondaryText = value; OnPropertyChanged(); }
        }

        public string BadgeText
        {
            get { return _badgeText; }
            set { _badgeText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Defaults to the tile's icon.
        /// </summary>
        public ImageSource ImageSource
        {
            // An image set explicitly wins. Otherwise a new file image is built from Icon on each
            // read, or null is returned when the tile has no icon.
            get { return _imageSource ?? (Icon == null ? null : ImageSource.FromFile(Icon)); }
            set { _imageSource = value; OnPropertyChanged(); }
        }

        public string BackgroundImage
        {
            get { return _backgroundImage; }
            // Also notifies BackgroundImageSource, because that property is computed from this
            // field.
            set { _backgroundImage = value; OnPropertyChanged(); OnPropertyChanged(nameof(BackgroundImageSource)); }
        }

        [JsonIgnore]
        public ImageSource BackgroundImageSource => _backgroundImage == null ? null : ImageSource.FromFile(_backgroundImage);

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; OnPropertyChanged(); }
        }

        public virtual bool UpperCase
        {
            get { return _upperCase; }
            set
            {
                // Only the two upper-casing getters depend on this flag, so only they are
                // re-notified.
                _upperCase = value;
                OnPropertyChanged(nameof(PrimaryText));
                OnPropertyChanged(nameof(FeatureDisplayName));
            }
        }

        [JsonIgnore]
        public virtual IPagePresenter PagePresenter { get; set; }

        [JsonIgnore]
        public virtual string Icon => null;

        /// <summary>
        /// The page key the tile opens.
        /// </summary>
        [JsonIgnore]
        public abstract string TargetPage { get; }

        /// <summary>
        /// Back to the signed-out look: no badge or second line, the feature name as the title.
        /// </summary>
        public virtual void RestoreDefaultLabel()
        {
            BadgeText = null;
            SecondaryText = null;
            // Restores the stored name, which the getter upper-cases when UpperCase is set.
            PrimaryText = _featureDisplayName;
        }

        /// <summary>
        /// Does nothing by default; tiles that refresh their data override it.
        /// </summary>
        public virtual void Update()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the name of the calling property.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
