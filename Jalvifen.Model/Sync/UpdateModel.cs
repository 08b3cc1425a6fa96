/*
 * Reports a table's update time, record count and ids. Ids starts as an empty list, and the plain
 * properties raise no change events.
 */
using System;
using System.Collections.Generic;

namespace Jalvifen.Model.Sync
{
    public class UpdateModel : BaseModel
    {
        public string UpdatedTable { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public int AmountOfRecords { get; set; }
        public List<int> Ids { get; set; }

        public UpdateModel()
        {
            Ids = new List<int>();
        }
    }
}
