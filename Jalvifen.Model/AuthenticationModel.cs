namespace Jalvifen.Model
{
    /// <summary>
    /// The user as the backend sends and receives it.
    /// </summary>
    public class AuthenticationModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string EmailAddress { get; set; }
        public string Occupation { get; set; }
    }
}
