/*
 * Stores one company's offer of one product as a SQLite row, with a separate availability type id
 * for each of the twelve months. Every property reads and writes BaseModel's value store under its
 * own property name. Assigning a value that differs from the stored one raises PropertyChanged. An
 * int that was never set reads back as 0.
 */
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Available products per company
    /// </summary>
    public class CompanyProductModel : BaseModel, IModel
    {
        /// <summary>
        /// Id is the row's primary key, so the table holds at most one row per Id.
        /// </summary>
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int CompanyId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int ProductId
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        /// <summary>
        /// There is one column per month rather than a collection, so code that picks a month must
        /// map month 1 to AvailabilityTypeIdJan through month 12 to AvailabilityTypeIdDec. A month
        /// that was never set reads 0, not null.
        /// </summary>
        public int AvailabilityTypeIdJan
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdFeb
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdMar
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdApr
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdMay
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdJun
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdJul
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdAug
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdSep
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdOct
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdNov
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public int AvailabilityTypeIdDec
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
