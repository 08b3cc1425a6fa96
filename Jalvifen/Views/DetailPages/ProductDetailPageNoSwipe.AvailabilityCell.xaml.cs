/*
 * Builds in code a list cell that shows an item's framed image beside a strip of twelve month
 * boxes. A value converter is looked up once per cell. Each month box binds its background color
 * through that converter to a per-month property, and its label shows the month's initial. All
 * bindings resolve against the cell's binding context once it receives an item.
 */
using Xamarin.Forms;

namespace Jalvifen.Views.DetailPages {
    public partial class ProductDetailPageNoSwipe : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// The order sets the column order (index 0 is January), and each entry is also the suffix
        /// of that column's bound property name.
        /// </summary>
        private static readonly string[] AvailabilityMonths = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        
        private global::Xamarin.Forms.ViewCell CreateAvailabilityCell() {
            object availabilityToColorConverter;
            // Page resources come first. Application resources are searched only when the page
            // lacks the key and an application exists. If neither has it, the converter is null
            // and the month bindings run without conversion.
            if (!Resources.TryGetValue("availabilityToColorConverter", out availabilityToColorConverter) && global::Xamarin.Forms.Application.Current != null)
                global::Xamarin.Forms.Application.Current.Resources.TryGetValue("availabilityToColorConverter", out availabilityToColorConverter);
            var converter = availabilityToColorConverter as global::Xamarin.Forms.IValueConverter;
            
            var cell = new global::Xamarin.Forms.ViewCell();
            var grid = new global::Xamarin.Forms.Grid {
                Margin = new global::Xamarin.Forms.Thickness(8),
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                HeightRequest = 48
            };
            // The fixed 48-unit column holds the image frame, and the star column gives the rest
            // of the width to the month strip.
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(48) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(48) });
            
            var image = new global::Jalvifen.Controls.CustomImage {
                BackgroundColor = global::Xamarin.Forms.Color.White,
                InputTransparent = true,
                Aspect = global::Xamarin.Forms.Aspect.AspectFill,
                WidthRequest = 46,
                HeightRequest = 46
            };
            image.SetBinding(global::Jalvifen.Controls.CustomImage.TagProperty, "CompanyId");
            image.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "ImageSource");
            var imageFrame = new global::Xamarin.Forms.Frame {
                HasShadow = false,
                CornerRadius = 0,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                BorderColor = global::Xamarin.Forms.Color.Black,
                Padding = new global::Xamarin.Forms.Thickness(1),
                Content = image
            };
            grid.Children.Add(imageFrame, 0, 0);
            
            var availabilityGrid = new global::Xamarin.Forms.Grid {
                // Negative spacing overlaps neighbouring frames by one unit, so adjacent borders
                // draw as one line.
                ColumnSpacing = -1,
                HeightRequest = 20,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand
            };
            for (int column = 0; column < AvailabilityMonths.Length; column++) {
                string month = AvailabilityMonths[column];
                // Equal star shares split the strip's width into twelve same-sized columns.
                availabilityGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                var monthFrame = new global::Xamarin.Forms.Frame {
                    Padding = new global::Xamarin.Forms.Thickness(0),
                    HasShadow = false,
                    BorderColor = global::Xamarin.Forms.Color.Black,
                    CornerRadius = 0,
                    Content = new global::Xamarin.Forms.Label {
                        TextColor = global::Xamarin.Forms.Color.White,
                        Text = month.Substring(0, 1),
                        HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                        VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
                    }
                };
                monthFrame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty,
                    new global::Xamarin.Forms.Binding("AvailabilityTypeCode" + month, converter: converter));
                availabilityGrid.Children.Add(monthFrame, column, 0);
            }
            grid.Children.Add(availabilityGrid, 1, 0);
            
            cell.View = grid;
            return cell;
        }
    }
}
