using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for drawer presentation-style pages that may be presented by a drawer presenter. A drawer presenter is the concept
     * that is able to present a drawer page within itself. Since this interface extends the IPagePresenterConsumer, the drawer page (and implementations)
     * will be called-back and given a reference to the containing page presenter.
     *
     * @since 4.0.0
     */
    public interface IDrawerPage : IPageAppearing, IPagePresenterConsumer {

        /**
         * Obtains the drawer view, presumably layed out to contain its desired components. This view must fit inside the drawer presenter in a reasonable
         * and functional way.
         *
         * @since 4.0.0
         * @return A reference to the view of this drawer
         */
        View Content{ get; }
    }

}
