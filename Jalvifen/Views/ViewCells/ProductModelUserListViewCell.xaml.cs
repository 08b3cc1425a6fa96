/*
 * Shows a menu item's thumbnail and title in a list cell, and on a menu click asks the user to
 * confirm before deleting that product from the owning user list. Setup builds the XAML tree,
 * BindCell fills it from the bound IMenuItem, and the click handler reads that item's DataItem and
 * its view model.
 */
using System;

using Jalvifen.Controls;
using Jalvifen.Model.Sync;
using Jalvifen.Services;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Jalvifen.Database;

namespace Jalvifen.Views.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductModelUserListViewCell : HighPerformanceViewCell
    {
        protected override void Setup()
        {
            InitializeComponent();
            StyleId = "none";
        }

        public override void BindCell()
        {
            var viewModel = GetViewModel<IMenuItem>();
            // With no IMenuItem bound, the controls keep whatever they showed before.
            if (viewModel == null) return;

            // A null thumbnail clears the icon, so a reused cell does not keep an earlier image.
            icon.Source = viewModel.Thumbnail != null ? Services.Service.BaseService.GetImageSource(viewModel.Thumbnail) : null;
            Title.Text = viewModel.Title;
        }

        private async void MenuItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An item whose DataItem is not an ExtendedProductModel throws here and ends in
                // the catch.
                var extProduct = (ExtendedProductModel)GetViewModel<IMenuItem>().DataItem;
                var confirmConfig = new ConfirmConfig
                {
                    Title = TextResources.LblDeleteConfirmTitle,
                    Message = TextResources.LblRemoveConfirmMessage + " " + extProduct.ProductModel.Name,
                    OkText = TextResources.BtnOk,
                    CancelText = TextResources.BtnCancel
                };

                // Cancelling returns before anything is deleted.
                if (!await UserDialogs.Instance.ConfirmAsync(confirmConfig)) return;

                var upv = extProduct.ViewModel as UserListProductsViewModel;
                // The row is identified by the pair of list id and product id.
                await Jalvifen.Database.Repository.UserListProductRepository.Delete(new UserListProductModel { UserListId = upv.ListId, ProductId = extProduct.ProductModel.Id });

                // Reloading after the delete lets the list drop the removed product.
                upv.LoadData();
            }
            catch (Exception ex)
            {
                // Any failure in the handler, including the cast or the delete, is passed here.
                App.HandleException(ex, true);
            }
        }
    }
}
