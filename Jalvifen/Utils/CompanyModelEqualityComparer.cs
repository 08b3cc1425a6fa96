using System.Collections.Generic;
using Jalvifen.Model.Sync;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Companies are the same when their ids are.
    /// </summary>
    public class CompanyModelEqualityComparer : IEqualityComparer<CompanyModel>
    {
        public bool Equals(CompanyModel x, CompanyModel y) => x?.Id == y?.Id;
        public int GetHashCode(CompanyModel obj) => obj.Id;
    }
}
