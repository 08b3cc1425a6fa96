using System;

namespace Jalvifen.Model
{
    /// <summary>
    /// The signed-in user as the app keeps it in its settings, with the user's app settings.
    /// </summary>
    public class User
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Occupation { get; set; }
        /// <summary>
        /// Profile picture as base64 text.
        /// </summary>
        public string PictureBytes { get; set; }
        public bool FacebookProfile { get; set; }
        public bool InstagramProfile { get; set; }
        public bool LinkedinProfile { get; set; }
        public bool IsSocialMediaLoggedIn => FacebookProfile || InstagramProfile || LinkedinProfile;
        /// <summary>
        /// Null until the first complete sync.
        /// </summary>
        public DateTime? LastSyncDateTime { get; set; }
        public AppSettings AppSettings { get; set; } = new AppSettings();
    }
}
