/*
 * Stores two text values, f and m, and the reports that share them. Reports starts empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class SplitPlantDate
    {
        public SplitPlantDate()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Both values are plain strings, with no format checked here.
        /// </summary>
        public string f { get; set; }
        public string m { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
