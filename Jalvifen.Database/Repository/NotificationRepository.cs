/*
 * Reads and writes notification rows, with every call going through Invoke. Save chooses between
 * insert and update by whether the id is still zero. GetActiveCampaigns keeps only campaign
 * notifications whose validity window contains the current local time, newest received first.
 */
using Jalvifen.Database.Repository;
using Jalvifen.Model.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvifen.Database.Repository
{
    public class NotificationRepository : AppTableRepository<NotificationModel>
    {
        private NotificationRepository() { }

        public static async Task<int> GetUnreadCount()
        {
            // Every notification is loaded and the unread ones are counted in memory, so the cost
            // grows with the whole table. Only rows whose IsRead is exactly false are counted.
            return await Invoke(async () => (await Connection.Table<NotificationModel>().
                       ToListAsync()).Where(a => a.IsRead == false).ToList().Count);
        }

        public static async Task<List<NotificationModel>> GetAll()
        {
            return await Invoke(async () => await Connection.Table<NotificationModel>().OrderByDescending(a => a.ReceiveDateTime).ToListAsync());
        }

        public static async Task<NotificationModel> GetOneById(int id)
        {
            // This lookup and the MsgId lookup below return null when nothing matches.
            return await Invoke(async () => await Connection.Table<NotificationModel>().FirstOrDefaultAsync(f => f.Id == id));
        }

        public static async Task<NotificationModel> GetOneByMsgId(string id)
        {
            return await Invoke(async () => await Connection.Table<NotificationModel>().FirstOrDefaultAsync(f => f.MsgId == id));
        }

        public static async Task<int> Save(NotificationModel notification)
        {
            return await Invoke(async () =>
            {
                int insertUpdateResult;
                // An id of 0 is taken to mean the notification has never been stored, so any other
                // id is treated as an update of an existing row. The returned int is whatever the
                // connection's insert or update call returns.
                if (notification.Id == 0)
                {
                    insertUpdateResult = await Connection.InsertAsync(notification);
                }
                else
                {
                    insertUpdateResult = await Connection.UpdateAsync(notification);
                }

                return insertUpdateResult;
            });
        }


        public static async Task<int> Delete(NotificationModel notification)
        {
            return await Invoke(async () => await Connection.DeleteAsync(notification));
        }

        public static async Task<List<NotificationModel>> GetActiveCampaigns()
        {
            // Both bounds are inclusive: a notification valid from 09:00 to 17:00 counts as active
            // at exactly 09:00 and at exactly 17:00. DateTime.Now is local time, so the stored
            // bounds must be in local time too for the comparison to hold.
            return await Invoke(async () => await Connection.Table<NotificationModel>().
                                                                Where(c => c.NotificationType == NotificationType.Campaign &&
                                                                c.ValidFromDateTime <= DateTime.Now &&
                                                                c.ValidUntilDateTime >= DateTime.Now).
                                                                 OrderByDescending(n => n.ReceiveDateTime).
                                                                  ToListAsync());
        }

    }
}
