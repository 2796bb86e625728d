namespace ElteVan.GUI.Services.Contracts {
    /**
     * This interface provides access to the device's unique identifier. The specific algorithm used is based upon the device's
     * MAC which is an identifier of that device which supposed to be unique.
     *
     * @since 4.0.0
     */
    public interface IIdentifier {

        /**
         * Method to get the device's unique MAC as an identifier for the device. The number is guaranteed to be the same across the installations
         * of the app.
         *
         * @since 4.0.0
         * @return The device's unique identifier in the form of a MAC address
         */
        string GetID();
    }

}
