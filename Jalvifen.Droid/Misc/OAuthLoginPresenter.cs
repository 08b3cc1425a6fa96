/*
 * Starts the authenticator's login screen as an activity, launched from the shared main activity
 * instance.
 */
using Android.Content;
using Xamarin.Auth;

namespace Jalvifen.Droid.Misc
{
    public class OAuthLoginPresenter
    {
        public void Login(Authenticator authenticator, Context context)
        {
            MainActivity.Instance.StartActivity(authenticator.GetUI(context));
        }
    }
}
