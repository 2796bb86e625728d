#pragma warning disable 1591

namespace ElteVan.Droid {
    
    /// <summary>
    ///  The Styleable arrays that Resource.designer.cs assigns.
    ///  </summary>
    public partial class Resource {
        
        public partial class Styleable {
            
            /// <summary>
            /// The fields are static and not readonly, so there is one shared array per field, and
            /// any code can replace it.
            /// </summary>
            public static int[] ActionBar;
            
            public static int[] ActionBarLayout;
            
            public static int[] ActionMenuItemView;
            
            public static int[] ActionMode;
            
            public static int[] ActivityChooserView;
            
            public static int[] AlertDialog;
            
            public static int[] AppBarLayout;
            
            public static int[] AppBarLayout_LayoutParams;
            
            public static int[] AppCompatImageView;
            
            public static int[] AppCompatTextView;
            
            public static int[] AppCompatTheme;
            
            public static int[] BottomSheetBehavior_Params;
            
            public static int[] ButtonBarLayout;
            
            public static int[] CardView;
            
            public static int[] CollapsingAppBarLayout_LayoutParams;
            
            public static int[] CollapsingToolbarLayout;
            
            public static int[] CompoundButton;
            
            public static int[] CoordinatorLayout;
            
            public static int[] CoordinatorLayout_LayoutParams;
            
            public static int[] DesignTheme;
            
            public static int[] DrawerArrowToggle;
            
            public static int[] FloatingActionButton;
            
            public static int[] ForegroundLinearLayout;
            
            public static int[] LinearLayoutCompat;
            
            public static int[] LinearLayoutCompat_Layout;
            
            public static int[] ListPopupWindow;
            
            public static int[] LoadingImageView;
            
            public static int[] MapAttrs;
            
            public static int[] MediaRouteButton;
            
            public static int[] MenuGroup;
            
            /// <summary>
            /// Inside Styleable the simple name MenuItem means this field. Code added here must
            /// qualify the Android MenuItem type.
            /// </summary>
            public static int[] MenuItem;
            
            public static int[] MenuView;
            
            public static int[] NavigationView;
            
            public static int[] PopupWindow;
            
            public static int[] PopupWindowBackgroundState;
            
            public static int[] RecyclerView;
            
            public static int[] ScrimInsetsFrameLayout;
            
            public static int[] ScrollingViewBehavior_Params;
            
            public static int[] SearchView;
            
            public static int[] SignInButton;
            
            public static int[] SnackbarLayout;
            
            /// <summary>
            /// The same applies to Spinner. An unqualified use inside Styleable resolves to this
            /// field, not to the widget type.
            /// </summary>
            public static int[] Spinner;
            
            public static int[] SwitchCompat;
            
            public static int[] TabItem;
            
            public static int[] TabLayout;
            
            public static int[] TextAppearance;
            
            public static int[] TextInputLayout;
            
            /// <summary>
            /// Toolbar is also a widget type name. Unqualified use here refers to this array.
            /// </summary>
            public static int[] Toolbar;
            
            /// <summary>
            /// Inside Styleable the simple name View resolves to this field, so any view type used
            /// in this class must be written with its namespace.
            /// </summary>
            public static int[] View;
            
            public static int[] ViewBackgroundHelper;
            
            public static int[] ViewStubCompat;
        }
    }
}
#pragma warning restore 1591
