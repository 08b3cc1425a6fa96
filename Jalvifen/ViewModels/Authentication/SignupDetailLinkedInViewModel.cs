/*
 * Sets the LinkedIn logo as the icon of the shared social sign-up details popup.
 */
namespace Jalvifen.ViewModels.Authentication
{
    public class SignupDetailLinkedInViewModel : SignupDetailSocialViewModel
    {
        public SignupDetailLinkedInViewModel()
        {
            Icon = "logo_linkedin.png";
        }
    }
}
