/*
 * SQLite product group row with a name, description, owner and optional parent group id, raising
 * change notifications through BaseModel.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Product Group with hierarchy
    /// </summary>
    public class ProductGroupModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string Name
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Nullable, so a group can be stored without a parent; it reads null until set.
        /// </summary>
        public int? ParentProductGroupId
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }

        public string Owner
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Ignored by SQLite, so the selection is runtime state that is lost on reload, though
        /// setting it still raises PropertyChanged.
        /// </summary>
        [Ignore]
        public bool IsSelected
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }
}
