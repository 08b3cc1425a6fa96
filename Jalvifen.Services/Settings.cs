using System;
using System.IO;
using Jalvifen.Model;
using Newtonsoft.Json;

namespace Jalvifen.Services
{
    /// <summary>
    /// The signed-in user and the installation data, kept as JSON in the app's data folder.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// What settings.json holds: the user, whether the user is signed in, and the installation
        /// data.
        /// </summary>
        class Stored
        {
            public User User { get; set; }
            public bool IsLoggedIn { get; set; }
            public InstallationData InstallationData { get; set; } = new InstallationData();
        }

        static Stored _stored;

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Jalvifen", "settings.json");

        static Stored Current => _stored ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<Stored>(File.ReadAllText(FilePath)) : new Stored();

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Current));
        }

        /// <summary>
        /// The stored user, null when none is stored.
        /// </summary>
        public static User User => Current.User;

        public static bool IsLoggedIn => Current.IsLoggedIn && Current.User != null;

        public static InstallationData InstallationData => Current.InstallationData;

        public static void Save(User user)
        {
            Current.User = user;
            Write();
        }

        public static void Save(InstallationData installationData)
        {
            Current.InstallationData = installationData;
            Write();
        }

        public static void Login(User user)
        {
            Current.IsLoggedIn = true;
            Save(user);
        }

        public static void Logout()
        {
            Current.IsLoggedIn = false;
            Save((User)null);
        }
    }
}
