/*
 * Carries one weed rogueing record in JSON shape, copied field by field from the DataAccess
 * entity.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class RogueingWeed : DataAccess.IListItem
    {
        public RogueingWeed()
        {
        }

        /// <summary>
        /// entity must not be null, since its members are read without a check; recordId is never
        /// used.
        /// </summary>
        public RogueingWeed(DataAccess.RogueingWeed entity, int recordId)
        {
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            dateObserved = entity.DateObserved;
            location = entity.Location;
            frequency = entity.Frequency;
            cropStage = entity.CropStage;
            weedStage = entity.WeedStage;
            weedObserved = entity.WeedObserved;
            isolationDistance = entity.IsolationDistance;
            isolationFieldCropType = entity.IsolationFieldCropType;
            removalCompleteDate = entity.RemovalCompleteDate;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        /// <summary>
        /// Both dates in this class are text and are passed on unparsed.
        /// </summary>
        public string dateObserved { get; set; }
        public string location { get; set; }
        public string frequency { get; set; }
        public string cropStage { get; set; }
        public string weedStage { get; set; }
        public string weedObserved { get; set; }
        /// <summary>
        /// Not nullable, so a missing distance reads as 0, the same as a measured zero.
        /// </summary>
        public double isolationDistance { get; set; }
        public string isolationFieldCropType { get; set; }
        public string removalCompleteDate { get; set; }
    }
}
