namespace Jalvifen.Model.SocialMedia
{
    /// <summary>
    /// The Instagram answer, which wraps the profile in a data field.
    /// </summary>
    public class InstagramContainer
    {
        public InstagramData Data { get; set; }
    }
}
