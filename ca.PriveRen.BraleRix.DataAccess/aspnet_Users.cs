/*
 * User entity with application id, user id and name; it and aspnet_Roles hold collections of each
 * other, and the constructor starts this one empty.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class aspnet_Users
    {
        public aspnet_Users()
        {
            this.aspnet_Roles = new HashSet<aspnet_Roles>();
        }
    
        public System.Guid ApplicationId { get; set; }
        public System.Guid UserId { get; set; }
        public string UserName { get; set; }
    
        public virtual ICollection<aspnet_Roles> aspnet_Roles { get; set; }
    }
}
