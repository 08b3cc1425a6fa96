using System;

namespace Jalvifen.Services
{
    /// <summary>
    /// Addresses and keys of the services the app talks to. The backend address comes from the
    /// environment variable JALVIFEN_ENDPOINT, by default this machine's port 5080.
    /// </summary>
    public static class Constants
    {
        public static string BaseEndpoint => Environment.GetEnvironmentVariable("JALVIFEN_ENDPOINT") ?? "http://localhost:5080";

        /// <summary>
        /// Base address of the catalogue's image files; a file name is appended to it.
        /// </summary>
        public static string AmazonS3BaseUrl => BaseEndpoint + "/images/";

        public const string AppCenterSecretAndroid = "";
        public const string SymetecApiKey = "";
        public const string SymetecApiSecret = "";
    }
}
