/*
 * Maps rogueing records both ways between the DataAccess entity and a model. The constructor reads
 * an entity in, and createDBObject writes a model onto a new or existing entity. The Display
 * attributes supply GetDisplayName's header text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ca.PriveRen.BraleRix.Common
{
    public class RogueingOTListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<RogueingOTListItem, DataAccess.RogueingOT>
    {
        public RogueingOTListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default.
        public RogueingOTListItem(DataAccess.RogueingOT entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            // The type moves across under a different name, and createDBObject maps it back the
            // same way.
            ParentType = entity.RogueingOTType;
            DateObserved = entity.DateObserved;
            RowsObserved = entity.RowsObserved;
            Distance = entity.Distance;
            FertileOT = entity.FertileOT;
            PartiallyFertileOT = entity.PartiallyFertileOT;
            SterileOT = entity.SterileOT;
            OtherOT = entity.OtherOT;
        }

        /// <summary>
        /// Id, SeedLotId, HistoryDate and ParentType have no Display attribute, so GetDisplayName
        /// returns their property names.
        /// </summary>
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        // "Male" or "Female"; stored as the entity's RogueingOTType.
        public string ParentType { get; set; }
        [Display(Name = "Date Observed")]
        public string DateObserved { get; set; }
        /// <summary>
        /// Counts and distance are non-nullable, so each starts at 0 on a new model.
        /// </summary>
        [Display(Name = "Rows Observed")]
        public int RowsObserved { get; set; }
        [Display(Name = "Distance")]
        public double Distance { get; set; }
        /// <summary>
        /// Example: GetDisplayName(x =&gt; x.FertileOT) returns "Fertile OT" from this attribute.
        /// </summary>
        [Display(Name = "Fertile OT")]
        public int FertileOT { get; set; }
        [Display(Name = "Partially Fertile OT")]
        public int PartiallyFertileOT { get; set; }
        [Display(Name = "Sterile OT")]
        public int SterileOT { get; set; }
        [Display(Name = "Other OT")]
        public int OtherOT { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.RogueingOT createDBObject(RogueingOTListItem model, DataAccess.RogueingOT dbItem = null)
        {
            // An existing dbItem keeps its own Id. Otherwise a model with Guid.Empty gets a fresh
            // Guid, so two calls with one blank model give two different ids.
            if (dbItem == null) dbItem = new DataAccess.RogueingOT { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            // Reads only the model argument, never this instance, so any instance can build an
            // entity for any model.
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.RogueingOTType = model.ParentType;
            dbItem.DateObserved = model.DateObserved;
            dbItem.RowsObserved = model.RowsObserved;
            dbItem.Distance = model.Distance;
            dbItem.FertileOT = model.FertileOT;
            dbItem.PartiallyFertileOT = model.PartiallyFertileOT;
            dbItem.SterileOT = model.SterileOT;
            dbItem.OtherOT = model.OtherOT;
            return dbItem;
        }
    }
}
