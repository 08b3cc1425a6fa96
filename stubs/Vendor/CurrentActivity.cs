// Stand-in for the Plugin.CurrentActivity library: nothing asks it for the activity it is given.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public void Init(Activity activity, Bundle bundle) { }
    }
}
