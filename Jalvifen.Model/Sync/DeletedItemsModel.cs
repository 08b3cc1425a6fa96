/*
 * Carries id lists of deleted products and companies; both lists start empty and cannot be
 * reassigned.
 */
using System.Collections.Generic;

namespace Jalvifen.Model.Sync
{
    public class DeletedItemsModel
    {
        public List<int> ProductIds { get; }
        public List<int> CompanyIds { get; }

        public DeletedItemsModel()
        {
            ProductIds = new List<int>();
            CompanyIds = new List<int>();
        }
    }
}
