/*
 * Links an optional mailing and physical record to the contacts that share it; BraleRixEntities
 * exposes it as Addresses.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Address
    {
        public Address()
        {
            // Empty set, not null, so a new address accepts contacts at once.
            this.Contacts = new HashSet<Contact>();
        }
    
        public int Id { get; set; }
        public Nullable<int> physical_Id { get; set; }
        public Nullable<int> mailing_Id { get; set; }
    
        public virtual Mailing Mailing { get; set; }
        public virtual Physical Physical { get; set; }
        public virtual ICollection<Contact> Contacts { get; set; }
    }
}
