/*
 * Extends StorePage with a SelectorStoreLayout whose segmented mode selector filters the store by
 * reward type. The first load finds the selector empty, so it fetches reward types for CategoryID
 * instead of store content. It turns each type into a segment, sizes and fills the selector,
 * selects the first segment and fades it in. A segment click stores the segment value in TypeID
 * and calls LoadFromServer again; that call now reaches the base loader. After the base class
 * handles store content, the reward types are fetched again so that each segment's badge shows the
 * current quantity for its type.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ElteVan.GUI.Services.Implementations;
using ElteVan.GUI.Models;
using System.Linq;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.BasicStore
{
    public class StoreSelectorPage : StorePage
    {
        /// <summary>
        /// Created once in the StoreContainer getter and returned on every later read.
        /// </summary>
        SelectorStoreLayout _raffleLayout;

        public StoreSelectorPage() : base ()
        {
        }

        protected override AbsoluteLayout StoreContainer
        {
            get
            {
                if (_raffleLayout == null)
                {
                    _raffleLayout = new SelectorStoreLayout();
                    _raffleLayout.Padding = new Thickness(0);
                    _raffleLayout.BackgroundColor = TemplateFeatureBasicStoreStylesheet.BackgroundColor.AddLuminosity(-0.05);
                    
                    // The base class's StoreStack becomes the scrollable content of the layout.
                    _raffleLayout.ContentScrollView.Content = StoreStack;
                    _raffleLayout.ModeSelector.ClickedHandler = (Segment<string> segment) => {
                        _prevRewardCount = -1;
                        TypeID = segment.Value;
                        
                        // We should load from server if we're response the very first selector tap
                        LoadFromServer((StoreStack.Children.Count > 0) ? false : true);
                    };
                }


                return _raffleLayout;
            }
        }

        protected override void LoadFromServer(bool shouldRefresh = false)
        {
            SelectorStoreLayout selectorLayout = StoreContainer as SelectorStoreLayout;


            // If StoreContainer is not a SelectorStoreLayout, nothing is loaded.
            if (selectorLayout == null) return;

            // An empty selector means the types have not been loaded yet; this branch does not
            // call base.LoadFromServer.
            if (selectorLayout.ModeSelector.Segments.Count == 0)
            {
                // First, load the types.
                selectorLayout.ModeSelector.Opacity = 0;
                GUIContentService.SharedService.GetRewardTypes(CategoryID, (IList<RewardType> types) => {

                    // A null result leaves the selector empty and at opacity 0, so the next
                    // LoadFromServer call requests the types again.
                    if (types == null) return;

                    Device.BeginInvokeOnMainThread(() => {

                        // Convert the RewardTypes to a segment list
                        List<Segment<string>> segments=  new List<Segment<string>>();

                        foreach (RewardType type in types)
                        {
                            // Each segment shows the type name in upper case and carries the type
                            // ID as its value, which the click handler copies into TypeID.
                            segments.Add(new Segment<string>()
                                {
                                    Display = type.Name.ToUpper(),
                                    Value = type.ID
                                });
                        }

                        // Layout the segments
                        selectorLayout.ModeSelector.MinimumWidthRequest = selectorLayout.ModeSelector.WidthRequestForSegments(segments);
                        // The width is fixed to the minimum computed for these segments.
                        selectorLayout.ModeSelector.WidthRequest = selectorLayout.ModeSelector.MinimumWidthRequest;
                        selectorLayout.ModeSelector.AddSegments(segments);


                        // Guards against an empty type list, which would leave nothing to select.
                        if ((selectorLayout.ModeSelector.Segments != null) && (selectorLayout.ModeSelector.Segments.Count > 0))
                        selectorLayout.ModeSelector.SelectedSegment = selectorLayout.ModeSelector.Segments.First();

                        selectorLayout.ModeSelector.FadeTo(1, 250);
                    });

                });

            }
            else
                base.LoadFromServer(shouldRefresh);
        }

        protected override void HandleStoreContent(List<StoreCellModel> headers, List<StoreCellModel> purchases, List<StoreCellModel> available)
        {
            // The base class handles the content first; the badge refresh follows as a separate
            // request.
            base.HandleStoreContent(headers, purchases, available);

            // Get the latest RewardType counts here
            SelectorStoreLayout selectorLayout = StoreContainer as SelectorStoreLayout;

            if (selectorLayout != null)
            {
                GUIContentService.SharedService.GetRewardTypes(CategoryID, (IList<RewardType> types) => {

                            if (types == null) return;

                            Device.BeginInvokeOnMainThread(() => {
                            foreach (RewardType type in types)
                            {
                                IList<Segment<string>> segments = selectorLayout.ModeSelector.GetSegmentsWithValue(type.ID);
                                // A badge is updated only when exactly one segment carries the
                                // type ID; a quantity of 3 shows "3", and 0 or less clears the
                                // badge.
                                if ((segments != null) && (segments.Count == 1))
                                {
                                    if (type.Quantity > 0)
                                        segments[0].BadgeText = type.Quantity.ToString();
                                    else
                                        segments[0].BadgeText = null;
                                }
                            }
                            });

                });
            }
        }


        /// <summary>
        /// Delegates presentation preparation to the selector layout.
        /// </summary>
        protected override void PrepareContentToBePresented()
        {
            SelectorStoreLayout selectorLayout = StoreContainer as SelectorStoreLayout;
            if (selectorLayout != null)
                selectorLayout.PrepareContentToBePresented();
        }


    }
}
