using System;
using Xamarin.Forms;

namespace DroidHost.Example
{
    public partial class HomePage : ContentPage
    {
        bool _asked;

        public HomePage() => InitializeComponent();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_asked)
                return;
            _asked = true;
            var next = await DisplayAlert("Welcome", "Open the next page?", "Yes", "No");
            Console.WriteLine($"[example] alert answered {next}");
            if (!next)
                return;
            var detail = new ContentPage { Title = "Detail", Content = new Label { Text = "Pushed" } };
            detail.Appearing += (s, e) => Console.WriteLine("[example] Detail appearing");
            await Navigation.PushAsync(detail);
        }
    }
}
