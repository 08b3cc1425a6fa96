/*
 * Home tab page that loads its items once, on first appearance, and opens a product detail page
 * when a flower item is tapped. OnTabAppeared sets the main title and starts LoadFlowers only the
 * first time. Load refreshes the items from the server, rebinds the list, and then fetches new
 * flowers if none are held yet. The tap handler finds the flower by its Tag id among the home
 * tab's NewFlowers and pushes a detail page for it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Jalvifen.Utils;
using Jalvifen.Views.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvifen.Views.RootPages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HomePage : ContentPage, IDataPage

  {
    public ViewModels.HomeViewModel ViewModel => BindingContext as ViewModels.HomeViewModel;
    bool _flowersLoaded = false;

    public HomePage()
    {
      InitializeComponent();
      // The view model is read right after InitializeComponent, so the XAML must have set a
      // HomeViewModel as BindingContext, or this throws.
      ViewModel.Page = this;
    }

    public void OnTabAppeared()
    {
      if(App.RootNavigationPage != null && App.Mainpage != null)
      {
        App.Mainpage.Title = TextResources.LblHome;
      }

      if(_flowersLoaded == false)
      {
        // The flag is set before the async load starts, so later appearances never start a second
        // load, even if this one fails.
        _flowersLoaded = true;
        LoadFlowers();
      }
    }

    public async void LoadFlowers()
    {
      try
      {
        // iOS loads without a dialog; other platforms show a loading dialog until Load finishes.
        if (Device.RuntimePlatform == Device.iOS)
        {
          await Load();
        }
        else
        {
          using (UserDialogs.Instance.Loading())
          {
            await Load();
          }
        }
      }
      catch (Exception e)
      {
        Device.BeginInvokeOnMainThread(() => {
          App.HandleException(e, true);
        });
      }
    }

    public void RebindList()
    {
      // ToList binds a snapshot, so later changes to Items show only after another RebindList
      // call.
      homepageitems.ItemsSource = ViewModel.Items.ToList();
    }

    async Task Load()
    {
      await ViewModel.ServerRefreshHomePageItems();
      RebindList();

      if(ViewModel.NewFlowers == null || !ViewModel.NewFlowers.Any())
        await ViewModel.LoadNewFlowers(null);
    }

    public async Task Reload()
    {
      await ViewModel.LoadNewFlowers(null);
    }

    async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
      try
      {
        using (UserDialogs.Instance.Loading(TextResources.LblLoading, maskType: MaskType.Black))
        {
          HomePage homepage = App.Mainpage.GetTab<HomePage>();
          // Repeated taps return here while a detail page is already on the stack, so no second
          // page is pushed.
          if (NavigationService.NavigationStack.Any(page => page is DetailPages.ProductDetailPageNoSwipe))
          {
            return;
          }
          string flowerid = ((Controls.CustomStackLayout)sender).Tag.ToString();

          // Single throws unless exactly one flower has this id; the catch below handles that.
          ViewModels.ProductDetailViewModel productDetailViewModel = new ViewModels.ProductDetailViewModel(
            homepage.ViewModel.NewFlowers.Single(n => n.Id == Convert.ToInt32(flowerid)));

          await App.RootNavigationPage.PushAsync(new DetailPages.ProductDetailPageNoSwipe(productDetailViewModel));
        }
      }
      catch(Exception exc)
      {
        App.HandleException(exc, true);
      }
    }
  }
}
