using ElteVan.GUI.Views;
using Xamarin.Forms;

namespace ElteVan.GUI.Contracts {

    /**
     * This interface provides an API for pages within a navigation container which supports the navigation bar. This interface allows for
     * the configuration of the navigation bar's view elements such as the left, center and right items. The consumer may overlay a given
     * element (color, view, etc.) onto the given position using the right "get" methods. This will be helpful to the container because
     * it frees it from needing to know anything else about the page.
     *
     * @since 4.0.0
     */
    public interface INavigationPage : IPageAppearing {

        /// <summary>
        /// The navigation manager that hosts this page.
        /// </summary>
        NavigationManagerPage NavigationManagerPage { get;set;}

        /**
         * Determines and indicates if the navigation bar should be shown for this page or not. The main constraints for this are the fact that the
         * navigation bar is "always there" unless overridden by user preferences. Each page may indiciate that the navigation bar should not be
         * displayed prompting the system to suspend its display.
         *
         * This method provides a decoupling mechanism from consumers and the system to allow for targeted absence of the navigation bar.
         *
         * @since 4.0.0
         * @return TRUE if the navigation bar (typically at top of display) should be shown, which is typically the case, FALSE if it should be
         *      suspended from the display.
         */
        bool ShowsNavigationBar { get; }

        /**
         * Obtains the view that is the "main" content of the navigation page. This content will mostly be presented inside
         * of a ContentPage or some other Forms-enabled content page so the layout and details of this view will entirely up to the original
         * consumer of the interface -- the actual user of the pages.
         *
         * @since 4.0.0
         * @return A view representing the body of the navigation manager page; disregarding the header and footer
         */
        View NavPageContent { get; }

        /**
         * Obtains the item that "belongs" in the left-most part of the navigation bar for the specific page. This is usually a specific cancel
         * or back button that will take the user to the dismissal state or to the parent state of the conceptual hierarchy of user-pages. The
         * value returned is expected to be a view, like a label or a button for the consumer of the page to respond on.
         *
         * @return The view of the left item to present in the left-most portion of the navigation bar
         * @since 4.0.0
         */
        View LeftItem { get; }

        /**
         * Obtains the item that "belongs" in the center part of the navigation bar for the specific page. This is typically a title or other
         * identifying part of the page that should be visually recognizable as the "center" piece of the page. This means that the title
         * should really be placed in the center.
         *
         * @return The view of the center piece that is to be displayed in the center of the navigation bar
         * @since 4.0.0
         */
        View CenterItem { get; }

        /**
         * Obtains the item that "belongs" in the right-most part of the navigation bar for the specific page. This will typically be used to identify some
         * type of view or button that should callback to the containing page's logic. For exmaple, this is a sort of detail button that indicates additional
         * detail regarding the page or a settings-page, whereby the button is placed on the view to activate the settings page upon click.
         *
         * @return The view that identifies the right side that is to be diaplayed in the right-most portion of the navigation bar
         * @since 4.0.0
         */
        View RightItem { get; }

        /**
         * Obtains the (optional) color that is to be used as the specific background color of the navigation bar whenever this page
         * is presented. Since there is a global color that the application will use to shade the color of the navigation bar, some
         * specific pages may require a different color for their navigation bar (coming down, for example, causes the "light" ui vs "dark" ui
         * when we detect a dark background.). This method provides the specific color, if any, that the navigation bar should apply to its view
         * elements). The wrapppingtype is used in order to indicate if the value should be used or ignored (in favor of the global).
         *
         * @since 4.0.0
         * @return A color indicating the navigation page's preferred navigation bar shading or NULL to indicate default coloring
         */
        Color? NavigationBarColor { get; }

        /**
         * Method invoked by the container to instruct this page to layout its own view, especially the header. Since our headers
         * are laid out using a view/model window theme where we can slide the ui into view, we have to able to determine how to
         * position and layout the header nicely within the given page.
         *
         * @since 4.0.0
         * @param barHeight The height of the navigation bar that will be shown
         * @param animate TRUE if the header view should be animated into position, FALSE if it should just be put into place
         * @param msecs If the header should be animated into position, how long the animation should take to animate in msecs
         */
        void LayoutForNavigationBar(double barHeight, bool animate, double msecs);
       
    }

}
