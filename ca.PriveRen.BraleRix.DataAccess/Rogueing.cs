/*
 * Stores one rogueing pass: its date, the distance covered and a count. Reports starts as an empty
 * set, so reports sharing this record can be attached directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Rogueing
    {
        public Rogueing()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string date { get; set; }
        /// <summary>
        /// distanceM is a double here, while VolunteerCount keeps its distanceM as an int.
        /// </summary>
        public Nullable<double> distanceM { get; set; }
        public Nullable<int> otRemovedCount { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
