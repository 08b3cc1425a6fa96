// The declarations of the Styleable fields that Resource.Designer.cs assigns, and the resource ids
// that the code names (Resources/ holds the files).
namespace Jalvifen.Droid
{
	public partial class Resource
	{
		public partial class Styleable
		{
			/// <summary>
			/// These fields are static and mutable, and each stays null until the designer code
			/// assigns it. Each array lists attribute ids in the order that the matching Styleable
			/// index constants point into. One of them is passed to ObtainStyledAttributes, and the
			/// index constants then read attributes from the returned TypedArray.
			/// </summary>
			public static int[]
			ActionBar, ActionBarLayout, ActionMenuItemView, ActionMenuView, ActionMode, ActivityChooserView,
			AlertDialog, AnimatedStateListDrawableCompat, AnimatedStateListDrawableItem,
			AnimatedStateListDrawableTransition, AppBarLayout, AppBarLayoutStates, AppBarLayout_Layout,
			AppCompatImageView, AppCompatSeekBar, AppCompatTextHelper, AppCompatTextView, AppCompatTheme,
			BottomAppBar, BottomNavigationView, BottomSheetBehavior_Layout, ButtonBarLayout, CardView, Chip,
			ChipGroup, CirclePageIndicator, CollapsingToolbarLayout, CollapsingToolbarLayout_Layout,
			ColorStateListItem, CompoundButton, CoordinatorLayout, CoordinatorLayout_Layout, DesignTheme,
			DrawerArrowToggle, FloatingActionButton, FloatingActionButton_Behavior_Layout, FlowLayout,
			FontFamily, FontFamilyFont, ForegroundLinearLayout, GenericDraweeHierarchy, GradientColor,
			GradientColorItem, LinearLayoutCompat, LinearLayoutCompat_Layout, ListPopupWindow,
			LoadingImageView, MaterialButton, MaterialCardView, MaterialComponentsTheme, MenuGroup, MenuItem,
			MenuView, NavigationView, PopupWindow, PopupWindowBackgroundState, ProgressWheel, RecycleListView,
			RecyclerView, ScrimInsetsFrameLayout, ScrollingViewBehavior_Layout, SearchView, SignInButton,
			SimpleDraweeView, Snackbar, SnackbarLayout, Spinner, StateListDrawable, StateListDrawableItem,
			SwitchCompat, TabItem, TabLayout, TextAppearance, TextInputLayout, ThemeEnforcement, Toolbar, View,
			ViewBackgroundHelper, ViewPagerIndicator, ViewStubCompat;
		}

		public partial class Drawable
		{
			// aapt resource value: 0x7F080000
			public const int push_icon = 2131230720;
		}

		public partial class Layout
		{
			// aapt resource value: 0x7F0B0000
			public const int CustomTabLayout = 2131427328;

			// aapt resource value: 0x7F0B0001
			public const int CustomToolbarLayout = 2131427329;
		}
	}
}
