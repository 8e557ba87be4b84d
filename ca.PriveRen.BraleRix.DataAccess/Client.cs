/*
 * Client entity holding a user id and name, soft-delete state and its reports.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Client
    {
        public Client()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string userId { get; set; }
        public string UserName { get; set; }
        public bool isDeleted { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so a client that is not deleted still carries a deletedDate
        /// value.
        /// </summary>
        public System.DateTime createdDate { get; set; }
        public System.DateTime deletedDate { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
