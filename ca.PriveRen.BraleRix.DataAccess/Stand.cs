/*
 * Stores a stand target and two per-square-metre counts. Reports starts as an empty set, so
 * reports sharing this stand can be attached directly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Stand
    {
        public Stand()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string target { get; set; }
        /// <summary>
        /// The counts are kept as text rather than numbers, so any arithmetic needs parsing first.
        /// </summary>
        public string fCountPerM2 { get; set; }
        public string mCountPerM2 { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
