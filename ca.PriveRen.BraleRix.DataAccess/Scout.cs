/*
 * Stores one scout with a device and name, an optional report, and its record and bundle links.
 * The constructor starts both link collections empty, so links can be added right away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Scout
    {
        public Scout()
        {
            this.RecordScouts = new HashSet<RecordScout>();
            this.ScoutBundleMaps = new HashSet<ScoutBundleMap>();
        }
    
        public int Id { get; set; }
        public string deviceId { get; set; }
        public string name { get; set; }
        /// <summary>
        /// isInactive is kept apart from inActiveDate. Because the date is not nullable, it is
        /// DateTime.MinValue until set, even for an active scout.
        /// </summary>
        public bool isInactive { get; set; }
        /// <summary>
        /// A null Report_Id leaves the scout with no report.
        /// </summary>
        public Nullable<int> Report_Id { get; set; }
        public System.DateTime createdDate { get; set; }
        public System.DateTime inActiveDate { get; set; }
    
        public virtual ICollection<RecordScout> RecordScouts { get; set; }
        public virtual Report Report { get; set; }
        public virtual ICollection<ScoutBundleMap> ScoutBundleMaps { get; set; }
    }
}
