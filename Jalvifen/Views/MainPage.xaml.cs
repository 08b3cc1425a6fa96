/*
 * Builds the app's root tabbed page of five tabs, each page wrapped in a NavigationPage with its
 * bar hidden, and lets callers find, test or select tabs by root page type. When the page appears,
 * a user who has synced before gets an update check and a user who never has gets the first
 * download. After that, launching is marked as finished. Each tab change logs a screen-view event,
 * notifies the tab's root page and, once launching has finished, starts an update check unless one
 * is already running.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.Utils.Effects;
using Jalvifen.Views.Interfaces;
using Jalvifen.Views.RootPages;
using Jalvifen.ViewModels;
using System.Linq;

namespace Jalvifen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            InitializeComponent();

            Title = TextResources.LblHome;

            // Bar colors are set only on Android, so other platforms keep their defaults.
            if (Device.RuntimePlatform == Device.Android)
            {
                BarTextColor = Color.Black;
                BarBackgroundColor = Color.White;
            }

            AddTabs();
        }

        internal bool CurrentPageIsOfType<TPage>() where TPage : class, IDataPage
        {
            // Looks through the NavigationPage wrapper to its root page, because AddTab wraps
            // every tab that way.
            return (CurrentPage as NavigationPage).RootPage as TPage != null;
        }

        public bool AppDidFinishLaunching { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Settings.User?.LastSyncDateTime != null)
            {
                // Update checks need an earlier sync; a user who never synced gets the first download instead.
                if (!BaseViewModel.IsCheckingForUpdates)
                {
                    BaseViewModel.AutoCheckForUpdates();
                }
            }
            else
            {
                App.Instance?.ForceFirstDownload();
            }

            // Set only after the first-launch choice above, so OnTabAppeared cannot start update
            // checks before that choice is made.
            AppDidFinishLaunching = true;
        }

        private void OnCurrentPageChanged(object sender, System.EventArgs e)
        {
            OnTabAppeared();
        }

        private void OnTabAppeared()
        {
            try
            {
                if (CurrentPage is NavigationPage navPage)
                {
                    var navPageType = (navPage.RootPage as IDataPage).GetType().Name;
                    // Only the first letter of the type name is lower-cased, so HomePage gives the
                    // event screenViewed.homePage.
                    var xmlTabName = char.ToLower(navPageType[0]) + navPageType.Substring(1);
                    SymetecHelper.TrackEvent($"screenViewed.{xmlTabName}");

                    (navPage.RootPage as IDataPage)?.OnTabAppeared();
                }

                if (AppDidFinishLaunching && !BaseViewModel.IsCheckingForUpdates)
                {
                    AutoCheckUpdate();
                }
            }
            catch (System.Exception ex)
            {
                App.HandleException(ex);
            }
        }


        private async void AutoCheckUpdate()
        {
            await BaseViewModel.AutoCheckForUpdates();
        }

        internal IDataPage ActivePage => (CurrentPage as NavigationPage).RootPage as IDataPage;

        public T GetTab<T>() where T : class
        {
            // Returns the root page of the first tab whose root is a T, or null when no tab
            // matches.
            var tab = Children.Cast<NavigationPage>().FirstOrDefault(c => c.RootPage is T);
            return tab == null ? null : tab.RootPage as T;
        }

        void AddTabs()
        {
            InvokeAddTab(() => AddTab<HomePage>(TextResources.LblHome, icon: "iconnieuws.png"));
            InvokeAddTab(() => AddTab<ListsPage>(TextResources.LblLists, icon: "icon_list.png"));
            InvokeAddTab(() => AddTab<SearchPage>(TextResources.LblSearch, icon: "button_search.png"));
            InvokeAddTab(() => AddTab<NotificationPage>(TextResources.LblNotifications, icon: "icon_bell.png"));
            InvokeAddTab(() => AddTab<UserMenuPage>(TextResources.LblMeer, icon: "iconmore.png"));
        }

        /// <summary>
        /// Each tab is added in its own try block, so a failing page constructor is reported
        /// without stopping the tabs added after it.
        /// </summary>
        private void InvokeAddTab(System.Action addTab)
        {
            try
            {
                addTab();
            }
            catch (System.Exception ex)
            {
                App.HandleException(ex, true);
            }
        }

        private void AddTab<T>(string title, int? index = null, string icon = null) where T : Page, new()
        {
            var child = new T {Title = title};
            NavigationPage.SetHasNavigationBar(child, false);
            var tabChild = new NavigationPage(child) {Title = title, Icon = icon};

            // With no index the tab is appended, so AddTabs produces the tabs in call order.
            if (index.HasValue)
            {
                Children.Insert(index.Value, tabChild);
            }
            else
            {
                Children.Add(tabChild);
            }
        }

        public void SelectTab<T>() where T : ContentPage, new()
        {
            // Expects at most one tab per root page type, because SingleOrDefault throws when two
            // tabs match.
            CurrentPage = Children.Cast<NavigationPage>().SingleOrDefault(p => p.RootPage is T);
        }
    }
}
