namespace Jalvifen.Model
{
    /// <summary>
    /// The user's choices on the settings page.
    /// </summary>
    public class AppSettings
    {
        public bool CheckForUpdates { get; set; } = true;
        public bool SaveImages { get; set; }
        public bool LocationActive { get; set; }
        public bool ServiceAlwaysRunning { get; set; }
    }
}
