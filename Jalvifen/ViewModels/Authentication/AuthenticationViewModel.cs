/*
 * Handles sign-in, sign-up and linking of a social account through OAuth, for subclasses that each
 * supply one provider's client configuration and an OnSigninSuccess handler. InvokeLogin,
 * InvokeSignup and InvokeLinkAccount record the action, build an authenticator from that
 * configuration and show the login UI. When login completes, the access token is passed to
 * OnSigninSuccess. The static OnAuthSuccess takes a function that yields the authentication model.
 * It then calls the user service that matches the action, stores the user, tracks the event and
 * navigates. On failure it may wipe local data and log out. The failure counter, the sign-up email
 * and the occupation are static, so all instances share them.
 */
namespace Jalvifen.ViewModels.Authentication
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Com.Symetec;
    using Database.Repository;
    using Model;
    using Services;
    using Services.Service;
    using Services.Service.Error;
    using Utils;
    using Utils.Enums;
    using Utils.Push;
    using Utils.Social;
    using Views;
    using Views.DetailPages;
    using Xamarin.Auth;
    using Xamarin.Auth.Presenters;
    using Xamarin.Forms;

    public abstract class AuthenticationViewModel : BasePopupViewModel
    {
        /// <summary>
        /// With a limit of 1, the counter goes from 0 to 1 on an unauthorized failure and is then
        /// reset at once, so AuthenticationFailed is raised with 1 every time.
        /// </summary>
        public const int FailedRetryLimit = 1;

        ///<summary> Keeps track of the authentication failures </summary>
        static int _authenticationFailedCount;

        /// <summary>
        /// These are static, so values set by InvokeSignupFromPopup before a new view model is
        /// created are visible to that instance's sign-up flow. They stay set until they are
        /// overwritten.
        /// </summary>
        protected static string SignupEmailAddress;
        protected static string Occupation;

        ///<summary>
        /// Event used to notify it to the Login page
        ///</summary>
        public static EventHandler<int> AuthenticationFailed { get; set; }

        /// <summary>
        /// Supplies the client id, optional secret, scopes and URIs that Authenticate uses to build
        /// the authenticator.
        /// </summary>
        protected abstract SocialAuthClientConfiguration SocialAuthClientConfiguration { get; }

        /// <summary>
        /// Receives the access_token value from the completed OAuth account.
        /// Authenticator_Completed catches any exception it throws.
        /// </summary>
        protected abstract void OnSigninSuccess(string accessToken);

        private static void OnAuthenticationFailed(int authenticationFailedCount)
        {
            // The event is static, so the sender is always null and the argument is the current
            // failure count.
            AuthenticationFailed?.Invoke(null, authenticationFailedCount);
        }

        /// <summary>
        /// Three things must come from the caller: the model function, any checks it needs, and the
        /// action. The shared code adds the service call, local login, tracking and navigation. A
        /// null model from userFunc ends the flow quietly, but the finally block still runs.
        /// </summary>
        public static async Task OnAuthSuccess(Func<Task<AuthenticationModel>> userFunc, AuthenticationAction authenticationAction)
        {
            try
            {
                // A missing connection is raised as NoConnectionException, and its handler below
                // leaves the local data and login in place.
                if (!Connections.InternetAvailable)
                    throw new NoConnectionException();

                // The loading overlay stays up for the whole flow and is disposed when the using
                // block exits, on error paths as well.
                using (UserDialogs.Instance.Loading(TextResources.LblLoading, null, null, true, MaskType.Black))
                {
                    var model = await userFunc();
                    if (model == null)
                        return;
                    User user;
                    switch (authenticationAction)
                    {
                        case AuthenticationAction.SignIn:
                            user = await UserService.Signin(model);
                            break;
                        case AuthenticationAction.SignUp:
                            user = await UserService.Signup(model);
                            break;
                        case AuthenticationAction.LinkAccount:
                            // Linking updates the current user's record, so a user must already be
                            // stored in Settings.
                            model.Id = Settings.User.Id;
                            user = await UserService.Update(model);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(authenticationAction), authenticationAction, null);
                    }

                    // The flags are set from the model's runtime type, so at most one is true. An
                    // email-only model leaves all three false.
                    user.InstagramProfile = model is InstagramAuthenticationModel;
                    user.FacebookProfile = model is FacebookAuthenticationModel;
                    user.LinkedinProfile = model is LinkedinAuthenticationModel;

                    if (user.IsSocialMediaLoggedIn)
                    {
                        user.PictureBytes = (model as SocialMediaAuthenticatioModel).PictureBytes;
                    }

                    Settings.Login(user);
                    Symetec.Current.AssociateUserWithInstall(user.Email);

                    // Track signin or signup and with what account
                    var profile = "";
                    // The profile name goes into the event key; for example, a Facebook sign-up is
                    // tracked as "signup.facebook.success". Linking is not tracked.
                    if (user.FacebookProfile)
                        profile = "facebook";
                    else if (user.InstagramProfile)
                        profile = "instagram";
                    else if (user.LinkedinProfile)
                        profile = "linkedin";
                    else { profile = "email"; }

                    switch (authenticationAction)
                    {
                        case AuthenticationAction.SignIn:
                            SymetecHelper.TrackEvent($"signin.{profile}.success");
                            break;
                        case AuthenticationAction.SignUp:
                            SymetecHelper.TrackEvent($"signup.{profile}.success");
                            break;
                        case AuthenticationAction.LinkAccount:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(authenticationAction), authenticationAction, null);
                    }

                    // A failure to close popups is logged without a message, so navigation to the
                    // next page still happens.
                    try
                    {
                        await NavigationService.PopAllPopupAsync();
                    }
                    catch (Exception exception)
                    {
                        App.HandleException(exception, showMessage: false);
                    }
                    // The new AccountPage is inserted beneath the top page, and the top page is
                    // then popped, so a fresh AccountPage ends up on top.
                    if (authenticationAction == AuthenticationAction.LinkAccount)
                    {
                        var page = NavigationService.NavigationStack.Last();
                        NavigationService.InsertPageBefore(new AccountPage(), page);
                        await NavigationService.PopAsync();
                        UserDialogs.Instance.Toast(TextResources.LblSocialAccountLinked, TimeSpan.FromSeconds(1));
                    }
                    else
                    {
                        // MainPage is inserted beneath the root page before the top page is
                        // popped.
                        NavigationService.InsertPageBefore(new MainPage(), App.RootNavigationPage.RootPage);
                        await NavigationService.PopAsync();
                        var msg = authenticationAction == AuthenticationAction.SignUp
                            ? TextResources.LblSignedupWith
                            : TextResources.LblSignedInAs;
                        UserDialogs.Instance.Toast($"{msg} {Settings.User.Name}", TimeSpan.FromSeconds(1));
                    }
                }
            }
            catch (ConflictException)
            {
                // The user has already registed with that email address
                UserDialogs.Instance.Toast(TextResources.ErrEmailAddressExists, TimeSpan.FromSeconds(2));
            }
            catch (UnauthorizedException exception)
            {
                // The shared counter is raised before local data is cleared and the event is
                // fired.
                _authenticationFailedCount = _authenticationFailedCount + 1;

                UserDialogs.Instance.Toast(TextResources.LblAuthenticationFailed, TimeSpan.FromSeconds(2));
                // Database removal and the badge reset run on a pool thread, and the caller blocks
                // until both finish, so Settings.Logout runs only after the local data is gone.
                Task.WaitAll(Task.Run(async () =>
                {
                    await BaseRepository.RemoveDatabase();
                    await CampaignPushNotification.SetBadge(0);
                }));
                Settings.Logout();

                App.HandleException(exception, showMessage: false);
                OnAuthenticationFailed(_authenticationFailedCount);
                if (_authenticationFailedCount == FailedRetryLimit)
                    _authenticationFailedCount = 0;
            }
            catch (ServerException exception)
            {
                // A server error only shows its message; the local data and the login are kept.
                UserDialogs.Instance.Toast(exception.Message, TimeSpan.FromSeconds(2));
            }
            catch (NoConnectionException exception)
            {
                // Without a connection nothing was tried, so the local data and the login stay.
                App.HandleException(exception);
            }
            catch (Exception exception)
            {
                // Any other failure clears local data and logs out just as an unauthorized one
                // does, but it does not touch the failure counter and it shows the error.
                Task.WaitAll(Task.Run(async () =>
                {
                    await BaseRepository.RemoveDatabase();
                    await CampaignPushNotification.SetBadge(0);
                }));
                Settings.Logout();

                App.HandleException(exception);
            }
            finally
            {
                // This runs on every path, including the early return for a null model.
                SymetecHelper.AssociateUserWithInstall();
            }
        }

        protected virtual void Authenticator_Completed(object sender, AuthenticatorCompletedEventArgs e)
        {
            // An unauthenticated result is ignored, and the handlers stay attached to the
            // authenticator.
            if (!e.IsAuthenticated) return;
            var authenticator = sender as OAuth2Authenticator;
            var token = e.Account.Properties["access_token"];
            try
            {
                // The authenticator is told not to show its own errors before the subclass handles
                // the token.
                authenticator.ShowErrors = false;

                OnSigninSuccess(token);

            }
            catch (Exception exception)
            {
                // If the subclass handler throws, open popups are closed and the exception is
                // reported.
                NavigationService.PopAllPopupAsync();
                App.HandleException(exception);
            }
        }

        protected void Authenticator_Error(object sender, AuthenticatorErrorEventArgs e)
        {
            var authenticator = sender as OAuth2Authenticator;
            if (authenticator == null) return;
            // After an error both handlers are detached, so the same authenticator raises no more
            // callbacks to this instance.
            authenticator.Completed -= Authenticator_Completed;
            authenticator.Error -= Authenticator_Error;
        }

        protected void Authenticate(SocialAuthClientConfiguration config, AuthenticationAction authenticationAction)
        {
            // The action is stored on the instance so the completion path can read which flow was
            // started.
            AuthenticationAction = authenticationAction;
            // Without a client secret, the four-argument constructor is used, which skips the
            // token exchange. With a secret, the six-argument constructor also uses the token URI
            // to exchange an authorization code.
            var auth = string.IsNullOrEmpty(config.ClientSecret)
                ? new JalvifenOAuth2Authenticator(
                    config.ClientId,
                    config.Scopes,
                    config.AuthUri,
                    config.RedirectUri)
                : new JalvifenOAuth2Authenticator(
                    config.ClientId,
                    config.ClientSecret,
                    config.Scopes,
                    config.AuthUri,
                    config.RedirectUri,
                    config.TokenUri);

            InvokeAuthenticator(auth);
        }

        public AuthenticationAction AuthenticationAction { get; set; }

        protected void InvokeAuthenticator(OAuth2Authenticator authenticator)
        {
            authenticator.Completed += Authenticator_Completed;
            authenticator.Error += Authenticator_Error;
            // The presenter shows the provider's login UI, and results arrive only through the
            // Completed and Error events.
            new OAuthLoginPresenter().Login(authenticator);
        }

        public void InvokeLogin()
        {
            Authenticate(SocialAuthClientConfiguration, AuthenticationAction.SignIn);
        }

        public void InvokeSignup()
        {
            Authenticate(SocialAuthClientConfiguration, AuthenticationAction.SignUp);
        }

        public void InvokeLinkAccount()
        {
            Authenticate(SocialAuthClientConfiguration, AuthenticationAction.LinkAccount);
        }

        public static async Task InvokeAuthFromPopup<TViewModel>()
            where TViewModel : AuthenticationViewModel, new()
        {
            // Popups are closed before a new instance of the given view model starts the linking
            // flow.
            await NavigationService.PopAllPopupAsync();
            new TViewModel().InvokeLinkAccount();
        }

        public static async Task InvokeSignupFromPopup<TViewModel>(string occupation, string emailAddress = null)
            where TViewModel : AuthenticationViewModel, new()
        {
            // The static fields are set before InvokeSignup so that the new instance's sign-up
            // flow can read them.
            SignupEmailAddress = emailAddress;
            Occupation = occupation;
            await NavigationService.PopAllPopupAsync();
            new TViewModel().InvokeSignup();
        }
    }
}
