/*
 * Converts a tent entry of a seed lot, with its parent line codes and lot numbers, crop stages,
 * harvest weight and tent, swathing and harvest dates, between the DataAccess.Tent entity and a
 * flat model held in RecordDisplayItem.Tents. The entity constructor copies all eighteen columns
 * into the model; createDBObject writes seventeen of them back onto a given entity and adds Id
 * only when it builds a new one. Both member lists must be kept in step when columns change.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ca.PriveRen.BraleRix.Common
{
    public class TentListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<TentListItem, DataAccess.Tent>
    {
        public TentListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default.
        public TentListItem(DataAccess.Tent entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            Variety = entity.Variety;
            Coordinates = entity.Coordinates;
            LotNumber = entity.LotNumber;
            FemaleLineCode = entity.FemaleLineCode;
            MaleLineCode = entity.MaleLineCode;
            FemaleLotNumber = entity.FemaleLotNumber;
            MaleLotNumber = entity.MaleLotNumber;
            CropStageFemale = entity.CropStageFemale;
            CropStageMale = entity.CropStageMale;
            GrossHarvestWeight = entity.GrossHarvestWeight;
            TentErectionDate = entity.TentErectionDate;
            TentRemovalDate = entity.TentRemovalDate;
            SwathingDate = entity.SwathingDate;
            HarvestDate = entity.HarvestDate;
            Comments = entity.Comments;
        }

        /// <summary>
        /// Guid.Empty marks a model that has no stored tent yet; createDBObject then assigns a new
        /// Guid.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Copied unchanged both ways; it ties the tent to its seed lot.
        /// </summary>
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        [Display(Name = "Variety")]
        public string Variety { get; set; }
        /// <summary>
        /// Coordinates are kept as one string; nothing here splits or checks latitude and
        /// longitude.
        /// </summary>
        [Display(Name = "Coordinates")]
        public string Coordinates { get; set; }
        [Display(Name = "Lot Number")]
        public string LotNumber { get; set; }
        /// <summary>
        /// Female and male values come in matched pairs (line codes, lot numbers, crop stages);
        /// each is copied on its own, and nothing checks that both halves are filled.
        /// </summary>
        [Display(Name = "Female Line Code")]
        public string FemaleLineCode { get; set; }
        [Display(Name = "Male Line Code")]
        public string MaleLineCode { get; set; }
        [Display(Name = "Female Lot Number")]
        public string FemaleLotNumber { get; set; }
        [Display(Name = "Male Lot Number")]
        public string MaleLotNumber { get; set; }
        [Display(Name = "Crop Stage Female")]
        public string CropStageFemale { get; set; }
        [Display(Name = "Crop Stage Male")]
        public string CropStageMale { get; set; }
        /// <summary>
        /// Nullable, so a tent without a recorded weight keeps null through both copies instead of
        /// 0.
        /// </summary>
        [Display(Name = "Gross Harvest Weight")]
        public double? GrossHarvestWeight { get; set; }
        /// <summary>
        /// The four dates below are text copied as-is; no parsing or ordering check is done here.
        /// </summary>
        [Display(Name = "Tent Erection Date")]
        public string TentErectionDate { get; set; }
        [Display(Name = "Tent Removal Date")]
        public string TentRemovalDate { get; set; }
        [Display(Name = "Swathing Date")]
        public string SwathingDate { get; set; }
        [Display(Name = "Harvest Date")]
        public string HarvestDate { get; set; }
        [Display(Name = "Comments")]
        public string Comments { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.Tent createDBObject(TentListItem model, DataAccess.Tent dbItem = null)
        {
            // A given entity keeps its Id, so editing a tent never moves it to another key.
            if (dbItem == null) dbItem = new DataAccess.Tent { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            // Every other column is overwritten, nulls included, so a blank model field clears the
            // stored value.
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.Variety = model.Variety;
            dbItem.Coordinates = model.Coordinates;
            dbItem.LotNumber = model.LotNumber;
            dbItem.FemaleLineCode = model.FemaleLineCode;
            dbItem.MaleLineCode = model.MaleLineCode;
            dbItem.FemaleLotNumber = model.FemaleLotNumber;
            dbItem.MaleLotNumber = model.MaleLotNumber;
            dbItem.CropStageFemale = model.CropStageFemale;
            dbItem.CropStageMale = model.CropStageMale;
            dbItem.GrossHarvestWeight = model.GrossHarvestWeight;
            dbItem.TentErectionDate = model.TentErectionDate;
            dbItem.TentRemovalDate = model.TentRemovalDate;
            dbItem.SwathingDate = model.SwathingDate;
            dbItem.HarvestDate = model.HarvestDate;
            dbItem.Comments = model.Comments;
            return dbItem;
        }
    }
}
