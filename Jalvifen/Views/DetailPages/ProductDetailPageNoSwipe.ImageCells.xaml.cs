/*
 * Builds the list item templates for company and flower-care entries. Both factories share one
 * cell builder and differ only in the bound identifier property and the tap handler. Each cell is
 * a 64x64 framed image that shows the item's ImageSource and carries that identifier in its Tag.
 */
using System;
using Xamarin.Forms;
using Jalvifen.Controls;

namespace Jalvifen.Views.DetailPages
{
	public partial class ProductDetailPageNoSwipe : ContentPage
	{
		private DataTemplate CreateCompanyItemTemplate()
		{
			// The lambda runs once per created cell, so each cell gets its own controls and tap
			// recognizer.
			return new DataTemplate(() => CreateImageCell("CompanyId", CompanyGestureRecognizer_Tapped));
		}

		private DataTemplate CreateFlowerCareItemTemplate()
		{
			return new DataTemplate(() => CreateImageCell("Id", TapGestureRecognizerFlowerCare_Tapped));
		}

		private ViewCell CreateImageCell(string tagPath, EventHandler tappedHandler)
		{
			var grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(64) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(64) });

			var tapGestureRecognizer = new TapGestureRecognizer();
			// The recognizer goes on the stack layout rather than the image, so the layout is the
			// element that receives the tap.
			tapGestureRecognizer.Tapped += tappedHandler;

			var stackLayout = new CustomStackLayout
			{
				WidthRequest = 64,
				HeightRequest = 64,
				Margin = new Thickness(0),
				Padding = new Thickness(0)
			};
			Grid.SetRow(stackLayout, 0);
			Grid.SetColumn(stackLayout, 0);
			// Tag is bound to the item's identifier so a shared handler can tell which item was
			// tapped.
			stackLayout.SetBinding(CustomStackLayout.TagProperty, tagPath);
			stackLayout.GestureRecognizers.Add(tapGestureRecognizer);

			// The image is input-transparent so taps reach the stack layout's recognizer.
			var image = new CustomImage
			{
				BackgroundColor = Color.White,
				InputTransparent = true,
				Aspect = Aspect.AspectFill,
				WidthRequest = 46,
				HeightRequest = 46
			};
			image.SetBinding(CustomImage.TagProperty, tagPath);
			image.SetBinding(Image.SourceProperty, "ImageSource");

			// The one-unit padding with a black border draws a thin outline around the image
			// inside the 64-unit frame.
			var frame = new Frame
			{
				HasShadow = false,
				CornerRadius = 0,
				VerticalOptions = LayoutOptions.Center,
				BorderColor = Color.Black,
				WidthRequest = 64,
				HeightRequest = 64,
				Padding = new Thickness(1),
				Content = image
			};

			stackLayout.Children.Add(frame);
			grid.Children.Add(stackLayout);

			return new ViewCell { View = grid };
		}
	}
}
