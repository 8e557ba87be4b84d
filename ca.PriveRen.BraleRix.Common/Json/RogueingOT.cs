/*
 * Carries one rogueing record in JSON shape, copied field by field from the DataAccess entity.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class RogueingOT : DataAccess.IListItem
    {
        public RogueingOT()
        {
        }

        /// <summary>
        /// entity must not be null, since its members are read without a check; recordId is never
        /// used.
        /// </summary>
        public RogueingOT(DataAccess.RogueingOT entity, int recordId)
        {
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            rogueingOTType = entity.RogueingOTType;
            dateObserved = entity.DateObserved;
            distance = entity.Distance;
            rowsObserved = entity.RowsObserved;
            fertileOT = entity.FertileOT;
            partiallyFertileOT = entity.PartiallyFertileOT;
            sterileOT = entity.SterileOT;
            otherOT = entity.OtherOT;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        /// <summary>
        /// Holds the entity's RogueingOTType, which RogueingOTListItem exposes as ParentType.
        /// </summary>
        public string rogueingOTType { get; set; }
        public string dateObserved { get; set; }
        /// <summary>
        /// Distance and all counts are non-nullable, so an unset value reads as 0.
        /// </summary>
        public double distance { get; set; }
        public int rowsObserved { get; set; }
        public int fertileOT { get; set; }
        public int partiallyFertileOT { get; set; }
        public int sterileOT { get; set; }
        public int otherOT { get; set; }
    }
}
