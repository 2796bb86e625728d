using System;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface describes a presenter that will support presenting a modal presentation, which is a view that is presented in a modal
     * nature on top of the already existing views. The nature of a modal presentation is generally slid into view (animated or not) and
     * tends to cover the entire window (although not necessary).
     *
     * @since 4.0.0
     * @see IModalPage
     */
    public interface IModalPresenter {

		/// <summary>
		/// True while a modal page is on screen, so callers can check before presenting another
		/// one.
		/// </summary>
		bool IsPresentingModalPage();

        /**
         * Method to present the given modal page within the presenter using its modal view. The modal page will obtain the presenter and all of the
         * callbacks to present its view to the user (named ModalContent). The presentation will be based primarily on the animated flag of the container
         * and will run its own animation and fade open to the target view. The presentation animation is defined inside of the modal presenter as part
         * of the preferred style.
         *
         * @since 4.0.0
         * @param page The page that is to be presented modally
         * @see IModalPage
         */
        void PresentModalPage(IModalPage page);

        /**
         * Method to dismiss a modal presentation and revert to the normal view(s) which are typically rendered behind the
         * presented modal page's content. If the presenter is not
         * currently presenting anything this method gracefully exits and does nothing.
         *
         * @since 4.0.0
         */
        void DismissModalPage();

        /**
         * Method to dismiss a modal presentation and revert to the normal view(s) which are typically rendered behind the
         * presented modal page's content. The dismissal is guaranteed to have completed once the callback is invoked. If the presenter is not
         * currently presenting anything this method gracefully exits and does nothing.
         *
         * @since 4.0.0
         * @see IModalPage for information on the callback.
         */
        void DismissModalPage(Action onCompletion);
    }

}
