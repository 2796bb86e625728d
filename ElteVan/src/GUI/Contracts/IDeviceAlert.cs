using ElteVan.Domain.DTO.Core;

namespace ElteVan.GUI.Contracts {
    /**
     * This API provides access to the device's general alert API. Several implementations of this service will exist, including the accessing
     * of the vibrator/buzzer (if that device has one). Additionally an implementation will also be available to play a basic sound that may or
     * may not be customizable.
     *
     * @since 4.0.0
     */
    public interface IDeviceAlert {

        /**
         * Vibrates the device using, and produces a short burst of three vibrations that is suitable for something like is done in the App Store
         * when you click and set a new rating. 
         *
         * @since 4.0.0
         */
        void ShortVibrate();
    }

}
