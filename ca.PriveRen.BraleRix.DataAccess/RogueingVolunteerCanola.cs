/*
 * Guid-keyed volunteer canola rogueing observation for a seed lot, with location, frequency,
 * stages, isolation distance and removal date; updateFields copies one observation onto another.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class RogueingVolunteerCanola : IListItem, IDBUpdateable<RogueingVolunteerCanola>
    {
        /// <summary>
        /// Assigns every property except Id from rvc, so an existing row keeps its key; a null rvc
        /// throws NullReferenceException before anything is copied.
        /// </summary>
        public void updateFields(RogueingVolunteerCanola rvc)
        {
            this.SeedLotId = rvc.SeedLotId;
            this.DateObserved = rvc.DateObserved;
            this.VolunteerCount = rvc.VolunteerCount;
            this.IsolationDistance = rvc.IsolationDistance;
            this.Location = rvc.Location;
            this.Frequency = rvc.Frequency;
            this.IsolationFieldCropType = rvc.IsolationFieldCropType;
            this.SeedCropStage = rvc.SeedCropStage;
            this.VolunteerCanolaStage = rvc.VolunteerCanolaStage;
            this.HTVolunteerCanola = rvc.HTVolunteerCanola;
            this.RemovalCompleteDate = rvc.RemovalCompleteDate;
            this.HistoryDate = rvc.HistoryDate;
        }
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public string Location { get; set; }
        public string DateObserved { get; set; }
        public string Frequency { get; set; }
        public string SeedCropStage { get; set; }
        public string VolunteerCanolaStage { get; set; }
        public string HTVolunteerCanola { get; set; }
        /// <summary>
        /// Dates here are strings, not DateTime, so this class does no parsing or validation.
        /// </summary>
        public string RemovalCompleteDate { get; set; }
        /// <summary>
        /// Unlike VolunteerCount, this is non-nullable, so an unset distance reads as 0.
        /// </summary>
        public double IsolationDistance { get; set; }
        public string IsolationFieldCropType { get; set; }
        public DateTime HistoryDate { get; set; }
        public double? VolunteerCount { get; set; }
    }
}
