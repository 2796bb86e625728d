namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an annotation whereby a page (or the like) may be able to receive a pointer to the page
     * presenter. A page presenter is defined as a container that is capable of presenting an IPresentationStyle conceptual
     * entity. A presentation style is a model that is supposed to absorb the details of the presented entity and to place
     * it into the reserved scope of its context.
     *
     * @since 4.0.0
     */
    public interface IPagePresenterConsumer {

        /**
         * Obtains or sets the page presenter instance that is the active page presenter in the logical scope of the caller
         * of this method. A view consumer is simply a Forms object (View/ContentPage). The page presenter (another view, typically)
         * is another Forms object that is able to receive page presenters, which are encapsulated versions of Forms objects
         * which seek presentation by the host. The page presenter is an instance of the IPresentationStyle interface
         *
         * @since 4.0.0
         */
        IPagePresenter PagePresenter { get; set; }
    }

}
