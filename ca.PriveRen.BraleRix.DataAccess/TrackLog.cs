/*
 * Stores one track log for a report: its date, the scout and the recorded points, all as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class TrackLog
    {
        public int Id { get; set; }
        public string date { get; set; }
        public string scout { get; set; }
        /// <summary>
        /// points is a single string, so whatever structure it holds is not checked here.
        /// </summary>
        public string points { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
