using System;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Views;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for presenting and dismissing a drawer activity view that is supported by the Drawer component. 
     * The presenter manages all of the  intermediary layer positions to reveal the target view without interrupting the navigation bar.
     *
     * @since 4.0.0
     */
    public interface IActivityPresenter {

        /**
         * Method to present the given activity view on the modal activity container. This method is invoked by the LoginView once the
         * appropriate button is pressed by the user which starts off the modal page's presentation. The given presentation closure is
         * called once the presentation has completed or animated, depending on the settings configured for this presenter and the 
         * modal page presenter.
         *
         * @since 4.0.0
         * @param activityView The target view to present in the modal container
         * @param finishedPresenting Closure to finish off the presentation of the modal page, handing off the responsibility to the modal page to execute
         *      the needed action
         */
        void PresentActivityView(ActivityView activityView, Action finishedPresenting);

        /**
         * Method to dismiss a modal activity view and revert to the normal content view in the event a login takes place or was cancelled. This method
         * is called by the LoginView within its callbacks to hide the modal portion of the view and revert to the normal content view. Whenever a login
         * occurs while within the modal activity view, this method is invoked.
         *
         * @since 4.0.0
         * @param activityView The view that is to be dismissed from the modal presentation. Presumably the view contained in the modal presentation
         * @param finishedDismissal Closure to be invoked once the modal view has been dismissed
         */
        void DismissActivityView(ActivityView activityView, Action finishedDismissal);
    }

}
