/*
 * Renders one row of the store list as up to two item tiles side by side, bound to a
 * List<StoreCellModel> with one or two entries. When the binding context changes, the left and
 * right tiles are filled from the first and second models, and a tile with no model is hidden.
 * Tapping a tile records an analytics event. Depending on the first model's type, it then builds
 * either a purchase page for the reward or a store page filtered by the tapped category, and
 * presents it through the first model's page presenter. LayoutChildren sizes both tiles inside the
 * stylesheet margin.
 */
using System;
using System.Collections.Generic;
using ElteVan.GUI.Models;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElteVan.GUI.Contracts;

namespace ElteVan.Template.Feature.BasicStore
{
    public partial class StoreAvailableCellView : ContentView
    {
        /// <summary>
        /// Horizontal gap between the two tiles. It is static and public, so changing it affects
        /// the layout of every instance.
        /// </summary>
        public static double SpaceBetweenItems = 20;

		public StoreAvailableCellView ()
        {
            InitializeComponent();

            // Both tiles' badges start hidden.
            LeftItem.GetBadge().IsVisible = false;
            RightItem.GetBadge().IsVisible = false;
            
            HeightRequest = TemplateFeatureBasicStoreStylesheet.AvailableCellHeight;

            // Shared tap logic for both tiles. It reads the bound list when the tap happens, not
            // at construction, so it always acts on the current binding. It does nothing when the
            // context is null, empty or not a List<StoreCellModel>.
            Action<StoreAvailableItemView> clickHandler = itemView => {
                
                List<StoreCellModel> itemModels = BindingContext as List<StoreCellModel>;
                if (itemModels != null && itemModels.Count > 0) {
                    BaseItem item = itemView.Reward;

                    IPresentationStyle nextView = null;
                    // Only the first model's Type decides the page for either tile. A row is
                    // treated as all rewards or all categories.
                    if (itemModels[0].Type == StoreCellModelType.AvailableReward) {
                        App.Tracker.RecordEvent("StorePage", AnalyticsActions.Tapped, itemView.Reward.Name, itemView.Reward.Price);
                        
                        RewardItem reward = item as RewardItem;
                        // If a reward-type row's item is not a RewardItem, nextView stays null and
                        // no page is presented.
                        if (reward != null) {
                            nextView = ViewFactory.GetViewWithType("PurchasePage") as IPresentationStyle;
                            IPurchaseScreen purchaseScreen = nextView as IPurchaseScreen;
                            if (purchaseScreen != null) {
                                purchaseScreen.AvailablePoints = itemView.AvailablePoints;
                                purchaseScreen.Reward = reward;
                                // A purchase always starts at quantity 1 with no shipping address,
                                // whatever was set before.
                                purchaseScreen.Quantity = 1;
                                purchaseScreen.ShippingAddress = null;
                            }
                        }
                        
                    } else if (itemModels[0].Type == StoreCellModelType.Category) {
                        App.Tracker.RecordEvent("CategoryPage", AnalyticsActions.Tapped, itemView.Reward.Name, itemView.Reward.Quantity);
                        
                        nextView = ViewFactory.GetViewWithType("StorePage") as IPresentationStyle;
                        IStorePage storePage = nextView as IStorePage;
                        if (storePage != null) {
                            // The new store page is scoped to the tapped category through the
                            // item's ID.
                            storePage.CategoryID = item.ID;
                        }
                    }

                    if (nextView != null) {
                        // The first model's presenter is used even when the right tile was tapped.
                        itemModels[0].PagePresenter.PresentPage(nextView);
                    }
                }
            };
            
            // Applies stylesheet fonts, colours, badge offsets and text-box height to a tile. Both
            // tiles are styled the same way.
            Action<StoreAvailableItemView> configureStoreView = itemView => {
                itemView.MaxTextBoxHeight = TemplateFeatureBasicStoreStylesheet.AvailableCellMaxTextBoxHeight;
                itemView.BadgeXOffset = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeHorizOffset;
                itemView.BadgeYOffset = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeVertOffset;
                itemView.BadgeColor = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeColor;
                itemView.InsufficientBadgeColor = TemplateFeatureBasicStoreStylesheet.AvailableCellInsufficientBadgeColor;
                
                itemView.GetLabel().FontFamily = TemplateFeatureBasicStoreStylesheet.AvailableCellFont;
                itemView.GetLabel().FontAttributes = TemplateFeatureBasicStoreStylesheet.AvailableCellFontAttribute;
                itemView.GetLabel().TextColor = TemplateFeatureBasicStoreStylesheet.AvailableCellFontColor;
                itemView.GetLabel().FontSize = TemplateFeatureBasicStoreStylesheet.AvailableCellFontSize;

                itemView.GetPointsLabel().FontFamily = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeFont;
                itemView.GetPointsLabel().FontAttributes = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeFontAttribute;
                itemView.GetPointsLabel().TextColor = TemplateFeatureBasicStoreStylesheet.AvailableCellBadgeFontColor;
            };
            configureStoreView(LeftItemView);
            // Each handler captures its own tile, so clickHandler knows which item was tapped.
            LeftItem.ClickedHandler = () => { clickHandler(LeftItemView); };
           
            configureStoreView(RightItemView);
            RightItem.ClickedHandler = () => { clickHandler(RightItemView); };
		}

