/*
 * Stores received notifications in SQLite; NotificationType lists the single-letter type codes.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Jalvifen.Model.Sync
{
    public static class NotificationType
    {
        public const string Campaign = "C";
        public const string Product = "P";
        public const string Company = "B";
        public const string Info = "I";

        /// <summary>
        /// Returns a new list on each call, holding the four codes in the order Campaign, Product,
        /// Company, Info, so callers may change it freely.
        /// </summary>
        public static List<string> GetBinding()
        {
            return new List<string> {Campaign, Product, Company, Info};
        }
    }

    /// <summary>
    /// Its properties are plain auto-properties, so IsRead is the only one that raises
    /// PropertyChanged.
    /// </summary>
    public class NotificationModel : BaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string NotificationType { get; set; }
        public string CampaignId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// _isRead is the stored column, 1 for read and 0 for unread; IsRead is ignored by SQLite
        /// and converts in both directions.
        /// </summary>
        public int _isRead { get; set; }

        [Ignore]
        public bool IsRead
        {
            get => _isRead == 1;
            set
            {
                _isRead = value ? 1 : 0;
                // Raises the notification even when the assigned value equals the current one.
                OnPropertyChanged(nameof(IsRead));
            }
        }
        public string MsgId { get; set; }

        public DateTime? ValidFromDateTime { get; set; }
        public DateTime? ValidUntilDateTime { get; set; }
        public DateTime ReceiveDateTime { get; set; }
        public DateTime ReadDateTime { get; set; }
    }
}
