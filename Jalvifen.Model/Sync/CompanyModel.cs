/*
 * Holds one company row for SQLite. Its properties go through BaseModel's GetValue and SetValue,
 * and Id is the table key.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Represents a company: a grower, a breeder or both.
    /// </summary>
    public class CompanyModel : BaseModel, IModel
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

        public string JalvifenId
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
        /// Nullable, so a company without a logo stores null rather than 0.
        /// </summary>
        public int? LogoAssetId
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }

        /// <summary>
        /// The two flags are independent, so a company can be both a grower and a breeder.
        /// </summary>
        public bool IsGrower
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public bool IsBreeder
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }
    }
}