        protected override void LayoutChildren(double x, double y, double width, double height) {
            base.LayoutChildren(x, y, width, height);

            Xamarin.Forms.Thickness margin = TemplateFeatureBasicStoreStylesheet.AvailableCellMargin;
            
            // Each tile gets half of the width inside the margins, minus half the gap. For
            // example, width 400 with left and right margins of 10 and a gap of 20 gives 380 / 2 −
            // 10 = 180.
            double w = (width - margin.Left - margin.Right) / 2 - SpaceBetweenItems / 2;
            double h = height - margin.Top - margin.Bottom;

            double x1 = margin.Left;
            double y1 = margin.Top;
            AbsoluteLayout.SetLayoutBounds(LeftItem, new Rectangle(x1, y1, w, h));

            x1 = x1 + x1 + w;
            AbsoluteLayout.SetLayoutBounds(RightItem, new Rectangle(x1, y1, w, h));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            List<StoreCellModel> itemModels = BindingContext as List<StoreCellModel>;

            if (itemModels != null && itemModels.Count > 0) {
                // The badge kind comes from the first model and applies to both tiles. Rewards
                // show the points required, and categories show a disclosure marker.
                BadgeContentType type = (itemModels[0].Type == StoreCellModelType.AvailableReward) ? BadgeContentType.PointsRequired : BadgeContentType.Disclosure;
                if (itemModels.Count > 0) {
                    BaseItem item = itemModels[0].Reward;
                    LeftItem.IsVisible = true;
                    LeftItemView.SetRewardWithAvailablePoints(item, itemModels[0].PointsAvailable, type);
                } else {
                    LeftItem.IsVisible = false;
                }
            
                // A single-entry list leaves the right tile hidden. This happens, for example, in
                // the last row of an odd item count.
                if (itemModels.Count > 1) {
                    BaseItem item = itemModels[1].Reward;
                    RightItem.IsVisible = true;
                    RightItemView.SetRewardWithAvailablePoints(item, itemModels[1].PointsAvailable, type);
                } else {
                    RightItem.IsVisible = false;
                }
            } else {
                // With no usable context, both tiles are hidden and cleared with a null item, 0
                // points and no badge, so recycled cells don't show stale items.
                LeftItem.IsVisible = false;
                LeftItemView.SetRewardWithAvailablePoints(null, 0, BadgeContentType.None);
                RightItem.IsVisible = false;
                RightItemView.SetRewardWithAvailablePoints(null, 0, BadgeContentType.None);
            }
        }
	}
}
