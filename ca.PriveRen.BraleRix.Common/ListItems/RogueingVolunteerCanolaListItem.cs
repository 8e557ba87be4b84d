/*
 * Converts a volunteer-canola rogueing observation between the DataAccess.RogueingVolunteerCanola
 * entity and a flat model that record pages display and edit. The entity constructor copies every
 * column into the model, and createDBObject copies the same columns back onto a given or new
 * entity, so the two member lists must change together when a column is added. On a given entity
 * createDBObject leaves Id alone, so the model's Id only matters when a new entity is built.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ca.PriveRen.BraleRix.Common
{
    public class RogueingVolunteerCanolaListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<RogueingVolunteerCanolaListItem, DataAccess.RogueingVolunteerCanola>
    {
        public RogueingVolunteerCanolaListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default.
        public RogueingVolunteerCanolaListItem(DataAccess.RogueingVolunteerCanola entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            Location = entity.Location;
            DateObserved = entity.DateObserved;
            VolunteerCount = entity.VolunteerCount;
            Frequency = entity.Frequency;
            SeedCropStage = entity.SeedCropStage;
            VolunteerCanolaStage = entity.VolunteerCanolaStage;
            HTVolunteerCanola = entity.HTVolunteerCanola;
            RemovalCompleteDate = entity.RemovalCompleteDate;
            IsolationDistance = entity.IsolationDistance;
            IsolationFieldCropType = entity.IsolationFieldCropType;
        }

        /// <summary>
        /// Guid.Empty here marks a model with no stored entity yet; createDBObject then creates the
        /// entity with a fresh Guid.
        /// </summary>
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        // "In Field" or "In Isolation".
        public string Location { get; set; }
        /// <summary>
        /// Dates are held as text and copied unchanged both ways; nothing here parses or checks
        /// their format.
        /// </summary>
        [Display(Name = "Date Observed")]
        public string DateObserved { get; set; }
        /// <summary>
        /// Nullable, so a count that was never entered passes through both copies as null rather
        /// than 0.
        /// </summary>
        [Display(Name = "Volunteer Count")]
        public double? VolunteerCount { get; set; }
        [Display(Name = "Frequency")]
        public string Frequency { get; set; }
        [Display(Name = "Seed Crop Stage")]
        public string SeedCropStage { get; set; }
        [Display(Name = "Volunteer Canola Stage")]
        public string VolunteerCanolaStage { get; set; }
        [Display(Name = "HT Volunteer Canola")]
        public string HTVolunteerCanola { get; set; }
        [Display(Name = "Removal Complete Date")]
        public string RemovalCompleteDate { get; set; }
        /// <summary>
        /// Not nullable, so it reads 0 when the entity was null or the distance was never set.
        /// </summary>
        public double IsolationDistance { get; set; }
        public string IsolationFieldCropType { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.RogueingVolunteerCanola createDBObject(RogueingVolunteerCanolaListItem model, DataAccess.RogueingVolunteerCanola dbItem = null)
        {
            // An entity passed in keeps its own Id even when the model's differs, so an update
            // never rewrites the stored key.
            if (dbItem == null) dbItem = new DataAccess.RogueingVolunteerCanola { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            // All remaining columns are overwritten, nulls included, so a partly filled model
            // clears values already on the entity.
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.Location = model.Location;
            dbItem.DateObserved = model.DateObserved;
            dbItem.VolunteerCount = model.VolunteerCount;
            dbItem.Frequency = model.Frequency;
            dbItem.SeedCropStage = model.SeedCropStage;
            dbItem.VolunteerCanolaStage = model.VolunteerCanolaStage;
            dbItem.HTVolunteerCanola = model.HTVolunteerCanola;
            dbItem.RemovalCompleteDate = model.RemovalCompleteDate;
            dbItem.IsolationDistance = model.IsolationDistance;
            dbItem.IsolationFieldCropType = model.IsolationFieldCropType;
            return dbItem;
        }
    }
}
