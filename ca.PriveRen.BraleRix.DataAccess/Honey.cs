/*
 * Honey pollinator entity with three date strings and an optional total, linked to both placement
 * and removal records.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Honey
    {
        public Honey()
        {
            // Both collections start empty, so either can be filled without a null check.
            this.PollinatorPlacements = new HashSet<PollinatorPlacement>();
            this.PollinatorRemovals = new HashSet<PollinatorRemoval>();
        }
    
        public int Id { get; set; }
        public string firstDate { get; set; }
        public string secondDate { get; set; }
        public string thirdDate { get; set; }
        public Nullable<int> total { get; set; }
    
        public virtual ICollection<PollinatorPlacement> PollinatorPlacements { get; set; }
        public virtual ICollection<PollinatorRemoval> PollinatorRemovals { get; set; }
    }
}
