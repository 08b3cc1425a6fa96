/*
 * A user-created list and its product links, both stored in SQLite with auto-increment Ids.
 */
using SQLite;
using System;

namespace Jalvifen.Model.Sync
{
    public class UserListModel : BaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Description { get; set; }
        public DateTime CreateDateTime { get; set; }

        /// <summary>
        /// Ignored by SQLite, and the only property here that raises PropertyChanged.
        /// </summary>
        [Ignore]
        public bool IsSelected
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }

    /// <summary>
    /// Not a BaseModel, so it raises no change events.
    /// </summary>
    public class UserListProductModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int UserListId { get; set; }
        public int ProductId { get; set; }
    }
}
