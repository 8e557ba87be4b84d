using System;

namespace ca.PriveRen.BraleRix.Common
{
    public class PhotoListItem : DataAccess.IListItem, DataAccess.IDBItemCreator<PhotoListItem, DataAccess.Photo>
    {
        public PhotoListItem()
        {
        }

        // A null entity (lookup by an unknown id) leaves every field at its default; null flags read as false.
        public PhotoListItem(DataAccess.Photo entity, int recordId)
        {
            if (entity == null) return;
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            MaleLineCode = entity.MaleLineCode;
            FemaleLineCode = entity.FemaleLineCode;
            MaleLotNumber = entity.MaleLotNumber;
            FemaleLotNumber = entity.FemaleLotNumber;
            Caption = entity.Caption;
            Location = entity.Location;
            Deleted = entity.Deleted == true;
            FilePath = entity.FilePath;
            ClientVisible = entity.ClientVisible == true;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        public string MaleLineCode { get; set; }
        public string FemaleLineCode { get; set; }
        public string MaleLotNumber { get; set; }
        public string FemaleLotNumber { get; set; }
        public string Caption { get; set; }
        public string Location { get; set; }
        public bool Deleted { get; set; }
        public string FilePath { get; set; }
        public bool ClientVisible { get; set; }

        // Copies the model onto dbItem, or onto a new entity when dbItem is null: it carries the model's Id, or a new one when that is empty.
        public DataAccess.Photo createDBObject(PhotoListItem model, DataAccess.Photo dbItem = null)
        {
            if (dbItem == null) dbItem = new DataAccess.Photo { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id };
            dbItem.SeedLotId = model.SeedLotId;
            dbItem.HistoryDate = model.HistoryDate;
            dbItem.MaleLineCode = model.MaleLineCode;
            dbItem.FemaleLineCode = model.FemaleLineCode;
            dbItem.MaleLotNumber = model.MaleLotNumber;
            dbItem.FemaleLotNumber = model.FemaleLotNumber;
            dbItem.Caption = model.Caption;
            dbItem.Location = model.Location;
            dbItem.Deleted = model.Deleted;
            dbItem.FilePath = model.FilePath;
            dbItem.ClientVisible = model.ClientVisible;
            return dbItem;
        }
    }
}
