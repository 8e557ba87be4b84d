/*
 * Stores soil test values for nitrogen, phosphorus, potassium, sulphur and boron, plus a link to
 * further details. Reports starts empty, so reports sharing this soil record can be attached
 * directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Soil
    {
        public Soil()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Each nutrient is a nullable double, so null marks a value that was not recorded, which
        /// differs from zero.
        /// </summary>
        public Nullable<double> nitrogen { get; set; }
        public Nullable<double> phosphorus { get; set; }
        public Nullable<double> potassium { get; set; }
        public Nullable<double> sulphur { get; set; }
        public Nullable<double> boron { get; set; }
        /// <summary>
        /// other_Id is the key for the Other reference below. Null means no extra details.
        /// </summary>
        public Nullable<int> other_Id { get; set; }
    
        public virtual Other Other { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
