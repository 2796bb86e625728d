using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for pages that are intended to be presented in a modal manner. A modal presentation
     * is a special presentation that will be presented on top of whatever other views are currently visisble and will prevent
     * the user from accessing other items (in the current view) except the ones contained in the modal view. A modal container
     * will typically serve the needs of presenting something famous news releases do on the Internet. 
     *
     * @since 4.0.0
     * @see IModalPresenter
     */
    public interface IModalPage : IPageAppearing {

        /**
         * Obtains the view that contains the modal components to be presented for this page. This view will be automatically added and 
         * presented by the presentation container. The view may still extend the overall view and cover the entire width/height of
         * the window or not, depending on the view's actual size.
         *
         * @since 4.0.0
         * @return The modal view
         */
        View ModalContent { get; }
        /// <summary>
        /// Set by the presenter so the page can ask it to close the modal.
        /// </summary>
        IModalPresenter PresentingPage{ get;set; }

        /**
         * Determines if this modal may be presented or not. Not every modal page instance is supposed to be presented on demand, but
         * some may require some other policy that has already been executed and the state must be validated or checked before
         * presenting.
         *
         * @since 5.33
         */
        bool ShouldPresent(IModalPresenter presenter);
        /// <summary>
        /// Asynchronous, so the page can ask the user before it closes; false keeps the modal open.
        /// </summary>
        Task<bool> ShouldDismiss(IModalPresenter presenter);

        /// <summary>
        /// Whether the presenter should add a close button over the modal.
        /// </summary>
        bool ShowCloseButton{get;}
    }

}
