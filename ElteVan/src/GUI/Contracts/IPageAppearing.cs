namespace ElteVan.GUI.Contracts {
    /**
     * This interface provides a means whereby a container is informed of a "page" (or implementor) that is
     * about to appear on the screen or be displayed (and vice versa). A page is any distinguished unit of work
     * which can most easily be thought of as a screen or content presented to the user (in app). The purpose of
     * this interface is to provide pages with visible state -- the ability for the system to indicate that a page
     * is about to be seen (or become the target of user interaction).
     *
     * @since 4.0.0
     */
    public interface IPageAppearing {

        /**
         * Will call an instance of the interface just before it had to be given its layout bounds and be displayed on
         * the actual user-device screen. This method is called once for instance and just before it has been laid out and
         * presented on screen somewhere. This gives the system the capability of knowing if it (target) is about to be 
         * displayed as a screen or page to the user.
         *
         * @since 4.0.0
         */
        void PageWillBeShown();

        /**
         * This method is called once it has been determined that the given page has been laid out and has probably executed
         * several methods in setting up its internal state.
         *
         * @since 4.0.0
         */
        void PageWasShown();
    
        /**
         * This method is called just before a page is about to be hidden or become inaccessible to a user. This method indicates
         * that the page itself (including all of its child views) are about to be hidden and not accessible to the user. The intent
         * of this method is to provide a higher level of context into the system for which pages are about to be presented.
         *
         * @since 4.0.0
         */
        void PageWillBeHidden();

        /**
         * This method is called once a page has been hidden and has become inaccessible to a user. This method indicates
         * that the page itself (including all of its child views) are hidden and not accessible to the user. The intent
         * of this method is to provide a higher level of context into the system for which pages are being presented.
         *
         * @since 4.0.0
         */
        void PageWasHidden();
    }

}
