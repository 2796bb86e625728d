using ElteVan.Domain.DTO.Business.V2;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for instances of the MessageDetailPage to provide information and callbacks
     * it's presenter needs to be set up. The presenter expects the consumer to provide a reference to the 
     * target message that is to be presented in the detail view.
     *
     * @since 5.0.0
     * @see MessageDetailPage
     */
    public interface IMessageDetailScreen {

        /**
         * The unique identifier of the message that is to be displayed by the presenter.
         *
         * @var MessageID
         * @since 5.0.0
         */
        string MessageID {get;set;}
        /// <summary>
        /// The message itself. MessageID identifies it when this reference is not supplied.
        /// </summary>
        Message Message { get;set;}
    }

}
