/*
 * Entity for a mailing address: street, city, province and postal code, plus the Address rows
 * linked to it, which start as an empty set.
 */
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Mailing
    {
        public Mailing()
        {
            this.Addresses = new HashSet<Address>();
        }
    
        public int Id { get; set; }
        public string street { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        public string postal { get; set; }
    
        public virtual ICollection<Address> Addresses { get; set; }
    }
}
