namespace ElteVan.GUI.Contracts {
    /**
     * These types of presentation styles as a "starting point" require some additional detail for each
     * respective case. For example, if the presentation style is a navigation style, it would probably indicate
     * that we want to essentially apply the control to the current PVC or presentation context (push/pop mode).
     * If a MODAL presenter was supposed to be in view then probably we want to treat is as though the presentation
     * is supposed to view on top of whatever else may be presenting (picker view, PVC, or something that has no problem
     *  placing something on top of itself).
     * 
     *
     * There is currently no support for this, but these styles may (and can)
     * become more complex in the future to provide unique requirement support when more power or more options
     * are needed be the subclasses of the container in actual implementation.
     */
    public enum PresentationStyle {
        /// <summary>
        /// Push and pop within the current stack.
        /// </summary>
        Navigation,
        /// <summary>
        /// Shown on top of the current content.
        /// </summary>
        Modal,
		/// <summary>
		/// Modal that has its own navigation stack.
		/// </summary>
		ModalNavigation
    }

}
