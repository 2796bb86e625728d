using System;
using ElteVan.Domain.DTO.Core;
using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {
    /**
     * This interface provides an annotation that a view (Xamarin Forms View) is capable of presenting a new view within itself.  The rationale is
     * that the v1 client GUI provided an underlying navigation presentation (the push and pop container). The new v2 client GUI is largely freed
     * from this paradigm, but there may be situations (i.e. the ones with a left-to-right push/pop) that the parent view needs access to the child.
     *
     * All of the presentation is left up to the actual container (see AbsoluteLayout implementations) so there are no methods prividing layout /
     * root view iteration contexts. By default all methods on implementations should just put views into the containing view and impose no layout
     * rules. The ActionBarWrapper class in the Android module is an example of a client navigation implementation.
     *
     * @since 4.0.0
     */
    public interface IPagePresenter {

        /// <summary>
        /// The navigation manager page that owns push and pop for this presenter.
        /// </summary>
        NavigationManagerPage NavManagerPage { get;}

		/// <summary>
		/// Presenter used for modal pages.
		/// </summary>
		IModalPresenter ModalPresenter {get;}

        /// <summary>
        /// Layout that presented views are added to.
        /// </summary>
        AbsoluteLayout RootContainer { get; }

        /**
         * This method issues a navigation command whereby an implementation will reset the time being presented
         * on the screen back to the first visible element (the reset point is deemed by the implementation) . This
         * method is typically executed by home/menu/dashboard elements whereby the item is to behave like the app was
         * just opened to that screen and to not allow for getting back to any item in the (left) stack.
         *
         * @since 4.0.0
         * @param animated Determines if the operation should take place in a smooth animation
         */
        void PopToRoot(bool animated);

        /// <summary>
        /// Same as PopToRoot(bool), but onFinish runs once the stack has been reset.
        /// </summary>
        void PopToRoot(bool animated, Action onFinish);

        /**
         * Method to push a given view into the system using the instructions associated with the view that is supplied.
         * An implementation will honor any type of transformation request or operation that is supplied with the view,
         * such as a slide right to left presentation or potentially even a modal request. This method provides the core
         * access and navigation system for a client GUI.
         *
         * @since 4.0.0
         * @param page The page to present, honoring any possible restrictions or information provided with itself
         */
        void PresentPage(IPresentationStyle page);

        /// <summary>
        /// Whether PresentPage may be called right now.
        /// </summary>
        bool CanPresentPage();


        /**
         * This method presents a modal ativity page within the given container for some system initiated activity
         * that is to be presented (such as a login). The presentation is forced and will overlay all other content
         * in its conceptual space.
         *
         * @since 4.0.0
         * @param page The page to present that requires attention.
         */

	    void PresentDrawer(IDrawerPage page, Action onFinish = null);

        /**
         * Method to dismiss the currently modal view and revert to the content view. If there is a call to this method
         * and the instance is not currently presenting a modal, then this method ignores the call-request. This method
         * should be called by the modal page to indiciate that the presenter would like to revert to its main content page.
         *
         * @since 4.0.0
         */
        void DismissDrawer(Action onFinish = null);
    }

}
