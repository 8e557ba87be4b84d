/*
 * Stores a seed bed condition as a type and comments. Reports starts empty, so reports sharing
 * this condition can be attached directly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class SeedBedCondition
    {
        public SeedBedCondition()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string type { get; set; }
        public string comments { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
