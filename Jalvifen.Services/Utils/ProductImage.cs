namespace Jalvifen.Services.Utils
{
    /// <summary>
    /// Addresses of the sizes of a catalogue image.
    /// </summary>
    public static class ProductImage
    {
        public static string GetThumbnail(string fileNameWithoutJpg) => $"{Constants.AmazonS3BaseUrl}{fileNameWithoutJpg}.S.jpg";

        /// <summary>
        /// The plain file: the home feed and the campaign page make its ".S.jpg" variant themselves.
        /// </summary>
        public static string GetHomePageItemThumbnail(string fileNameWithoutJpg) => $"{Constants.AmazonS3BaseUrl}{fileNameWithoutJpg}.jpg";
    }
}
