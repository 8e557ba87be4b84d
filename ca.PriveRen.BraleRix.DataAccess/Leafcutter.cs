/*
 * Leafcutter pollinator entity with a date string and an optional total, linked to its pollinator
 * placements.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Leafcutter
    {
        public Leafcutter()
        {
            // Starts empty, so it is non-null on a new instance.
            this.PollinatorPlacements = new HashSet<PollinatorPlacement>();
        }
    
        public int Id { get; set; }
        public string date { get; set; }
        public Nullable<int> total { get; set; }
    
        public virtual ICollection<PollinatorPlacement> PollinatorPlacements { get; set; }
    }
}
