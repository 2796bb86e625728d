/*
 * Implements IConfirmationCell for store item rewards only. The ActionReward setter accepts any
 * ActionReward but keeps it only when it is an ActionStoreItemReward. Any other kind stores null,
 * so the getter returns null and the labels keep their previous text.
 */
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using Xamarin.Forms;

namespace ElteVan.Template.Feature.RewardConfirmation
{
    /// <summary>
    /// Confirmation row for a store item earned by an action: the reward's name and the action's
    /// message, in the stylesheet's reward font, with a separator under it.
    /// </summary>
    public class RewardConfirmView : ContentView, IConfirmationCell
    {
        readonly Label _nameLabel;
        readonly Label _messageLabel;
        readonly BoxView _separator;

        public RewardConfirmView()
        {
            _nameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = TemplateFeatureRewardConfirmationStylesheet.RewardFont,
                FontSize = TemplateFeatureRewardConfirmationStylesheet.RewardNameFontSize,
                TextColor = TemplateFeatureRewardConfirmationStylesheet.FontColor
            };
            _messageLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = TemplateFeatureRewardConfirmationStylesheet.RewardFont,
                FontSize = TemplateFeatureRewardConfirmationStylesheet.RewardMessageFontSize,
                TextColor = TemplateFeatureRewardConfirmationStylesheet.FontColor
            };
            // A box one unit high serves as the dividing line.
            _separator = new BoxView { HeightRequest = 1, Color = AppStylesheet.SeparatorColor };
            Content = new StackLayout { Spacing = 6, Children = { _nameLabel, _messageLabel, _separator } };
        }

        private ActionStoreItemReward _actionReward;
        public ActionReward ActionReward
        {
            get
            {
                return _actionReward;
            }
            set
            {
                _actionReward = value as ActionStoreItemReward;
                if (_actionReward != null)
                {
                    // Falls back to the action reward's own Name when no store item is attached.
                    _nameLabel.Text = _actionReward.Reward != null ? _actionReward.Reward.Name : _actionReward.Name;
                    _messageLabel.Text = _actionReward.Message;
                }
            }
        }

        /// <summary>
        /// A hidden separator is left out of the StackLayout's layout, so the row loses that line's
        /// height.
        /// </summary>
        public void SetSeparatorVisibility(bool visible)
        {
            _separator.IsVisible = visible;
        }
    }
}
