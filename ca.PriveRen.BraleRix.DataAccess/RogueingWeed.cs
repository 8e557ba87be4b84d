/*
 * Guid-keyed weed rogueing observation for a seed lot, recording the weed, location, frequency,
 * weed and crop stages, isolation distance and removal date.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class RogueingWeed : IListItem, IDBUpdateable<RogueingWeed>
    {
        /// <summary>
        /// Copies every property except Id from rw, so the receiver keeps its key; WeedStage is
        /// assigned last, but the order has no effect because each assignment is independent.
        /// </summary>
        public void updateFields(RogueingWeed rw)
        {
            this.SeedLotId = rw.SeedLotId;
            this.DateObserved = rw.DateObserved;
            this.WeedObserved = rw.WeedObserved;
            this.IsolationDistance = rw.IsolationDistance;
            this.Location = rw.Location;
            this.Frequency = rw.Frequency;
            this.IsolationFieldCropType = rw.IsolationFieldCropType;
            this.CropStage = rw.CropStage;
            this.RemovalCompleteDate = rw.RemovalCompleteDate;
            this.HistoryDate = rw.HistoryDate;
            this.WeedStage = rw.WeedStage;

        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public string Location { get; set; }
        public string DateObserved { get; set; }
        public string WeedObserved { get; set; }
        public string Frequency { get; set; }
        public string WeedStage { get; set; }
        public string CropStage { get; set; }
        /// <summary>
        /// Non-nullable, so an unset distance reads as 0.
        /// </summary>
        public double IsolationDistance { get; set; }
        public string IsolationFieldCropType { get; set; }
        public string RemovalCompleteDate { get; set; }
        public DateTime HistoryDate { get; set; }
    }
}
