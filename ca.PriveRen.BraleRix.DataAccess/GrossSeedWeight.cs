/*
 * Seed weight entity with optional scale, measurement and estimate values, referenced by many
 * reports.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class GrossSeedWeight
    {
        public GrossSeedWeight()
        {
            // Empty set, so Reports is usable immediately on a new instance.
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public Nullable<double> scale { get; set; }
        public Nullable<double> measurement { get; set; }
        public Nullable<double> estimate { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
