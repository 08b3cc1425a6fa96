using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Pages go onto the app's root NavigationPage (App.MainPage: the login page or the tabbed
    /// MainPage at its root), popups onto the popup stack.
    /// </summary>
    public static class NavigationService
    {
        static INavigation Navigation => Application.Current.MainPage.Navigation;

        public static IReadOnlyList<Page> NavigationStack => Navigation.NavigationStack;

        public static Task PushAsync(Page page) => Navigation.PushAsync(page);

        public static Task PopAsync() => Navigation.PopAsync();

        public static Task PopToRootAsync() => Navigation.PopToRootAsync();

        public static void InsertPageBefore(Page page, Page before) => Navigation.InsertPageBefore(page, before);

        public static Task PushPopupAsync(PopupPage page) => PopupNavigation.Instance.PushAsync(page);

        public static Task PopPopupAsync() => PopupNavigation.Instance.PopAsync();

        public static Task PopAllPopupAsync() => PopupNavigation.Instance.PopAllAsync();

        public static Task RemovePopupAsync(PopupPage page) => PopupNavigation.Instance.RemovePageAsync(page);
    }
}
