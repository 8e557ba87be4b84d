/*
 * Describes a photo record tied to a seed lot, along with the contracts for items shown in lists
 * and for records overwritten from another copy. updateFields writes each editable value from one
 * Photo onto another, so an existing record takes new data but keeps its identity.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class Photo : IListItem, IDBUpdateable<Photo>
    {
        /// <summary>
        /// Copies every property except Id, so the target keeps its own key. A null photo argument
        /// throws on the first read.
        /// </summary>
        public void updateFields(Photo photo) {
            this.HistoryDate = photo.HistoryDate;
            this.MaleLineCode = photo.MaleLineCode;
            this.FemaleLineCode = photo.FemaleLineCode;
            this.MaleLotNumber = photo.MaleLotNumber;
            this.FemaleLotNumber = photo.FemaleLotNumber;
            this.Caption = photo.Caption;
            this.Location = photo.Location;
            // Deleted and ClientVisible are nullable, so a null in the source replaces a stored
            // true or false.
            this.Deleted = photo.Deleted;
            this.FilePath = photo.FilePath;
            this.ClientVisible = photo.ClientVisible;
            this.SeedLotId = photo.SeedLotId;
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
        public Nullable<bool> Deleted { get; set; }
        public string FilePath { get; set; }
        public Nullable<bool> ClientVisible { get; set; }
    }

    // Interface implemented by all objects that show up on the items list.
    public interface IListItem
    {
        Guid Id { get; set; }

        Guid SeedLotId { get; set; }
        
        DateTime HistoryDate { get; set; }
    }

    // Interface implemented on data obj so data may be overwritten
    public interface IDBUpdateable<Z> where Z : class, IListItem
    {
        /// <summary>
        /// Z must be a class that also implements IListItem. The argument is the source whose
        /// values are written onto the implementer.
        /// </summary>
        void updateFields(Z dbItem); 
    }

    public interface IDBItemCreator<X, Z> where X : IListItem where Z : class, IListItem
    {
        /// <summary>
        /// dbItem defaults to null, so callers may leave it out. The result is the Z that the
        /// implementation builds or fills from model.
        /// </summary>
        Z createDBObject(X model, Z dbItem = null);
    }
}
