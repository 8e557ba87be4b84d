/*
 * Contact entity with email, phone, mobile and bbpin fields, an optional address and the reports
 * it appears on.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Contact
    {
        public Contact()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string mobile { get; set; }
        public string bbpin { get; set; }
        /// <summary>
        /// Nullable, so a contact may exist without an address key.
        /// </summary>
        public Nullable<int> address_Id { get; set; }
    
        public virtual Address Address { get; set; }
        public virtual ICollection<Report> Reports { get; set; }
    }
}
