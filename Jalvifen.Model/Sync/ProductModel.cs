/*
 * Holds one product as a SQLite row: names, description, codes, thumbnail image bytes, an optional
 * breeder and expiry, twelve monthly availability type ids, a creation time and a color distance.
 * Every property goes through BaseModel's value store, keyed by the property name. Reading a value
 * that was never set returns the type's default. Writing a value that differs from the stored one
 * raises PropertyChanged.
 */
using System;
using SQLite;

namespace Jalvifen.Model.Sync
{
    /// <summary>
    /// Represents a product
    /// </summary>
    public class ProductModel : BaseModel, IModel
    {
        [PrimaryKey]
        public int Id
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
        public string JalvifenId
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        /// <summary>
        /// Arrays compare by reference in SetValue, so assigning a new array with identical bytes
        /// still raises PropertyChanged.
        /// </summary>
        public byte[] Thumbnail
        {
            get => GetValue<byte[]>();
            set => SetValue(value);
        }
        public string Name
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string CommonName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string ShortName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string Description
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        public string VbnCode
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        /// <summary>
        /// Nullable: null means no breeder company is set, while 0 would be kept as an ordinary id.
        /// </summary>
        public int? BreederCompanyId
        {
            get => GetValue<int?>();
            set => SetValue(value);
        }
        /// <summary>
        /// ValidUntil reads null until a date is assigned.
        /// </summary>
        public DateTime? ValidUntil
        {
            get => GetValue<DateTime?>();
            set => SetValue(value);
        }
        /// <summary>
        /// There is one column per month, with month 1 mapping to AvailabilityTypeIdJan through
        /// month 12 to AvailabilityTypeIdDec. A month that was never set reads 0.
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
        /// <summary>
        /// Not nullable, so a CreatedOn that was never set reads DateTime.MinValue.
        /// </summary>
        public DateTime CreatedOn
        {
            get => GetValue<DateTime>();
            set => SetValue(value);
        }
        /// <summary>
        /// Has no Ignore attribute, so it is mapped and stored like the other columns.
        /// </summary>
        public int ColorDistance
        {
            get => GetValue<int>();
            set => SetValue(value);
        }
    }
}
