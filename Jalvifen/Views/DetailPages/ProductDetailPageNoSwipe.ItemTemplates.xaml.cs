/*
 * Builds the page's item templates in code and assigns them to the carousel and three lists. Each
 * template's factory runs once per displayed item, so every item gets its own fresh views.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Jalvifen.Controls;
using Plugin.Share;
using Plugin.Share.Abstractions;

namespace Jalvifen.Views.DetailPages
{
    public partial class ProductDetailPageNoSwipe : ContentPage
    {       
        private bool OnGrowerStore = false;

        /// <summary>
        /// Fills the item templates that the XAML leaves empty.
        /// </summary>
        private void SetItemTemplates()
        {
            carousel.ItemTemplate = CreateImageTemplate();
            // The method group itself becomes the template factory, so CreateAvailabilityCell is
            // called for each assortment item.
            assortmentList.ItemTemplate = new DataTemplate(CreateAvailabilityCell);
            growerList.ItemTemplate = CreateCompanyItemTemplate();
            flowerCareList.ItemTemplate = CreateFlowerCareItemTemplate();
        }

        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CustomImage
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 288
                };
                image.SetBinding(Image.SourceProperty, "ImageSource");
                // Binding Index to the tag lets each image carry its own item's position.
                image.SetBinding(CustomImage.TagProperty, "Index");

                // Every image gets its own recognizer, but all of them share the single
                // ImageTapped handler.
                var tap = new TapGestureRecognizer();
                tap.Tapped += ImageTapped;
                image.GestureRecognizers.Add(tap);

                var spacer = new BoxView
                {
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };

                // The fixed height of 320 matches the image (288) plus the spacer (32).
                var layout = new StackLayout
                {
                    HeightRequest = 320
                };
                layout.Children.Add(image);
                layout.Children.Add(spacer);
                return layout;
            });
        }
    }
}
