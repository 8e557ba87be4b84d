/*
 * Stores a planting layout: a type, a row spacing and three row counts. Reports starts as an empty
 * set, so reports sharing this layout can be attached without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class PlantConfiguration
    {
        public PlantConfiguration()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string type { get; set; }
        /// <summary>
        /// rowSpacingCM is a double and the row counts are whole numbers. Any of them may be null
        /// when no value is entered.
        /// </summary>
        public Nullable<double> rowSpacingCM { get; set; }
        public Nullable<int> fRowCount { get; set; }
        public Nullable<int> mRowCount { get; set; }
        public Nullable<int> bRowCount { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
