/*
 * Shows one recently added product as a list cell and opens its detail page when tapped. BindCell
 * copies the bound model's thumbnail, title and id into the controls, storing the id in the
 * stack's Tag. The tap handler reads that Tag back from the sender and looks up the matching item
 * in the home tab's NewFlowers list.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvifen.ViewModels;
using Jalvifen.Controls;
using Jalvifen.Views.DetailPages;
using Jalvifen.Model.Sync;
using Jalvifen.Services.Service;
using Jalvifen.Utils;
using Jalvifen.Views.RootPages;
using Acr.UserDialogs;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentlyAddedViewCell : HighPerformanceViewCell
    {
        protected override void Setup()
        {
            InitializeComponent();
            StyleId = "none";
        }

        public override void BindCell()
        {
            var model = GetViewModel<RecentlyAddedModel>();

            // With no model, the controls keep whatever they last showed.
            if (model != null)
            {
                image.Source = BaseService.GetImageSource(model.Thumbnail);
                image.Tag = model.Id;
                stack.Tag = model.Id;
                label.Text = model.Title;
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                using (UserDialogs.Instance.Loading(TextResources.LblLoading, null, null, true, MaskType.Black))
                {
                    var tabPage = App.Mainpage.GetTab<HomePage>();
                   
                    // Leaving here also disposes the loading dialog, and it stops repeated taps
                    // from pushing a second detail page.
                    if (NavigationService.NavigationStack.Any(page => page is ProductDetailPageNoSwipe))
                        return;
                    
                    var id = ((CustomStackLayout)sender).Tag.ToString();

                    // A non-numeric tag, or zero or several matching ids, throws and reaches the
                    // catch below.
                    var viewmodel = new ProductDetailViewModel(tabPage.ViewModel.NewFlowers.Single(n => n.Id == Convert.ToInt32(id)));
                    await App.RootNavigationPage.PushAsync(new ProductDetailPageNoSwipe(viewmodel));
                }
            }
            catch (Exception ex)
            {
                App.HandleException(ex, true);
            }
        }
    }
}
