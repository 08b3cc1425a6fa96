using System.Collections.Generic;
using Jalvifen.Model.Sync;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Products are the same when their ids are (also across derived view rows).
    /// </summary>
    public class ProductModelEqualityComparer : IEqualityComparer<ProductModel>
    {
        public bool Equals(ProductModel x, ProductModel y) => x?.Id == y?.Id;
        public int GetHashCode(ProductModel obj) => obj.Id;
    }
}
