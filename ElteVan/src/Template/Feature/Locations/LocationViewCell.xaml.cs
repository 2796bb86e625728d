/*
 * Fills this view from a bound Location whenever its binding context changes: the distance label
 * gets the address's distance to one decimal with a kilometre or mile suffix, the location label
 * gets the name, and both are upper-cased.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ElteVan.Domain.DTO.Business.V2;
using ElteVan.GUI.Contracts;
using ElteVan.GUI.Views;
using ElteVan.Mobile.Localization;


namespace ElteVan.Template.Feature.Locations
{
    public partial class LocationView : ContentView
    {
        static public Dictionary<Guid, LocationGroup> LocationGroups { get; set; }

        public LocationView()
        {
            InitializeComponent();
        }

        protected StackLayout GetContentStack()
        {
            return ContentStack;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A binding context that is not a Location leaves both labels unchanged.
            var location = BindingContext as Location;
            if (location != null)
            {
                if (location.Address.DistanceFromUser != null)
                {
                    var distance = (double)location.Address.DistanceFromUser;
                    if (location.Address.DistanceUOMSystem == DistanceUOMSystem.Metric)
                    {
                        // F1 rounds to one decimal, so 12.46 becomes "12.5", with the current
                        // culture's decimal separator.
                        DistanceLabel.Text = distance.ToString("F1") + " " + AppResources.KmsAway;
                    }
                    else
                    {
                        DistanceLabel.Text = distance.ToString("F1") + " " + AppResources.MilesAway;
                    }
                }
                else
                {
                    // Clearing here stops the view from keeping a distance set by an earlier
                    // binding context.
                    DistanceLabel.Text = null;
                }

                if (!String.IsNullOrEmpty(location.Name))
                {
                    // A null or empty name leaves whatever text the label already had.
                    LocationLabel.Text = location.Name.ToUpper();
                }

                // The null check is needed because the label was cleared when there is no
                // distance.
                if (DistanceLabel.Text != null)
                {
                    DistanceLabel.Text = DistanceLabel.Text.ToUpper();
                }
            }
        }
    }
}
