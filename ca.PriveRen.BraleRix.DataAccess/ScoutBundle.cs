/*
 * Stores a named group of scouts with creation and last-change times. Membership lives in
 * ScoutBundleMaps, which starts as an empty set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class ScoutBundle
    {
        public ScoutBundle()
        {
            this.ScoutBundleMaps = new HashSet<ScoutBundleMap>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
        public System.DateTime createdDate { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime values, so they are DateTime.MinValue until
        /// assigned.
        /// </summary>
        public System.DateTime lastModifiedDate { get; set; }
    
        public virtual ICollection<ScoutBundleMap> ScoutBundleMaps { get; set; }
    }
}
