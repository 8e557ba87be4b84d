/*
 * Links a report to leafcutter and honey details through two nullable keys and their references.
 * Reports starts empty, so several reports can share one placement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class PollinatorPlacement
    {
        public PollinatorPlacement()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Each key may be null on its own, so a placement can name only one of the two kinds.
        /// </summary>
        public Nullable<int> leafcutter_Id { get; set; }
        public Nullable<int> honey_Id { get; set; }
    
        public virtual Honey Honey { get; set; }
        public virtual Leafcutter Leafcutter { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
