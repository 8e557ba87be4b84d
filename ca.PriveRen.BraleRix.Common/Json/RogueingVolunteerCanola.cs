/*
 * Carries one volunteer-canola rogueing record in JSON shape, copied field by field from the
 * DataAccess entity.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class RogueingVolunteerCanola : DataAccess.IListItem
    {
        public RogueingVolunteerCanola()
        {
        }

        /// <summary>
        /// entity must not be null, since its members are read without a check; recordId is never
        /// used.
        /// </summary>
        public RogueingVolunteerCanola(DataAccess.RogueingVolunteerCanola entity, int recordId)
        {
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            dateObserved = entity.DateObserved;
            location = entity.Location;
            frequency = entity.Frequency;
            seedCropStage = entity.SeedCropStage;
            volunteerCount = entity.VolunteerCount;
            volunteerCanolaStage = entity.VolunteerCanolaStage;
            isolationDistance = entity.IsolationDistance;
            isolationFieldCropType = entity.IsolationFieldCropType;
            htVolunteerCanola = entity.HTVolunteerCanola;
            removalCompleteDate = entity.RemovalCompleteDate;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        /// <summary>
        /// Dates are text and are passed on with no parsing.
        /// </summary>
        public string dateObserved { get; set; }
        public string location { get; set; }
        public string frequency { get; set; }
        public string seedCropStage { get; set; }
        /// <summary>
        /// Nullable, so a missing count stays null.
        /// </summary>
        public double? volunteerCount { get; set; }
        public string volunteerCanolaStage { get; set; }
        /// <summary>
        /// Not nullable, unlike volunteerCount, so a missing distance reads as 0 and looks the same
        /// as a real zero.
        /// </summary>
        public double isolationDistance { get; set; }
        public string isolationFieldCropType { get; set; }
        public string htVolunteerCanola { get; set; }
        public string removalCompleteDate { get; set; }
    }
}
