/*
 * Guid-keyed rogueing observation for a seed lot, recording FertileOT, PartiallyFertileOT,
 * SterileOT and OtherOT counts for the rows observed at a given distance.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class RogueingOT: IListItem, IDBUpdateable<RogueingOT>
    {
        /// <summary>
        /// Copies all fields except Id from rot, so the receiver keeps its key while taking the
        /// source's values; a null rot throws NullReferenceException.
        /// </summary>
        public void updateFields(RogueingOT rot)
        {
            this.SeedLotId = rot.SeedLotId;
            this.DateObserved = rot.DateObserved;
            this.Distance = rot.Distance;
            this.RowsObserved = rot.RowsObserved;
            this.RogueingOTType = rot.RogueingOTType;
            this.FertileOT = rot.FertileOT;
            this.PartiallyFertileOT = rot.PartiallyFertileOT;
            this.SterileOT = rot.SterileOT;
            this.OtherOT = rot.OtherOT;
            this.HistoryDate = rot.HistoryDate;
        }
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public string RogueingOTType { get; set; }
        public string DateObserved { get; set; }
        /// <summary>
        /// The counts and Distance are non-nullable, so an unset value reads as 0 rather than
        /// missing.
        /// </summary>
        public int RowsObserved { get; set; }
        public double Distance { get; set; }
        public int FertileOT { get; set; }
        public int PartiallyFertileOT { get; set; }
        public int SterileOT { get; set; }
        public int OtherOT { get; set; }
        public DateTime HistoryDate { get; set; }
    }
}
