// Stand-in for the DevsDNA.XFParallax library (compiled into the Jalvifen assembly, whose XAML names
// no assembly for it): a header under a scrolling body; the header moves at 1/HeaderScrollSpeed of
// the scroll.
using Xamarin.Forms;

namespace DevsDNA.XFParallax
{
    public class ParallaxView : ContentView
    {
        public static readonly BindableProperty HeaderContentProperty =
            BindableProperty.Create(nameof(HeaderContent), typeof(View), typeof(ParallaxView), null, propertyChanged: (b, o, n) => ((ParallaxView)b)._header.Content = (View)n);
        public static readonly BindableProperty BodyContentProperty =
            BindableProperty.Create(nameof(BodyContent), typeof(View), typeof(ParallaxView), null, propertyChanged: (b, o, n) => ((ParallaxView)b)._body.Content = (View)n);
        public static readonly BindableProperty BodyMarginProperty =
            BindableProperty.Create(nameof(BodyMargin), typeof(Thickness), typeof(ParallaxView), default(Thickness), propertyChanged: (b, o, n) => ((ParallaxView)b)._body.Margin = (Thickness)n);
        public static readonly BindableProperty HeaderScrollSpeedProperty =
            BindableProperty.Create(nameof(HeaderScrollSpeed), typeof(int), typeof(ParallaxView), 1);

        readonly ContentView _header = new ContentView { VerticalOptions = LayoutOptions.Start };
        readonly ContentView _body = new ContentView();

        public ParallaxView()
        {
            var scroll = new ScrollView { Content = _body };
            scroll.Scrolled += (s, e) => _header.TranslationY = -e.ScrollY / HeaderScrollSpeed;
            Content = new Grid { Children = { _header, scroll } };
        }

        public View HeaderContent { get => (View)GetValue(HeaderContentProperty); set => SetValue(HeaderContentProperty, value); }
        public View BodyContent { get => (View)GetValue(BodyContentProperty); set => SetValue(BodyContentProperty, value); }
        public Thickness BodyMargin { get => (Thickness)GetValue(BodyMarginProperty); set => SetValue(BodyMarginProperty, value); }
        public int HeaderScrollSpeed { get => (int)GetValue(HeaderScrollSpeedProperty); set => SetValue(HeaderScrollSpeedProperty, value); }
    }
}
