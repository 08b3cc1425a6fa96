namespace Jalvifen.Services.Enums
{
    /// <summary>
    /// The environment a build talks to.
    /// </summary>
    public enum Omgeving
    {
        Production
    }
}
