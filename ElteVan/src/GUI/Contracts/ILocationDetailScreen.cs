using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface indicates the ability of the parent screen to be able to receive a reference to a target location
     * that is to be presented on its map.
     *
     * @since 5.0.0
     * @see LocationDetailPage
     */
    public interface ILocationDetailScreen {

        /**
         * This is the location that is to be displayed on a map in the given screen. This screens should use this value
         * to find it's way to a particular location and display core information about the store, including it's hours
         * and address.
         *
         * @var Location
         * @since 5.0.0
         */
        Location Location { get; set; }
    }

} 
