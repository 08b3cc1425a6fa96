/*
 * Each test opens its own AppDriver, signs in and syncs through SearchTab, then acts through small
 * helpers that set search text, tap labels, table rows and list items, and read result titles.
 * Most UI changes go through app.Run. Assertions compare titles joined with commas, so each
 * expected string fixes both which items appear and their order. The colour test writes a photo to
 * the device's pictures folder first and deletes it at the end.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Views;
using Jalvifen.Controls;
using Jalvifen.Droid;
using Jalvifen.Droid.Renderer;
using Jalvifen.Model.Sync;
using Jalvifen.Utils;
using Jalvifen.ViewModels;
using Jalvifen.Views.DetailPages;
using Jalvifen.Views.PopupPages;
using Jalvifen.Views.RootPages;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Jalvifen.Tests
{
    /// <summary>Search, filters, colours and sorting, run on the synced seed catalogue as their users run them.</summary>
    [Collection("App")]
    public class SearchJobsTests
    {
        /// <summary>
        /// Every search test starts here: it signs in and runs the first sync so the seed catalogue
        /// is in the database, then selects the search tab and returns its page.
        /// </summary>
        static SearchPage SearchTab(AppDriver app)
        {
            app.SignInAndSync();
            return app.Tab<SearchPage>();
        }

        /// <summary>
        /// Joins titles with ", " in list order. Product groups print their name with a trailing *
        /// when ticked, so ticked Tulips and Roses with Cut flowers unticked read "Tulips*, Roses*,
        /// Cut flowers". Every other item must be an IMenuItem or the cast throws.
        /// </summary>
        static string Titles(IEnumerable items) => string.Join(", ", items.Cast<object>().Select(i => i is ProductGroupModel g ? g.Name + (g.IsSelected ? "*" : "") : ((IMenuItem)i).Title));

        /// <summary>
        /// Reads SearchResults dynamically from the current page's view model, so it serves both
        /// the product and the company result pages; the read runs through app.Run.
        /// </summary>
        static string Results(AppDriver app) => app.Run(() => Titles(((dynamic)app.Current.BindingContext).SearchResults));

        /// <summary>
        /// Sets the text of the first search bar the driver finds, which the tests take to be the
        /// one on the page they are on.
        /// </summary>
        static void Type(AppDriver app, string text) => app.Run(() => app.All<SearchBar>().First().Text = text);

        /// <summary>
        /// Taps the first label whose text matches exactly; First throws if no such label is found.
        /// </summary>
        static void Tap(AppDriver app, string label) => app.Tap(app.All<Label>().First(l => l.Text == label));

        /// <summary>Taps the row of the search tab's table that shows the text.</summary>
        static void TapRow(AppDriver app, string text)
        {
            // Single throws unless exactly one table is found.
            var table = app.All<TableView>().Single();
            // Calls the table model's RowSelected with the first ViewCell holding a label of that
            // text, the path a real tap on the row takes.
            app.Run(() => ((ITableViewController)table).Model.RowSelected(table.Root.SelectMany(s => s).OfType<ViewCell>().First(c => app.All<Label>(c.View).Any(l => l.Text == text))));
        }

        /// <summary>
        /// Picks the last list whose items include a match of type T (a null ItemsSource counts as
        /// no match), then taps its first matching item.
        /// </summary>
        static void TapItem<T>(AppDriver app, System.Func<T, bool> which) =>
            app.Run(() => { var list = app.All<ListView>().Last(l => l.ItemsSource?.Cast<object>().Any(i => i is T t && which(t)) == true); app.TapItem(list, list.ItemsSource.Cast<T>().First(which)); });

        /// <summary>A finger down at a screen point, dispatched through the head's renderer to the colour image's native view.</summary>
        static void Touch(AppDriver app, ColorPickerImage image, float x, float y) => app.Run(() =>
            ((RendererColorPickerImage)HeadlessPlatform.GetRenderer(image)).DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, x, y, 0)));

        [Fact]
        public void TypingListsMatchingFlowersGrowersAndBreedersWhoseRowsAndSeeAllOpenTheirPages()
        {
            using var app = new AppDriver();
            // The tab's view model is kept so its product, grower and breeder result lists can be
            // polled directly.
            var vm = (SearchViewModel)SearchTab(app).BindingContext;

            // Three letters are enough to search, and only the rose matches.
            Type(app, "ros");
            Assert.True(app.WaitFor(() => Titles(vm.ProductSearchResults) == "Rosa Avalanche"));
            Type(app, "ro"); // too short to search: the lists empty
            Assert.True(app.WaitFor(() => vm.ProductSearchResults.Count == 0));
            Type(app, "spring"); // a keyword of the tulip
            Assert.True(app.WaitFor(() => Titles(vm.ProductSearchResults) == "Tulipa Strong Gold"));
            Type(app, "kwe");
            // The fragment matches one grower and one breeder name and no product, so NoProducts
            // must be true as well.
            Assert.True(app.WaitFor(() => Titles(vm.GrowerSearchResults) == "Bloemhof Kwekerij" && Titles(vm.BreederSearchResults) == "Rozenkweek BV" && vm.NoProducts));

            // The second list on the tab holds the growers; tapping its only item opens the
            // company page.
            app.TapItem(app.All<ListView>()[1], vm.GrowerSearchResults.Single());
            Assert.Contains("Bloemhof Kwekerij", app.All<Label>(app.Page<CompanyDetailPageNoSwipe>()).Select(l => l.Text));
            app.Run(() => app.Current.Navigation.PopAsync());
            // See all opens a result page for breeders only, seeded with the current text.
            app.Click(app.Button("See all breeders"));
            Assert.True(app.WaitFor(() => app.Current is SearchResultCompanyPage && Results(app) == "Rozenkweek BV"));
            Type(app, "bloem"); // the result page's own search keeps to breeders: the grower stays out
            Assert.False(app.WaitFor(() => Results(app) == "Bloemhof Kwekerij", 2000));
            app.Run(() => app.Current.Navigation.PopAsync());

            // Back on the tab, the text is set again before the product list's See all is used.
            Type(app, "ros");
            Assert.True(app.WaitFor(() => Titles(vm.ProductSearchResults) == "Rosa Avalanche"));
            app.Click(app.Button("See all flowers"));
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Rosa Avalanche"));
            // The result page has one list; tapping its single row opens the product detail page.
            app.TapItem(app.All<ListView>().Single(), ((SearchResultViewModel)app.Current.BindingContext).SearchResults.Single());
            Assert.Equal("Rosa Avalanche", ((ProductDetailViewModel)app.Page<ProductDetailPageNoSwipe>().BindingContext).Name);

            // Pops the detail page, back to the result page whose own search is used next.
            app.Run(() => app.Current.Navigation.PopAsync());
            var offMain = false; // a device throws when a shown list changes off its main thread
            ((SearchResultViewModel)app.Current.BindingContext).PropertyChanged += (_, e) => offMain |= Device.IsInvokeRequired;
            Type(app, "tul"); // the result page's own search
            Assert.True(app.WaitFor(() => Results(app) == "Tulipa Strong Gold") && !offMain);
        }

        [Fact]
        public void TheProductGroupPopupQueriesSortsAndTicksAndItsOkShowsTheProductsOfTheTickedGroups()
        {
            using var app = new AppDriver();
            SearchTab(app);
            TapRow(app, "Product groups");
            // The popup's view model is read once and checked directly after each action.
            var groups = app.Page<ProductGroupPage>().ViewModel;

            var query = app.All<SearchBar>().Single();
            // Setting the text alone does not query: OnSearchButtonPressed runs the search as the
            // keyboard's search key would, and no group matches "xyz".
            app.Run(() => { query.Text = "xyz"; ((ISearchBarController)query).OnSearchButtonPressed(); });
            Assert.Empty(groups.ProductGroups);
            // An empty query brings all groups back.
            app.Run(() => { query.Text = ""; ((ISearchBarController)query).OnSearchButtonPressed(); });
            // Sort option 1 gives the order asserted next.
            app.Run(() => app.All<Picker>().Single().SelectedIndex = 1);
            Assert.Equal("Tulips, Roses, Cut flowers", Titles(groups.ProductGroups));
            // Select all ticks every group; tapping Cut flowers then unticks it.
            Tap(app, "Select all");
            TapItem<ProductGroupModel>(app, g => g.Name == "Cut flowers");
            Assert.Equal("Tulips*, Roses*, Cut flowers", Titles(groups.ProductGroups));
            app.Click(app.Button("Ok"));
            // Ok opens the product results of the ticked groups: the rose and the tulip, in that
            // order.
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Rosa Avalanche, Tulipa Strong Gold"));

            app.Run(() => app.Current.Navigation.PopAsync());
            TapRow(app, "Product groups");
            // Unticks Roses and then cancels, so the reopened popup must show the ticks as they
            // were before.
            TapItem<ProductGroupModel>(app, g => g.Name == "Roses");
            app.Click(app.Button("Cancel"));
            TapRow(app, "Product groups");
            Assert.Equal("Tulips*, Roses*, Cut flowers", Titles(app.Page<ProductGroupPage>().ViewModel.ProductGroups));
        }

        [Fact]
        public void TickedMonthsShowTheFlowersAvailableThenAndCancelRestoresTheTicks()
        {
            using var app = new AppDriver();
            SearchTab(app);
            TapRow(app, "Availability calendar");
            // Each tap toggles the month's tick.
            TapItem<Jalvifen.Model.Month>(app, m => m.Description == "June");
            TapItem<Jalvifen.Model.Month>(app, m => m.Description == "November");
            app.Click(app.Button("Ok"));
            // The rose is out in November, the tulip in June and November, the chrysanthemum never.
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Chrysanthemum Baltica, Rosa Avalanche"));

            app.Run(() => app.Current.Navigation.PopAsync());
            TapRow(app, "Availability calendar");
            // June is unticked and March ticked, then both are cancelled.
            TapItem<Jalvifen.Model.Month>(app, m => m.Description == "June");
            TapItem<Jalvifen.Model.Month>(app, m => m.Description == "March");
            app.Click(app.Button("Cancel"));
            TapRow(app, "Availability calendar");
            // Reads the reopened popup's months, not those of the earlier instance.
            var months = ((AvailabilityViewModel)app.Page<AvailabilityPage>().BindingContext).Months;
            Assert.Equal("June, November", string.Join(", ", months.Where(m => m.IsSelected).Select(m => m.Description)));
        }

        [Fact]
        public void TouchingAGalleryPhotoPicksTheColourUnderTheFingerToCopyAndToSearchFlowersByColourDistance()
        {
            // A photo in the device's pictures folder: gold on the left half, cream on the right.
            var pictures = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).Path;
            // Makes sure the folder exists before the file is written.
            Directory.CreateDirectory(pictures);
            // A 20 by 10 px bitmap, cleared to (255, 215, 0); its right half, x 10 to 20, is then
            // painted (240, 240, 230).
            using (var photo = new SKBitmap(20, 10))
            using (var canvas = new SKCanvas(photo))
            using (var file = File.Create(Path.Combine(pictures, "photo.png")))
            {
                canvas.Clear(new SKColor(255, 215, 0));
                canvas.DrawRect(10, 0, 10, 10, new SKPaint { Color = new SKColor(240, 240, 230) });
                // Encoded as PNG; the using blocks close the file before the app reads it.
                photo.Encode(file, SKEncodedImageFormat.Png, 100);
            }
            // Output captures the lines the platform prints, here the clipboard copies.
            using var output = new Output();
            using var app = new AppDriver();
            SearchTab(app);
            TapRow(app, "Colour");
            // Gallery is the colour source that opens the photo.
            TapItem<IMenuItem>(app, i => i.Title == "Gallery");
            var picker = app.Page<ColorPickerPage>().ViewModel;
            var image = app.All<ColorPickerImage>().Single();
            Assert.Equal(ScreenOrientation.Portrait, MainActivity.Instance.RequestedOrientation); // the picker holds the screen upright

            // The image lies 30 px from the left and under the bars (72 px): a touch picks the pixel under it in the image.
            app.Run(() => ((RendererColorPickerImage)HeadlessPlatform.GetRenderer(image)).Control.Layout(30, 72, 630, 672));
            // Screen (32, 75) minus the layout origin (30, 72) is pixel (2, 3), in the gold half:
            // alpha FF and 255, 215, 0 give "#FFFFD700".
            Touch(app, image, 32, 75);
            Assert.Equal("#FFFFD700", picker.Hex);
            Touch(app, image, 500, 500); // off the photo: the colour stays
            Assert.Equal("#FFFFD700", picker.Hex);
            Touch(app, image, 50, 75); // at x = width, just past its right edge: so too
            Assert.Equal("#FFFFD700", picker.Hex);
            Tap(app, "Hex:");
            Assert.True(output.Shows("[clipboard] #FFFFD700"));
            // (45, 80) minus (30, 72) is pixel (15, 8), right of x = 10, so it lies in the cream
            // half.
            Touch(app, image, 45, 80);
            Assert.Equal((240, 240, 230), (picker.Red, picker.Green, picker.Blue));
            Assert.Equal((5d, 2d), (image.PressedX, image.PressedY)); // the cursor goes to that point too, in dp (density 3)
            // Tapping the R: label copies the RGB triple in the form shown next.
            Tap(app, "R:");
            Assert.True(output.Shows("[clipboard] 240,240, 230"));

            // Search lists the products by distance to the picked cream colour; relevance, the
            // default, puts the rose before the chrysanthemum.
            Tap(app, "Search");
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Rosa Avalanche, Chrysanthemum Baltica"));
            Assert.Equal(ScreenOrientation.Unspecified, MainActivity.Instance.RequestedOrientation); // and lets it go when left
            var sort = app.All<Picker>().Single();
            // Sort option 1 reverses that order here.
            app.Run(() => sort.SelectedIndex = 1);
            Assert.True(app.WaitFor(() => Results(app) == "Chrysanthemum Baltica, Rosa Avalanche"));
            app.Run(() => sort.SelectedIndex = 0); // relevance: the nearest colour first
            Assert.True(app.WaitFor(() => Results(app) == "Rosa Avalanche, Chrysanthemum Baltica"));
            // Removes the photo so the folder is left as it was; a failed assertion above skips
            // this step.
            File.Delete(Path.Combine(pictures, "photo.png"));
        }

        [Fact]
        public void TheAssortmentRowsListTheGrowersAndTheBreeders()
        {
            using var app = new AppDriver();
            SearchTab(app);
            // The table's Android renderer, to feed it raw touch events.
            var table = (MyTableViewRenderer)HeadlessPlatform.GetRenderer(app.All<TableView>().Single());
            var ups = 0;
            app.Run(() =>
            {
                // A 600 by 400 layout puts (10, 10) inside the table.
                table.Control.Layout(0, 0, 600, 400);
                // Counts only the Up actions that reach the native list's Touch handler.
                table.Control.Touch += (s, a) => ups += a.Event.Action == MotionEventActions.Up ? 1 : 0;
                table.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 10, 10, 0));
                table.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 10, 10, 0));
            });
            Assert.Equal(1, ups); // a press released where it went down reaches the table's list once
            TapRow(app, "Grower assortment");
            Assert.True(app.WaitFor(() => app.Current is SearchResultCompanyPage && Results(app) == "Bloemhof Kwekerij"));
            Type(app, "zzz");
            // No assortment name contains "zzz": the result list is empty, so Titles yields "".
            Assert.True(app.WaitFor(() => Results(app) == ""));
            app.Run(() => app.Current.Navigation.PopAsync());
            // After the pop, the tab's search bar still holds the text typed on the result page.
            Assert.Equal("zzz", app.All<SearchBar>().Single().Text);
            Type(app, ""); // the search tab kept the text; cleared, it shows its rows again
            Assert.True(app.WaitFor(() => app.All<TableView>().Single().IsVisible));
            TapRow(app, "Breeder assortment");
            Assert.True(app.WaitFor(() => app.Current is SearchResultCompanyPage && Results(app) == "Rozenkweek BV"));
        }

        [Fact]
        public void ResultsSortAndTheirFilterPopupsCountAsFiltersChangeAndRefreshOnOk()
        {
            using var app = new AppDriver();
            SearchTab(app);
            TapRow(app, "Availability calendar");
            // January alone matches the chrysanthemum and the tulip.
            TapItem<Jalvifen.Model.Month>(app, m => m.Description == "January");
            app.Click(app.Button("Ok"));
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Chrysanthemum Baltica, Tulipa Strong Gold"));
            // Option 1 reverses the order, which is read right away without waiting.
            app.Run(() => app.All<Picker>().Single().SelectedIndex = 1);
            Assert.Equal("Tulipa Strong Gold, Chrysanthemum Baltica", Results(app));

            Tap(app, "Filter");
            app.Page<FilterProductPage>();
            // The filter page's last button counts the results the current filters would show.
            Assert.Equal("Show 2 results", app.All<Button>().Last().Text);
            Tap(app, "Product Groups");
            TapItem<ProductGroupModel>(app, g => g.Name == "Tulips");
            app.Click(app.Button("Ok"));
            // Ticking Tulips narrows the count to one; the filter page's button then applies it.
            Assert.True(app.WaitFor(() => app.Current is FilterProductPage && app.All<Button>().Last().Text == "Show 1 results"));
            app.Click(app.All<Button>().Last());
            Assert.True(app.WaitFor(() => app.Current is SearchResultPage && Results(app) == "Tulipa Strong Gold"));

            app.Run(() => app.Current.Navigation.PopAsync());
            TapRow(app, "Breeder assortment");
            Assert.True(app.WaitFor(() => app.Current is SearchResultCompanyPage && Results(app) == "Rozenkweek BV"));
            Tap(app, "Filter");
            // The company filter's label reads "Product groups" in lower case, unlike the product
            // filter's.
            Tap(app, "Product groups");
            TapItem<ProductGroupModel>(app, g => g.Name == "Tulips");
            app.Click(app.Button("Ok"));
            // The breeder bred the tulip: it is listed in the tulips.
            Assert.True(app.WaitFor(() => app.Current is FilterCompanyPage && app.All<Button>().Last().Text == "Show 1 results"));
            app.Click(app.All<Button>().Last());
            Assert.True(app.WaitFor(() => app.Current is SearchResultCompanyPage && Results(app) == "Rozenkweek BV"));
        }
    }
}
