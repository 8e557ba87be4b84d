/*
 * Stores one set of disease observation values, all as text, and the diseases that use it.
 * Diseases starts as an empty set, so linked diseases can be added directly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Value
    {
        public Value()
        {
            this.Diseases = new HashSet<Disease>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Every field here, including dateChecked and the yes/no-style flags, is a string. Readers
        /// must parse them and handle null or empty text themselves.
        /// </summary>
        public string frequency { get; set; }
        public string counts { get; set; }
        public string overThreshold { get; set; }
        public string observed { get; set; }
        public string within30Entrance { get; set; }
        public string machineryArea { get; set; }
        public string maleBaysWalked { get; set; }
        public string lowDrainage { get; set; }
        public string observedInCanopyOutside { get; set; }
        public string observedInCanopyInField { get; set; }
        public string dateChecked { get; set; }
    
        public virtual ICollection<Disease> Diseases { get; set; }
    }
}
