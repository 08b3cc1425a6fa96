/*
 * Shows the user menu and sets the main page title to the "more" label when its tab appears;
 * tapping an item records a tracking event with the item's title and then asks the item to
 * navigate.
 */
#region

using System;
using System.Collections.Generic;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Jalvifen.Views.RootPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMenuPage : ContentPage, IDataPage
    {
        public UserMenuPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Yields null when the binding context is not a UserMenuViewModel.
        /// </summary>
        public UserMenuViewModel ViewModel => BindingContext as UserMenuViewModel;

        public void OnTabAppeared()
        {
            // The title is only changed once a root navigation page exists.
            if (App.RootNavigationPage != null)
            {
                App.Mainpage.Title = TextResources.LblMeer;
            }
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // An item that is not an IMenuItem or ITypedMenuItem makes the cast null and
                // throws here, and the catch below handles it.
                SymetecHelper.TrackEvent("menuPageEvent.itemClicked", 
                    new Dictionary<string, object> {{ "title", (e.Item as IMenuItem).Title } }
                );
                (e.Item as ITypedMenuItem).Navigate();
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }
    }
}
