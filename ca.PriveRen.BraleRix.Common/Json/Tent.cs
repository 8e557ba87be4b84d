/*
 * Carries one tent record in JSON shape, copied field by field from the DataAccess entity, and is
 * the element type of Report's tents list.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class Tent : DataAccess.IListItem
    {
        public Tent()
        {
        }

        /// <summary>
        /// entity must not be null, since its members are read without a check; recordId is never
        /// used.
        /// </summary>
        public Tent(DataAccess.Tent entity, int recordId)
        {
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            variety = entity.Variety;
            // Coordinates are one string, not a Point or a latitude and longitude pair.
            coordinates = entity.Coordinates;
            lotNumber = entity.LotNumber;
            femaleLineCode = entity.FemaleLineCode;
            maleLineCode = entity.MaleLineCode;
            femaleLotNumber = entity.FemaleLotNumber;
            maleLotNumber = entity.MaleLotNumber;
            cropStageFemale = entity.CropStageFemale;
            cropStageMale = entity.CropStageMale;
            grossHarvestWeight = entity.GrossHarvestWeight;
            tentErectionDate = entity.TentErectionDate;
            tentRemovalDate = entity.TentRemovalDate;
            swathingDate = entity.SwathingDate;
            harvestDate = entity.HarvestDate;
            comments = entity.Comments;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        public string variety { get; set; }
        public string coordinates { get; set; }
        public string lotNumber { get; set; }
        /// <summary>
        /// Line codes and lot numbers come in female and male pairs, as on Photo.
        /// </summary>
        public string femaleLineCode { get; set; }
        public string maleLineCode { get; set; }
        public string femaleLotNumber { get; set; }
        public string maleLotNumber { get; set; }
        public string cropStageFemale { get; set; }
        public string cropStageMale { get; set; }
        /// <summary>
        /// The only number in the class, and nullable, so a tent with no recorded weight carries
        /// null.
        /// </summary>
        public double? grossHarvestWeight { get; set; }
        /// <summary>
        /// All four dates are text and pass through unparsed.
        /// </summary>
        public string tentErectionDate { get; set; }
        public string tentRemovalDate { get; set; }
        public string swathingDate { get; set; }
        public string harvestDate { get; set; }
        public string comments { get; set; }
    }
}
