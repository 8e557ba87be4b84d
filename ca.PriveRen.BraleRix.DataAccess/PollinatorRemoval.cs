/*
 * Links a report to honey details through one nullable key and its reference. Reports starts
 * empty, so reports sharing this removal can be added directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class PollinatorRemoval
    {
        public PollinatorRemoval()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// A null honey_Id means no honey record is linked.
        /// </summary>
        public Nullable<int> honey_Id { get; set; }
    
        public virtual Honey Honey { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
