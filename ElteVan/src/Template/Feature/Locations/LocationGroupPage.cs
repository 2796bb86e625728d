/*
 * Shows locations with a row of group buttons under the list. Picking a button filters the list
 * through LocationsListView.GroupID. On the first load the page fetches the business's location
 * groups. It builds one "all" button and one image button per group, widens the selector if the
 * buttons overflow the screen, and selects the first button. Later loads reuse the buttons already
 * built and only reselect the first one.
 */
using System;
using Xamarin.Forms;
using Autofac;
using System.Collections.Generic;
using ElteVan.Domain.Services.Contracts.V2;
using ElteVan.Domain.DTO.Core;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Views;

namespace ElteVan.Template.Feature.Locations
{
    public class LocationGroupPage : LocationsPage
    {
        private StackLayout _stackLayout;
        private SelectorLayout _selectorLayout;
        public LocationGroupPage () : base()
        {
        }

        /// <summary>
        /// Filled from the last successful location-group response, keyed by group ID.
        /// </summary>
        Dictionary<Guid, LocationGroup> Groups { get; set; }
        /// <summary>
        /// Built once: the list fills the top and the selector strip sits below it, with no spacing
        /// between them.
        /// </summary>
        protected override Layout Container 
        {
            get 
            {
                if (_stackLayout == null) 
                {
                    _stackLayout = new StackLayout();
                    _stackLayout.Orientation = StackOrientation.Vertical;
                    _stackLayout.Spacing = 0;
                    _stackLayout.BackgroundColor = TemplateFeatureLocationsStylesheet.BackgroundColor;
                    _stackLayout.Children.Add (LocationsListView);
                    _stackLayout.Children.Add (SelectorLayout);
                }
                return _stackLayout;
            }
        }
        /// <summary>
        /// Returns a new cell each time it is read, so cells never share a view.
        /// </summary>
        protected override ViewCell CellTemplate
        {
            get
            {
                return new LocationGroupViewCell ();
            }
        }
        protected SelectorLayout SelectorLayout
        {
            get
            {
                if(_selectorLayout == null)
                {
                    _selectorLayout = new SelectorLayout ();
                    // A segment's value becomes the list's group filter. The "all" segment carries
                    // null.
                    _selectorLayout.Selector.ClickedHandler = 
                    (segment) =>
                    {
                        LocationsListView.GroupID = segment.Value;
                    };
                }
                return _selectorLayout;
            }

        }
        protected override void InitialLoad ()
        {            
            // The segments already exist, so the page skips the network call and just selects the
            // first ("all") segment again.
            if (this.SelectorLayout.Selector.Segments != null && this.SelectorLayout.Selector.Segments.Count > 0) 
            {
                this.SelectorLayout.Selector.SelectedSegment = this.SelectorLayout.Selector.Segments [0];                
            } 
            else
            {
                App.GetCurrentBusiness ((business) => 
                    {                        
                        var service = App.Container.Resolve<IBusinessService> ();
                        // Groups are requested for the first program only, so the business must
                        // have at least one program.
                        service.GetLocationGroups (business.ID, business.Programs[0].ID, (response) =>
                            {
                                if (response.Code == DomainResponseCode.Success) {
                                    Groups = response.Payload;
                                    // With no groups, the selector stays empty and no segment is
                                    // selected.
                                    if (Groups.Count == 0) {
                                        App.LoggerService.WriteMessage ("No GroupIDs returned from the API");
                                        return;
                                    }                                    
                                    Device.BeginInvokeOnMainThread (async () => 
                                    {
                                        // The strip is hidden while the buttons change and then
                                        // faded back in at the end.
                                        SelectorLayout.SelectorScroll.Opacity = 0;
                                        List<Segment<Guid?>> segments = new List<Segment<Guid?>> ();
                                        segments.Add (new Segment<Guid?> {Value = null, Image = ImageSource.FromFile ("locationGroupAll.png") });

                                        // A group gets a button only if it has image media, and
                                        // only its first image is used. Groups without an image
                                        // cannot be picked.
                                        foreach (var g in response.Payload) {
                                            var lg = g.Value;
                                            if (lg.Media != null) {
                                                foreach (var m in lg.Media) {
                                                    if (m.MediaType == MediaType.Image) {
                                                        segments.Add (new Segment<Guid?> { Value = g.Key, Image = ImageSource.FromUri (m.Uri) });
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        SelectorLayout.Selector.AddSegments (segments);

                                        // The formula treats each button as square, with its width
                                        // equal to the selector height minus top and bottom
                                        // padding. For example, with height 60, 4 segments,
                                        // spacing 10 and padding 10 left and right: 4×60 + 3×10 +
                                        // 10 + 10 = 290. The selector is widened only if 290
                                        // exceeds its current width, which lets the horizontal
                                        // scroll view scroll.
                                        double buttonHeight = SelectorLayout.Selector.HeightRequest - SelectorLayout.Selector.ButtonPadding.Top - SelectorLayout.Selector.ButtonPadding.Bottom;
                                        double contentWidth = (buttonHeight * SelectorLayout.Selector.Segments.Count) + ((SelectorLayout.Selector.Segments.Count - 1) * SelectorLayout.Selector.ButtonSpacing + SelectorLayout.Selector.ButtonPadding.Left) + SelectorLayout.Selector.ButtonPadding.Right;
                                        if (contentWidth > SelectorLayout.Selector.WidthRequest) {
                                            SelectorLayout.Selector.MinimumWidthRequest = contentWidth;
                                            SelectorLayout.Selector.WidthRequest = contentWidth;
                                        }
                                        // Index 0 is always the "all" segment added first, so the
                                        // list starts unfiltered.
                                        SelectorLayout.Selector.SelectedSegment = SelectorLayout.Selector.Segments [0];   
                                        await SelectorLayout.SelectorScroll.FadeTo (1.0d);
                                    });
                                } else {
                                    MessagingCenter.Send<object, DomainResponse> (this, ElteVan.Domain.Constants.APIError, response);
                                }
                            }, (exc) =>
                            {
                                MessagingCenter.Send<object, Exception> (this, ElteVan.Domain.Constants.APIException, exc);
                            });
                    });
            }
        }
    }
}
