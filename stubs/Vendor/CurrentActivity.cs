// Stand-in for the Plugin.CurrentActivity library: keeps the activity it is given.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        Activity activity;

        public void Init(Activity activity, Bundle bundle) => this.activity = activity;
    }
}
