/*
 * Converts a weed rogueing observation between the DataAccess.RogueingWeed entity and a flat model
 * for display and editing. The entity constructor and createDBObject copy the same twelve columns
 * in opposite directions, so a column added to one must be added to the other; Id is the
 * exception, set only when createDBObject builds a new entity.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ca.PriveRen.BraleRix.Common
{
    public class RogueingWeedListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<RogueingWeedListItem, DataAccess.RogueingWeed>
    {
        public RogueingWeedListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default.
        public RogueingWeedListItem(DataAccess.RogueingWeed entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            Location = entity.Location;
            DateObserved = entity.DateObserved;
            WeedObserved = entity.WeedObserved;
            Frequency = entity.Frequency;
            WeedStage = entity.WeedStage;
            CropStage = entity.CropStage;
            RemovalCompleteDate = entity.RemovalCompleteDate;
            IsolationDistance = entity.IsolationDistance;
            IsolationFieldCropType = entity.IsolationFieldCropType;
        }

        /// <summary>
        /// An empty Guid makes createDBObject mint a new key; any other value becomes the new
        /// entity's key.
        /// </summary>
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        // "In Field" or "In Isolation".
        public string Location { get; set; }
        /// <summary>
        /// Free text like every date in this model; copied without parsing.
        /// </summary>
        [Display(Name = "Date Observed")]
        public string DateObserved { get; set; }
        /// <summary>
        /// Held as text; nothing here checks it against a fixed list.
        /// </summary>
        [Display(Name = "Weed Observed")]
        public string WeedObserved { get; set; }
        [Display(Name = "Frequency")]
        public string Frequency { get; set; }
        [Display(Name = "Weed Stage")]
        public string WeedStage { get; set; }
        [Display(Name = "Crop Stage")]
        public string CropStage { get; set; }
        [Display(Name = "Removal Complete Date")]
        public string RemovalCompleteDate { get; set; }
        /// <summary>
        /// Plain double, so a null entity leaves it at 0, not null.
        /// </summary>
        public double IsolationDistance { get; set; }
        public string IsolationFieldCropType { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.RogueingWeed createDBObject(RogueingWeedListItem model, DataAccess.RogueingWeed dbItem = null)
        {
            // A passed-in entity keeps its own Id, so updates never change the stored key.
            if (dbItem == null) dbItem = new DataAccess.RogueingWeed { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            // Each other column is overwritten from the model, including with nulls.
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.Location = model.Location;
            dbItem.DateObserved = model.DateObserved;
            dbItem.WeedObserved = model.WeedObserved;
            dbItem.Frequency = model.Frequency;
            dbItem.WeedStage = model.WeedStage;
            dbItem.CropStage = model.CropStage;
            dbItem.RemovalCompleteDate = model.RemovalCompleteDate;
            dbItem.IsolationDistance = model.IsolationDistance;
            dbItem.IsolationFieldCropType = model.IsolationFieldCropType;
            return dbItem;
        }
    }
}
