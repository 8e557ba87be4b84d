/*
 * Bin entity with a labelled flag and optional coordinates, referenced by many reports.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Bin
    {
        public Bin()
        {
            // Empty set, so Reports is non-null on a new bin.
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public bool labelled { get; set; }
        public Nullable<double> latitude { get; set; }
        public Nullable<double> longitude { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
