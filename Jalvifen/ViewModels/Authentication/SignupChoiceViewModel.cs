/*
 * Offers three sign-up paths from one popup, each first recording an event through TrackEvent. The
 * email path closes every open popup and then opens SignUpPage. The Facebook and LinkedIn paths
 * push a SignupDetailSocialPage over the current popup. When that page raises DetailEntered, they
 * start sign-up through AuthenticationViewModel.InvokeSignupFromPopup with the matching login view
 * model and the occupation read from the page.
 */
using System.Windows.Input;
using Jalvifen.Utils;
using Jalvifen.Utils.Social;
using Jalvifen.ViewModels.Authentication;
using Jalvifen.Views.Authentication;
using Xamarin.Forms;

namespace Jalvifen.ViewModels.Authentication
{
    public class SignupChoiceViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Each read of these properties builds a new Command; no instance is cached.
        /// </summary>
        public ICommand SignUpPasswordCommand => new Command(async () =>
        {
            SymetecHelper.TrackEvent("signup.email.selected", null);
            await NavigationService.PopAllPopupAsync();
            await NavigationService.PushPopupAsync(new SignUpPage());
        });

        public ICommand SignUpFacebookCommand => new Command(async () =>
        {
            SymetecHelper.TrackEvent("signup.facebook.selected", null);
            var detailPage = new SignupDetailSocialPage(SocialMediaAccountType.Facebook);
            // Occupation is read from the page when the event fires, not when the handler is
            // attached.
            detailPage.DetailEntered += async (sender, args) =>
            {
                await AuthenticationViewModel.InvokeSignupFromPopup<LoginFacebookViewModel>(detailPage.Occupation, null);
            };
            await NavigationService.PushPopupAsync(detailPage);
        });

        public ICommand SignUpLinkedInCommand => new Command(async () =>
        {
            SymetecHelper.TrackEvent("signup.linkedin.selected", null);
            var detailPage = new SignupDetailSocialPage(SocialMediaAccountType.LinkedIn);
            detailPage.DetailEntered += async (sender, args) =>
            {
                await AuthenticationViewModel.InvokeSignupFromPopup<LoginLinkedInViewModel>(detailPage.Occupation, null);
            };
            await NavigationService.PushPopupAsync(detailPage);
        });

        public SignupChoiceViewModel()
        {
            Title = TextResources.LblSignUp;
        }
    }
}
