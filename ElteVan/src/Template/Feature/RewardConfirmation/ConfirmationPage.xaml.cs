/*
 * Modal page that lists the rewards the caller placed in ActionRewards, with one row per point or
 * store item reward. Each time it appears, FillContent rebuilds the detail stack from the current
 * list and the content then fades in from transparent. PageWasShown also routes into OnAppearing,
 * so a presenter that reports the page as shown triggers the same refill. The close button asks
 * PresentingPage to dismiss the page, so the presenter must set that property for closing to work.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Autofac;
using ElteVan.GUI.Contracts;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.Domain.DTO.User.V2;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.GUI.Helpers;
using ElteVan.GUI.Views;
using ElteVan.Mobile;
using ElteVan.Mobile.Localization;

namespace ElteVan.Template.Feature.RewardConfirmation
{
    public partial class PointConfirmationPage : ContentPage, IModalPage, IConfirmationScreen, IPresentationStyle, IPageAppearing
    {
        public PointConfirmationPage()
        {
            InitializeComponent();

            Title = AppResources.Congratulations;

            // Starts invisible so OnAppearing can fade it in only after the rows are built.
            ContentContainer.Opacity = 0;

            ButtonLabel.Text = AppResources.Close;

            // With no presenter assigned, the close button does nothing.
            CloseButton.ClickedHandler = () =>
            {
                if (PresentingPage != null)
                {
                    PresentingPage.DismissModalPage();
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Filling before the fade means the rows are already in place when the container
            // becomes visible.
            FillContent();

            ContentContainer.FadeTo(1, 250, Easing.Linear);
        }

        /// <summary>
        /// Virtual so subclasses can lay out rewards differently, using GetSuccessLabel and
        /// GetDetailContainer to reach the named elements. It clears the stack first, so repeated
        /// appearances rebuild the rows rather than adding duplicates.
        /// </summary>
        protected virtual void FillContent()
        {
            //clear everything off
            DetailStackLayout.Children.Clear();

            // A null list leaves the detail stack empty.
            if (ActionRewards != null)
            {

                for (int i = 0; i < ActionRewards.Count; i++)
                {
                    var actionReward = _actionRewards[i];
                    IConfirmationCell rewardCell = null;

                    // Reward types other than Point and StoreItem get no cell and are skipped.
                    if (actionReward.ActionType == ActionRewardType.Point)
                    {
                        rewardCell = new PrimaryPointConfirmView() { ActionReward = (ActionPointReward)actionReward };
                    }
                    else if (actionReward.ActionType == ActionRewardType.StoreItem)
                    {
                        rewardCell = new RewardConfirmView() { ActionReward = (ActionStoreItemReward)actionReward };
                    }

                    if (rewardCell != null)
                    {
                        // Every row except the last list entry shows a separator. With three
                        // rewards, rows 0 and 1 show one and row 2 does not. If the last entry is
                        // a skipped type, the row before it still keeps its separator.
                        if (i < _actionRewards.Count - 1)
                        {
                            rewardCell.SetSeparatorVisibility(true);
                        }
                        else
                        {
                            rewardCell.SetSeparatorVisibility(false);
                        }

                        // A cell that is not a View is never added to the layout.
                        View view = rewardCell as View;
                        if (view != null)
                        {
                            DetailStackLayout.Children.Add(view);
                        }
                    }
                }
            }

        }

        protected Label GetSuccessLabel()
        {
            return SuccessMessage;
        }

        protected StackLayout GetDetailContainer()
        {
            return DetailStackLayout;
        }

        #region IModalPage implementation

        /// <summary>
        /// Only the Container element is handed to the presenter as modal content, not the whole
        /// page.
        /// </summary>
        public View ModalContent
        {
            get
            {
                return Container;
            }
        }

        public IModalPresenter PresentingPage
        {
            get;
            set;
        }

        public bool ShouldPresent(IModalPresenter presenter)
        {
            return true;
        }

        /// <summary>
        /// Dismissal is never refused.
        /// </summary>
        public async Task<bool> ShouldDismiss(IModalPresenter presenter)
        {
            return true;
        }

        public bool ShowCloseButton
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IPageAppearing

        public void PageWillBeShown()
        {

        }

        /// <summary>
        /// Reuses OnAppearing so a presenter's "shown" notice refills the rows and replays the
        /// fade.
        /// </summary>
        public void PageWasShown()
        {
            OnAppearing();
        }

        public void PageWillBeHidden()
        {

        }

        public void PageWasHidden()
        {

        }

        #endregion

        private List<ActionReward> _actionRewards;
        /// <summary>
        /// Setting the list does not refresh the page; new rewards appear at the next OnAppearing.
        /// </summary>
        public List<ActionReward> ActionRewards
        {
            get
            {
                return (_actionRewards);
            }
            set
            {
                _actionRewards = value;
            }
        }

        #region IConfirmationScreen

        public PresentationStyle PreferredPresentationStyle
        {
            get
            {
                return PresentationStyle.Modal;
            }
        }

        #endregion
    }
}
