/*
 * Maps herbicide drift records both ways between the DataAccess entity and a model. The
 * constructor reads an entity in, and createDBObject writes a model's fields onto a new or
 * existing entity. The Display attributes give GetDisplayName its header text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ca.PriveRen.BraleRix.Common
{
    public class HerbicideDriftListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<HerbicideDriftListItem, DataAccess.HerbicideDrift>
    {
        public HerbicideDriftListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default.
        public HerbicideDriftListItem(DataAccess.HerbicideDrift entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            ApplicationDate = entity.ApplicationDate;
            HerbicideName = entity.HerbicideName;
            MaleAffected = entity.MaleAffected;
            FemaleAffected = entity.FemaleAffected;
            TotalBaysAffected = entity.TotalBaysAffected;
            MoralityAffectedAreas = entity.MoralityAffectedAreas;
        }

        /// <summary>
        /// Id, SeedLotId and HistoryDate carry no Display attribute, so GetDisplayName returns
        /// their bare property names.
        /// </summary>
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        /// <summary>
        /// Example: GetDisplayName(x =&gt; x.ApplicationDate) returns "Application Date" from this
        /// attribute.
        /// </summary>
        [Display(Name = "Application Date")]
        public string ApplicationDate { get; set; }
        [Display(Name = "Herbicide Name")]
        public string HerbicideName { get; set; }
        [Display(Name = "Male Affected")]
        public string MaleAffected { get; set; }
        [Display(Name = "Female Affected")]
        public string FemaleAffected { get; set; }
        [Display(Name = "Total Bays Affected")]
        public double? TotalBaysAffected { get; set; }
        /// <summary>
        /// The header comes from this attribute, not from the property name, so either can be
        /// renamed without changing the other.
        /// </summary>
        [Display(Name = "Mortality Affected Areas")]
        public double? MoralityAffectedAreas { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.HerbicideDrift createDBObject(HerbicideDriftListItem model, DataAccess.HerbicideDrift dbItem = null)
        {
            // An existing dbItem keeps its own Id, which is never overwritten. Example: a model
            // with Guid.Empty gets a fresh Guid, so building from the same blank model twice
            // yields two different ids.
            if (dbItem == null) dbItem = new DataAccess.HerbicideDrift { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            // Only the model argument is read, never this instance.
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.ApplicationDate = model.ApplicationDate;
            dbItem.HerbicideName = model.HerbicideName;
            dbItem.MaleAffected = model.MaleAffected;
            dbItem.FemaleAffected = model.FemaleAffected;
            dbItem.TotalBaysAffected = model.TotalBaysAffected;
            dbItem.MoralityAffectedAreas = model.MoralityAffectedAreas;
            // Returns the same object that was passed in, or the new one.
            return dbItem;
        }
    }
}
