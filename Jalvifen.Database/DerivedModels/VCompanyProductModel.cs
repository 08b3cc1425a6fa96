/*
 * Extends a company-product record with company and product names, a thumbnail, and availability
 * codes for each month. It also has a displayable image. Setting ThumbnailUrl starts a background
 * task. The task builds a small-image URL on the Amazon S3 base and fetches the bytes through the
 * image cache. It then publishes them as ImageBytes and as a stream-backed ImageSource, and drops
 * any result whose URL has since changed.
 */
using System;
using Xamarin.Forms;

using SQLite;

using Jalvifen.Model.Sync;
using Jalvifen.Services;

using System.Threading.Tasks;
using Jalvifen.Database.Images;
using System.Net.Http;

namespace Jalvifen.Database.DerivedModels
{
    /// <summary>
    /// Every property except ImageBytes reads and writes through the base class's GetValue/SetValue
    /// store.
    /// </summary>
    public class VCompanyProductModel : CompanyProductModel
    {
        public string CompanyName { get { return GetValue<string>(); } set { SetValue(value); } }
        public string ProductName { get { return GetValue<string>(); } set { SetValue(value); } }
        public byte[] Thumbnail { get { return GetValue<byte[]>(); } set { SetValue(value); } }
        /// <summary>
        /// The value is stored before the fetch starts, so SetImageSource reads the new URL. Every
        /// set starts a fetch, even one that repeats the current value.
        /// </summary>
        public string ThumbnailUrl { get { return GetValue<string>(); } set { SetValue(value); SetImageSource(); } }

        /// <summary>
        /// Holds the bytes from the latest fetch that was kept. It stays null until one succeeds.
        /// </summary>
        public byte[] ImageBytes { get; private set; }

        // Xamarin.Forsmで Contactsプラグインを使っていると、Contactクラスに ImageSourceという同じ名前があるので
        // マッピングできないことから、IgnoreAttributeでマッピング対象から外す
        [SQLite.IgnoreAttribute]
        public ImageSource ImageSource { get { return GetValue<ImageSource>(); } set { SetValue(value); } }

        /// <summary>
        /// Nothing awaits this task, so the setter returns before the image loads. ImageSource is
        /// then assigned from a thread-pool thread.
        /// </summary>
        void SetImageSource()
        {
            Task.Run(async () =>
            {
                try
                {
                    var thumbnailUrl = this.ThumbnailUrl;
                    // For example, "abc.jpg" becomes the base plus "abc.S.jpg". Every ".jpg"
                    // occurrence is removed, not only the suffix. A null URL throws here, and the
                    // catch below swallows it.
                    var url = Constants.AmazonS3BaseUrl + thumbnailUrl.Replace(".jpg", "") + ".S.jpg";

                    var imageBytes = await ImageCache.Current.Get(url);
                    // A URL set meanwhile has its own task, so this older image is dropped.
                    if (thumbnailUrl != this.ThumbnailUrl)
                        return;
                    ImageBytes = imageBytes;

                    // Each open of the stream builds a new one over this task's own bytes.
                    var imageSource = ImageSource.FromStream(() => {
                        return new System.IO.MemoryStream(imageBytes);
                    });

                    // The property name is given because this call sits outside the ImageSource
                    // setter.
                    SetValue(imageSource, "ImageSource");
                }
                catch
                {
                    // Any failure, including a failed download, leaves ImageBytes and ImageSource
                    // unchanged.
                    ;
                }
            });
        }

        /// <summary>
        /// 1月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeJan { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 2月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeFeb { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 3月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeMar { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 4月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeApr { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 5月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeMay { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 6月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeJun { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 7月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeJul { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 8月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeAug { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 9月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeSep { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 10月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeOct { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 11月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeNov { get { return GetValue<string>(); } set { SetValue(value); } }

        /// <summary>
        /// 12月の対応可否コード
        /// </summary>
        public string AvailabilityTypeCodeDec { get { return GetValue<string>(); } set { SetValue(value); } }
    }
}
