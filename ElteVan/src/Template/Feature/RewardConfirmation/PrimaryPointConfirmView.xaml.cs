/*
 * Confirmation row for a points reward, showing the point count in a round badge together with the
 * reward's name and message. Setting ActionReward fills the labels. On each layout pass the badge
 * text size is scaled to the badge width according to how many characters the count has.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.RewardConfirmation
{
    public partial class PrimaryPointConfirmView : ContentView, IConfirmationCell
    {
        public PrimaryPointConfirmView()
        {
            InitializeComponent();
            PointsBadge.WidthRequest = TemplateFeatureRewardConfirmationStylesheet.BadgeSize;
            PointsBadge.HeightRequest = TemplateFeatureRewardConfirmationStylesheet.BadgeSize;
            // Paired with the equal width and height set above, this oversized radius gives the
            // badge its round shape.
            BadgeBackground.CornerRadius = double.MaxValue;
        }

        #region IConfirmationCell

        private ActionPointReward _actionReward;
        public ActionReward ActionReward
        {
            get
            {
                return _actionReward;
            }
            set
            {
                var pointUpdated = value as ActionPointReward;
                // A non-null reward of another type is ignored, so the previous reward and labels
                // stay. A null value clears the field but leaves the old label text.
                if (value != null && pointUpdated == null)
                {
                    return;
                }
                _actionReward = pointUpdated;

                if (_actionReward != null)
                {
                    int points = _actionReward.Points;
                    PointsLabel.Text = PointHelper.ConvertIntToStringWithNumberOfDigits(points, 4);
                    Title.Text = _actionReward.Name;
                    DetailLabel.Text = _actionReward.Message;
                }
            }
        }

        public void SetSeparatorVisibility(bool visible)
        {
            Separator.IsVisible = visible;
        }

        public Label NameLabel
        {
            get
            {
                return Title;
            }
        }

        public Label MessageLabel
        {
            get
            {
                return DetailLabel;
            }
        }

        #endregion

        /// <summary>
        /// Font size comes from the requested badge width, not the measured one. For a badge of 60,
        /// "12" gives 60/1.8 ≈ 33.3, "123" gives 60/2.3 ≈ 26.1, and "1234" or longer gives 20.
        /// Empty or null text uses the largest size.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);
            var boxBounds = PointsBadge.WidthRequest;
            if (PointsLabel.Text == null || PointsLabel.Text.Length <= 2)
            {
                PointsLabel.FontSize = boxBounds / 1.8;
            }
            else if (PointsLabel.Text.Length == 3)
            {
                PointsLabel.FontSize = boxBounds / 2.3;
            }
            else
            {
                PointsLabel.FontSize = boxBounds / 3;
            }
        }
    }
}
