/*
 * Moisture condition entity with a type and comments, referenced by many reports; Reports starts
 * as an empty set.
 */
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class MoistureCondition
    {
        public MoistureCondition()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string type { get; set; }
        public string comments { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
