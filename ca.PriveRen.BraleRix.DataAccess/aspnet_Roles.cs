/*
 * Role entity with application id, role id and name; it and aspnet_Users hold collections of each
 * other, and the constructor starts this one empty.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class aspnet_Roles
    {
        public aspnet_Roles()
        {
            this.aspnet_Users = new HashSet<aspnet_Users>();
        }
    
        public System.Guid ApplicationId { get; set; }
        public System.Guid RoleId { get; set; }
        public string RoleName { get; set; }
    
        public virtual ICollection<aspnet_Users> aspnet_Users { get; set; }
    }
}
