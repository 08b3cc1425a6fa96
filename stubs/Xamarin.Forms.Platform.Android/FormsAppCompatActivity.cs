// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts a Forms
// application on the headless platform and sends it Start, Sleep and Resume with the activity's lifecycle,
// and the back button.
using Android.App;
using Application = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application _application;
        bool _started, _stopped;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application;
            HeadlessPlatform.Load(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
                _application?.SendStart();
            else if (_stopped)
                _application?.SendResume();
            _started = _application != null;
            _stopped = false;
        }

        // As the Forms platform does: the back press goes to the main page first (a navigation page
        // pops its top page); the activity finishes only when no page takes it.
        public override void OnBackPressed()
        {
            if (_application?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _stopped = true;
            _application?.SendSleep();
        }
    }
}
