/*
 * Lazily resolves the platform encryption helper from the Xamarin.Forms DependencyService and
 * caches it.
 */
using Xamarin.Forms;

namespace Jalvifen.Model.Encryption
{
    public static class PlatformEncryption
    {
        private static IPlatformEncryptionKeyHelper _instance;

        /// <summary>
        /// A null lookup result is not cached, so the lookup runs again on the next access.
        /// </summary>
        public static IPlatformEncryptionKeyHelper Instance =>
            _instance ?? (_instance = DependencyService.Get<IPlatformEncryptionKeyHelper>());
    }
}
