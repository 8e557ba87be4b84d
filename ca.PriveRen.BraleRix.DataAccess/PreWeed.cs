/*
 * Stores one pre-weed entry for a report as a type and a frequency, both kept as free text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class PreWeed
    {
        public int Id { get; set; }
        public string type { get; set; }
        public string frequency { get; set; }
        /// <summary>
        /// Report_Id may be null, leaving the entry unattached to a report.
        /// </summary>
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
