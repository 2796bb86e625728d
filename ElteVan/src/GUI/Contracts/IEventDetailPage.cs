using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for instances of the EventDetailPage to provide information and callbacks
     * it's presenter needs to be set up. The presenter expects the consumer to provide a reference to the 
     * target message that is to be presented in the detail view.
     *
     * @since 5.0.0
     * @see EventDetailPage
     */
    public interface IEventDetailPage {

        /**
         * The unique identifier of the event that is to be displayed by the presenter.
         *
         * @var EventID
         * @since 5.0.0
         */
        string EventID {get;set;}
        /// <summary>
        /// The event to display. Presenters may look it up through EventID when this is not set.
        /// </summary>
        Event Event { get;set;}
    }

}
