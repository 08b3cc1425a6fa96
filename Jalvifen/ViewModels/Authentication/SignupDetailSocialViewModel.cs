/*
 * Holds the occupation entered after choosing a social sign-up. IsValid is true exactly when
 * Occupation is non-empty, and subclasses supply Icon in their constructors.
 */
namespace Jalvifen.ViewModels.Authentication
{
    public class SignupDetailSocialViewModel : BasePopupViewModel
    {
        public string Icon
        {
            get => GetValue<string>(nameof(Icon));
            set => SetValue(nameof(Icon), value);
        }

        public string Occupation
        {
            get => GetValue<string>(nameof(Occupation));
            set
            {
                SetValue(nameof(Occupation), value);
                SetIsValid();
            }
        }
        public bool IsValid
        {
            get => GetValue<bool>(nameof(IsValid));
            set => SetValue(nameof(IsValid), value);
        }

        /// <summary>
        /// Runs on every Occupation set, so null or an empty string makes IsValid false.
        /// </summary>
        public void SetIsValid()
        {
            IsValid = !string.IsNullOrEmpty(Occupation);
        }

        public SignupDetailSocialViewModel()
        {
            Title = TextResources.LblDetails;
        }
    }
}
