/*
 * Carries one photo record in JSON shape, copied field by field from the DataAccess entity, with
 * the entity's nullable flags narrowed to plain booleans.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class Photo : DataAccess.IListItem
    {
        public Photo()
        {
        }

        // Null Deleted and ClientVisible flags read as false.
        public Photo(DataAccess.Photo entity, int recordId)
        {
            // entity must not be null, since its members are read without a check; recordId is
            // never used.
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            maleLineCode = entity.MaleLineCode;
            femaleLineCode = entity.FemaleLineCode;
            maleLotNumber = entity.MaleLotNumber;
            femaleLotNumber = entity.FemaleLotNumber;
            Caption = entity.Caption;
            Location = entity.Location;
            Deleted = entity.Deleted == true;
            FilePath = entity.FilePath;
            ClientVisible = entity.ClientVisible == true;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        public string maleLineCode { get; set; }
        public string femaleLineCode { get; set; }
        public string maleLotNumber { get; set; }
        public string femaleLotNumber { get; set; }
        public string Caption { get; set; }
        public string Location { get; set; }
        /// <summary>
        /// After the copy, false covers both a false flag and a null flag on the entity, and the
        /// two can't be told apart here.
        /// </summary>
        public bool Deleted { get; set; }
        public string FilePath { get; set; }
        public bool ClientVisible { get; set; }
    }
}
