/*
 * Stores a street address made of text parts. Addresses starts as an empty set, so linked address
 * records can be added right away.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Physical
    {
        public Physical()
        {
            this.Addresses = new HashSet<Address>();
        }
    
        public int Id { get; set; }
        public string street { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        /// <summary>
        /// postal is free text, so any format is stored as given.
        /// </summary>
        public string postal { get; set; }
    
        public virtual ICollection<Address> Addresses { get; set; }
    }
}
