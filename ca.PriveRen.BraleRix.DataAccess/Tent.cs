/*
 * Guid-keyed tent record for a seed lot, holding the variety, lot and parent line codes, female
 * and male crop stages, harvest weight and a series of date strings; updateFields copies one
 * record onto another.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class Tent : IListItem, IDBUpdateable<Tent>
    {
        /// <summary>
        /// Assigns every property except Id from tent, so the receiver keeps its key. SeedLotId is
        /// copied too, which can move the record to another seed lot. A null tent throws
        /// NullReferenceException.
        /// </summary>
        public void updateFields(Tent tent)
        {
            this.Variety = tent.Variety;
            this.Coordinates = tent.Coordinates;
            this.LotNumber = tent.LotNumber;
            this.FemaleLineCode = tent.FemaleLineCode;
            this.MaleLineCode = tent.MaleLineCode;
            this.FemaleLotNumber = tent.FemaleLotNumber;
            this.MaleLotNumber = tent.MaleLotNumber;
            this.CropStageFemale = tent.CropStageFemale;
            this.CropStageMale = tent.CropStageMale;
            this.GrossHarvestWeight = tent.GrossHarvestWeight;
            this.TentErectionDate = tent.TentErectionDate;
            this.TentRemovalDate = tent.TentRemovalDate;
            this.SwathingDate = tent.SwathingDate;
            this.HarvestDate = tent.HarvestDate;
            this.Comments = tent.Comments;
            this.HistoryDate = tent.HistoryDate;
            this.SeedLotId = tent.SeedLotId;
        }
        
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public string Coordinates { get; set; }
        public string Variety { get; set; }
        public string LotNumber { get; set; }
        public string FemaleLineCode { get; set; }
        public string MaleLineCode { get; set; }
        public string FemaleLotNumber { get; set; }
        public string MaleLotNumber { get; set; }
        public string CropStageFemale { get; set; }
        public string CropStageMale { get; set; }
        /// <summary>
        /// Nullable, so a missing harvest weight stays distinct from 0.
        /// </summary>
        public double? GrossHarvestWeight { get; set; }
        /// <summary>
        /// The dates are plain strings, so their format is not checked here.
        /// </summary>
        public string TentErectionDate { get; set; }
        public string TentRemovalDate { get; set; }
        public string SwathingDate { get; set; }
        public string HarvestDate { get; set; }
        public string Comments { get; set; }
        public DateTime HistoryDate { get; set; }

    }
}
