/*
 * Previous canola crop entity with an optional year and trait, shared by many reports through
 * Reports.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class LastCanolaCrop
    {
        public LastCanolaCrop()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public Nullable<int> year { get; set; }
        public string trait { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
