using System.Threading.Tasks;
using Jalvifen.Database.Repository;
using Jalvifen.Views.RootPages;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Jalvifen.Utils.Push
{
    /// <summary>
    /// The data of a campaign push; dates are "dd-MM-yyyy".
    /// </summary>
    public class CampaignPushNotification
    {
        public string MessageType { get; set; }
        public string CampaignId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public static CampaignPushNotification Get(string data) => JsonConvert.DeserializeObject<CampaignPushNotification>(data);

        /// <summary>
        /// Shows the unread count (null: counted in the database) on the notifications tab.
        /// </summary>
        public static async Task SetBadge(int? count = null)
        {
            var unread = count ?? await NotificationRepository.GetUnreadCount();
            var tab = App.Mainpage?.GetTab<NotificationPage>()?.Parent as Page;
            if (tab != null)
                Device.BeginInvokeOnMainThread(() =>
                    tab.Title = unread > 0 ? $"{TextResources.LblNotifications} ({unread})" : TextResources.LblNotifications);
        }
    }
}
