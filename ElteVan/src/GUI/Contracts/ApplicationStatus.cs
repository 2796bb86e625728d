using ElteVan.Domain.DTO.Core;

namespace ElteVan.GUI.Contracts {
    /**
     * This enumeration indicates the status of the application as being in the foreground or in the
     * background. When the application is being displayed to the user it is considered to be in the
     * active state while in the background is when it is either suspended or in the background.
     *
     * @since 5.6.2
     */
    public enum ApplicationStatus {

        /**
         * Indicates that the application is active and being displayed, like in the foreground on the
         * device.
         *
         * @since 5.6.2
         */
        Active,

        /**
         * Indicates that the application is not active being displayed and is running in the background.
         * This state also represents when the application is suspended since suspend generally occurs
         * when the application is also in the background.
         *
         * @since 5.6.2
         */
        Background
    }
    
}
