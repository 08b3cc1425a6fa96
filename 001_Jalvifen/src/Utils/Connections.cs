namespace Jalvifen.Utils
{
    /// <summary>
    /// No connectivity source exists here, so the app counts as online unless this is set to
    /// false (a test going offline).
    /// </summary>
    public static class Connections
    {
        public static bool InternetAvailable { get; set; } = true;
    }
}
