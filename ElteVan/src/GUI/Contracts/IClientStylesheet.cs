using ElteVan.Domain.Services;

namespace ElteVan.GUI.Contracts {
    /// <summary>
    /// Brand colours as hex strings plus a custom font name, kept settable so they can be filled in
    /// from configuration.
    /// </summary>
    public interface IClientStylesheet {

        //background color codes
        string DefaultBackgroundColorHex{ get; set;}
        /// <summary>
        /// Each colour is a hex string that is turned into a Color elsewhere.
        /// </summary>
        string AlternateBackgroundColorHex{ get; set;
        }

        //font color codes
        string LightFontColorHex{ get; set;
        }

        /// <summary>
        /// Text colour for light backgrounds.
        /// </summary>
        string DarkFontColorHex{ get; set;
        }

        /// <summary>
        /// Text colour for alternate backgrounds.
        /// </summary>
        string AlternateFontColorHex{ get; set;
        }

        //primary (red) accent color codes
        string PrimaryAccentColorHex{ get; set;
        }

        //secondary (green) accent color codes
        string SecondaryAccentColorHex{ get; set;
        }

        //cancel/disabled color codes
        string DisabledAndCancelColorHex{ get; set;
        }

        //translucent  color codes
        string TranslucentColorHex{ get; set;
        }

        //alert/warning  color codes
        string AlertColorHex{ get; set;
        }

        //navigation bar color codes
        string NavigationColorHex{ get; set;
        }

        //Custom font
        string CustomFontName{ get; set;
        }

        /// <summary>
        /// Read-only, unlike the colours above, so it cannot be set from configuration.
        /// </summary>
        double RoundedButtonCornerRadius { get; }

    }


}
