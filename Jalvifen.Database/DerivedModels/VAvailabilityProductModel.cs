using Jalvifen.Model.Sync;
using SQLite;

namespace Jalvifen.Database.DerivedModels
{
    /// <summary>
    /// Adds no storage of its own: every value lives in the key/value store that ProductModel's
    /// GetValue and SetValue reach, so a row of this view only differs from a plain product by the
    /// extra keys used below.
    /// </summary>
    public class VAvailabilityProductModel : ProductModel
    {
        /// <summary>
        /// Gets or sets the product thumbnail.
        /// </summary>
        /// <value>The product thumbnail.</value>
        public byte[] ProductThumbnail
        {
            get
            {
                // The key string must match the one the setter writes; a mismatch compiles but
                // makes the getter return whatever GetValue gives for an unset key.
                return GetValue<byte[]>("ProductThumbnail");
            }
            set
            {
                // The array reference is handed to SetValue as is, so later changes to the same
                // array by the caller are not guarded against here.
                SetValue<byte[]>(value, "ProductThumbnail");
            }
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName
        {
            get
            {
                // Keys are plain literals rather than nameof, so renaming the property does not
                // rename the stored key, and values already saved stay under the old name.
                return GetValue<string>("ProductName");
            }
            set
            {
                SetValue<string>(value, "ProductName");
            }
        }

        /// <summary>
        /// Gets or sets the name of the product common.
        /// </summary>
        /// <value>The name of the product common.</value>
        public string ProductCommonName
        {
            get
            {
                // ProductCommonName is kept under its own key, apart from ProductName, so the two
                // can hold different text for one product.
                return GetValue<string>("ProductCommonName");
            }
            set
            {
                SetValue<string>(value, "ProductCommonName");
            }
        }

        /// <summary>
        /// Gets or sets the product description.
        /// </summary>
        /// <value>The product description.</value>
        public string ProductDescription
        {
            get
            {
                return GetValue<string>("ProductDescription");
            }
            set
            {
                SetValue<string>(value, "ProductDescription");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability jan.
        /// </summary>
        /// <value>The type code of the availability jan.</value>
        public string AvailabilityTypeCodeJan
        {
            get
            {
                // The twelve month properties follow one pattern, AvailabilityTypeCode plus a
                // three-letter month; anything that builds these keys from a month must use the
                // same abbreviations, Jan through Dec.
                return GetValue<string>("AvailabilityTypeCodeJan");
            }
            set
            {
                // Each month holds a code string, not a flag, so a month can carry more than two
                // states; null is passed through unchanged.
                SetValue<string>(value, "AvailabilityTypeCodeJan");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability feb.
        /// </summary>
        /// <value>The type code of the availability feb.</value>
        public string AvailabilityTypeCodeFeb
        {
            get
            {
                // Getter and setter for each month must name the same key; copying a block and
                // changing only one of them links two properties to one value.
                return GetValue<string>("AvailabilityTypeCodeFeb");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeFeb");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability mar.
        /// </summary>
        /// <value>The type code of the availability mar.</value>
        public string AvailabilityTypeCodeMar
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeMar");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeMar");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability apr.
        /// </summary>
        /// <value>The type code of the availability apr.</value>
        public string AvailabilityTypeCodeApr
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeApr");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeApr");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability may.
        /// </summary>
        /// <value>The type code of the availability may.</value>
        public string AvailabilityTypeCodeMay
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeMay");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeMay");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability jun.
        /// </summary>
        /// <value>The type code of the availability jun.</value>
        public string AvailabilityTypeCodeJun
        {
            get
            {
                // As with every month, this returns only what was last set for the key; nothing
                // here fills in a default from the neighbouring months.
                return GetValue<string>("AvailabilityTypeCodeJun");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeJun");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability jul.
        /// </summary>
        /// <value>The type code of the availability jul.</value>
        public string AvailabilityTypeCodeJul
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeJul");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeJul");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability aug.
        /// </summary>
        /// <value>The type code of the availability aug.</value>
        public string AvailabilityTypeCodeAug
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeAug");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeAug");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability sep.
        /// </summary>
        /// <value>The type code of the availability sep.</value>
        public string AvailabilityTypeCodeSep
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeSep");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeSep");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability oct.
        /// </summary>
        /// <value>The type code of the availability oct.</value>
        public string AvailabilityTypeCodeOct
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeOct");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeOct");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability nov.
        /// </summary>
        /// <value>The type code of the availability nov.</value>
        public string AvailabilityTypeCodeNov
        {
            get
            {
                return GetValue<string>("AvailabilityTypeCodeNov");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeNov");
            }
        }

        /// <summary>
        /// Gets or sets the type code of the availability dec.
        /// </summary>
        /// <value>The type code of the availability dec.</value>
        public string AvailabilityTypeCodeDec
        {
            get
            {
                // December ends the set of twelve keys; adding or removing a month property
                // changes how many availability values one product carries.
                return GetValue<string>("AvailabilityTypeCodeDec");
            }
            set
            {
                SetValue<string>(value, "AvailabilityTypeCodeDec");
            }
        }
        
    }
}
