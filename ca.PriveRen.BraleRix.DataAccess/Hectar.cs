/*
 * Area entity holding optional contracted, planted and established hectare figures, shared by many
 * reports.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Hectar
    {
        public Hectar()
        {
            // Starts as an empty set, so Reports is non-null on a new record.
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public Nullable<double> contractedHA { get; set; }
        public Nullable<double> plantedHA { get; set; }
        public Nullable<double> establishedHA { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
