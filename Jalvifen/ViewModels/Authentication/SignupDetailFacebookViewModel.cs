/*
 * Sets the Facebook logo as the icon of the shared social sign-up details popup.
 */
namespace Jalvifen.ViewModels.Authentication
{
    public class SignupDetailFacebookViewModel : SignupDetailSocialViewModel
    {
        public SignupDetailFacebookViewModel()
        {
            Icon = "logo_facebook.png";
        }
    }
}
