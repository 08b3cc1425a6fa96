// A trivial Android head for DroidHost: an [Application], an [Activity] and a Forms app whose XAML page asks
// an alert when it first appears and then pushes a second page; a ListView renderer registered with
// ExportRenderer reports the native control it was given.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.ListView), typeof(DroidHost.Example.ExampleListRenderer))]

namespace DroidHost.Example
{
    [Application]
    public class ExampleApplication : Android.App.Application
    {
        public ExampleApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            Console.WriteLine("[example] Application.OnCreate");
        }
    }

    [Activity]
    public class ExampleActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            LoadApplication(new ExampleApp());
        }
    }

    public class ExampleApp : Xamarin.Forms.Application
    {
        public ExampleApp() => MainPage = new NavigationPage(new HomePage());

        protected override void OnStart() => Console.WriteLine("[example] App.OnStart");
    }

    public class ExampleListRenderer : ListViewRenderer
    {
        public ExampleListRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            Console.WriteLine($"[example] renderer for {e.NewElement.GetType().Name}: {Control.GetType().Name} in {Control.Parent?.GetType().Name}");
        }
    }
}
