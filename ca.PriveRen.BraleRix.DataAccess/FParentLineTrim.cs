/*
 * Trim record with a date string, optional bays percentage and intensity, shared by many reports;
 * it mirrors MParentLineTrim field for field.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class FParentLineTrim
    {
        public FParentLineTrim()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string date { get; set; }
        public Nullable<double> baysPercent { get; set; }
        public string intensity { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
