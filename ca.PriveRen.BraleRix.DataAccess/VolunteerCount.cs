/*
 * Stores one volunteer count: its date, the distance and the number found. Reports starts empty,
 * so reports sharing this count can be attached directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class VolunteerCount
    {
        public VolunteerCount()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string date { get; set; }
        /// <summary>
        /// distanceM and count are nullable ints, so either can be missing.
        /// </summary>
        public Nullable<int> distanceM { get; set; }
        public Nullable<int> count { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
