/*
 * Reads, saves and deletes the record lists attached to a report, converting between stored
 * entities and two view shapes. ListDBHelper builds the two queries the rest relies on: items
 * sharing the seed lot of a given report, or one item by Guid. RecordListHelper runs those queries
 * and builds each list-item X or Json item Y by reflection, from the entity and the report id.
 * Methods with an optional context either open their own through RecordFactory and dispose it, or
 * work inside the caller's context and leave saving to that caller. RecordListHelperFactory
 * supplies helpers for six record kinds.
 */
namespace ca.PriveRen.BraleRix.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using ca.PriveRen.BraleRix.DataAccess;

    public class ListDBHelper<Z> where Z : class, IListItem
    {
        /// <summary>
        /// recordId is a report Id, not an item Id: the nested query looks up that report's
        /// seedLotId and returns every Z with the same SeedLotId, so reports sharing a seed lot see
        /// the same items. The result is an unexecuted query that runs when enumerated, so DB must
        /// still be open then.
        /// </summary>
        public static IQueryable<Z> getDBItems(BraleRixEntities DB, int recordId)
        {
            return from dbItem in DB.Set<Z>()
                   let seedlotid = (from r in DB.Reports
                                    where r.Id == recordId
                                    select r.seedLotId).FirstOrDefault()
                   where dbItem.SeedLotId == seedlotid
                   select dbItem;
        }

        /// <summary>
        /// Filters on the item's own Guid; callers take FirstOrDefault, so no match yields null.
        /// </summary>
        public static IQueryable<Z> getDBItems(BraleRixEntities DB, Guid id)
        {
            return DB.Set<Z>().Where(dbItem => dbItem.Id == id);
        }
    }

    /// <summary>
    /// Each method returns a fresh helper tying one record kind's list-item type, Json type and
    /// stored entity type together.
    /// </summary>
    public class RecordListHelperFactory {

        public static RecordListHelper<Common.RogueingOTListItem, Common.Json.RogueingOT, RogueingOT> makeRogueingOTListHelper() {
            return new RecordListHelper<Common.RogueingOTListItem, Common.Json.RogueingOT, RogueingOT>();
        }

        public static RecordListHelper<Common.RogueingVolunteerCanolaListItem, Common.Json.RogueingVolunteerCanola, RogueingVolunteerCanola> makeRogueingVCListHelper() {
            return new RecordListHelper<Common.RogueingVolunteerCanolaListItem, Common.Json.RogueingVolunteerCanola, RogueingVolunteerCanola>();
        }

        public static RecordListHelper<Common.RogueingWeedListItem, Common.Json.RogueingWeed, RogueingWeed> makeRogueingWeedListHelper() {
            return new RecordListHelper<Common.RogueingWeedListItem, Common.Json.RogueingWeed, RogueingWeed>();
        }

        public static RecordListHelper<Common.TentListItem, Common.Json.Tent, Tent> makeTentListHelper() {
            return new RecordListHelper<Common.TentListItem, Common.Json.Tent, Tent>();
        }

        public static RecordListHelper<Common.HerbicideDriftListItem, Common.Json.HerbicideDrift, HerbicideDrift> makeHerbicideDriftListHelper() {
            return new RecordListHelper<Common.HerbicideDriftListItem, Common.Json.HerbicideDrift, HerbicideDrift>();
        }

        public static RecordListHelper<Common.PhotoListItem, Common.Json.Photo, Photo> makePhotoListHelper() {
            return new RecordListHelper<Common.PhotoListItem, Common.Json.Photo, Photo>();
        }
    }

    /// <summary>
    /// X is the list-item view, Y the Json view, Z the stored entity. X and Y are created by
    /// reflection, so each needs a parameterless constructor and one taking the entity and an int
    /// report id; a missing one fails only at runtime with MissingMethodException.
    /// </summary>
    public class RecordListHelper<X, Y, Z> where X : IListItem, IDBItemCreator<X, Z> where Y : IListItem where Z : class, IListItem, IDBUpdateable<Z> {


        public List<X> GetRecords(int recordId) {
            RecordFactory factory = new RecordFactory();
            List<X> myRecords = new List<X>();
            using (factory.DB) {

                var dbRecords = ListDBHelper<Z>.getDBItems(factory.DB, recordId);

                // ToList runs the query inside the using block, before the context is disposed.
                dbRecords.ToList().ForEach(r => {
                    X item = (X)Activator.CreateInstance(typeof(X), r, recordId);
                    myRecords.Add(item);
                });
            }

            return myRecords;
        }

        public X GetRecord(int recordId) {
            RecordFactory factory = new RecordFactory();
            // Starts from an empty X, so a report with no items yields a default object rather
            // than null.
            X myRecord = (X)Activator.CreateInstance(typeof(X));
            using (factory.DB) {
                var dbRecord = ListDBHelper<Z>.getDBItems(factory.DB, recordId).FirstOrDefault();

                if (dbRecord != null) {
                    myRecord = (X)Activator.CreateInstance(typeof(X), dbRecord, recordId);
                }

            }

            return myRecord;
        }

        public List<Y> GetJsonRecords(int recordId) {
            RecordFactory factory = new RecordFactory();
            List<Y> myRecords = new List<Y>();
            using (factory.DB) {

                var dbRecords = ListDBHelper<Z>.getDBItems(factory.DB, recordId);

                // Enumerates the query directly, so every Y is built while the context is still
                // open.
                foreach (var r in dbRecords) {
                    Y item = (Y)Activator.CreateInstance(typeof(Y), r, recordId);
                    myRecords.Add(item);
                }
            }

            return myRecords;
        }

        public Y GetJsonRecord(int recordId) {
            RecordFactory factory = new RecordFactory();
            Y myRecord = (Y)Activator.CreateInstance(typeof(Y));
            using (factory.DB) {
                var dbRecord = ListDBHelper<Z>.getDBItems(factory.DB, recordId).FirstOrDefault();

                if (dbRecord != null) {
                    myRecord = (Y)Activator.CreateInstance(typeof(Y), dbRecord, recordId);
                }

            }

            return myRecord;
        }

        public X GetById(Guid id) {
            RecordFactory factory = new RecordFactory();
            X myRecord = (X)Activator.CreateInstance(typeof(X));
            using (factory.DB) {
                var dbRecord  = ListDBHelper<Z>.getDBItems(factory.DB, id).FirstOrDefault();

                // The constructor is called even when no entity has this Id, and then receives
                // null; 0 is passed as the report id because a lookup by Guid has none.
                myRecord = (X)Activator.CreateInstance(typeof(X), dbRecord, 0);

            }
            return myRecord;
        }

        /// <summary>
        /// With no DB it opens and disposes its own context, so the returned entities outlive that
        /// context; with a caller's DB they belong to the caller's context.
        /// </summary>
        internal List<Z> GetDBRecords(int recordId, BraleRixEntities DB = null) {
            List<Z> itemList = new List<Z>();
            if (DB == null) {
                RecordFactory factory = new RecordFactory(false);
                using (factory.DB) {
                    itemList = ListDBHelper<Z>.getDBItems(factory.DB, recordId).ToList();
                }
            }
            else {
                itemList = ListDBHelper<Z>.getDBItems(DB, recordId).ToList();
            }
            return itemList;
        }

        public int Save(X model, BraleRixEntities DB = null) {
            RecordFactory factory = new RecordFactory(false);
            int returnVal = 0;
            Z dbItem = default(Z);
            if (DB == null) {
                using (factory.DB) {
                    // model.Id decides insert or update: createDBObject gets the loaded entity, or
                    // null when none exists, and a newly built entity is then added to the set.
                    dbItem = ListDBHelper<Z>.getDBItems(factory.DB, model.Id).FirstOrDefault();
                    bool newRecord = (dbItem == null);
                    dbItem = model.createDBObject(model, dbItem);
                    if (newRecord) factory.DB.Set<Z>().Add(dbItem);
                    returnVal = factory.SaveChanges();
                }
            }
            else {
                // Same steps in the caller's context without saving, so returnVal stays 0 and the
                // caller must save.
                dbItem = ListDBHelper<Z>.getDBItems(DB, model.Id).FirstOrDefault();
                bool newRecord = (dbItem == null);
                dbItem = model.createDBObject(model, dbItem);
                if (newRecord) DB.Set<Z>().Add(dbItem);
            }

            return returnVal;

        }

        /// <summary>
        /// An empty Guid marks a new item: it gets a fresh Id, the report's seed lot and the
        /// current UTC time, and is added. Other items are matched by Id, and those with no stored
        /// match are skipped.
        /// </summary>
        public int Save(List<Z> items, DataAccess.Report report, BraleRixEntities DB = null) {

            int returnVal = 1;

            if (DB == null) {
                RecordFactory factory = new RecordFactory(false);
                using (factory.DB) {
                    foreach (Z item in items) {
                        if (item.Id == Guid.Empty) {
                            item.Id = Guid.NewGuid();
                            item.SeedLotId = report.seedLotId;
                            item.HistoryDate = DateTime.UtcNow;
                            factory.DB.Set<Z>().Add(item);
                        }
                        else {
                            // SingleOrDefault throws if more than one entity has this Id. The
                            // stored entity takes the incoming values through updateFields, is
                            // marked Modified and saved at once; the final SaveChanges covers the
                            // inserts.
                            Z dbItem = factory.DB.Set<Z>().SingleOrDefault(existing => existing.Id == item.Id);
                            if (dbItem != null) {
                                factory.DB.Set<Z>().Attach(dbItem);
                                dbItem.updateFields(item);
                                factory.DB.Entry(dbItem).State = System.Data.Entity.EntityState.Modified;
                                factory.DB.SaveChanges();
                            }

                        }
                    }
                    returnVal = factory.SaveChanges();
                }

            }
            else {
                // Same rules in the caller's context; nothing is saved here and 1 is returned
                // regardless.
                foreach (Z item in items) {
                    if (item.Id == Guid.Empty) {
                        item.Id = Guid.NewGuid();
                        item.SeedLotId = report.seedLotId;
                        item.HistoryDate = DateTime.UtcNow;
                        DB.Set<Z>().Add(item);
                    }
                    else {
                        Z dbItem = DB.Set<Z>().SingleOrDefault(existing => existing.Id == item.Id);
                        if (dbItem != null) {
                            DB.Set<Z>().Attach(dbItem);
                            dbItem.updateFields(item);
                            DB.Entry(dbItem).State = System.Data.Entity.EntityState.Modified;
                        }

                    }
                }
            }

            return returnVal;

        }

        /// <summary>
        /// Deletes one item at a time, so with its own context each delete saves separately. The
        /// result is that of the last Delete, or 0 when the report has no items.
        /// </summary>
        public int DeleteAllFromRecord(int recordId, BraleRixEntities DB = null) {

            int returnVal = 0;
            foreach (Z record in GetDBRecords(recordId, DB)) {
                returnVal = Delete(record.Id, DB);
            }

            return returnVal;

        }

        public int Delete(Guid id, BraleRixEntities DB = null) {
            int returnVal = 0;
            if (DB == null) {
                RecordFactory factory = new RecordFactory(false);
                using (factory.DB) {
                    Z dbItem  = ListDBHelper<Z>.getDBItems(factory.DB, id).FirstOrDefault();

                    if (dbItem != null) {
                        factory.DB.Set<Z>().Remove(dbItem);
                        returnVal = factory.SaveChanges();
                    }
                }
            }
            else {
                // In the caller's context the entity is only marked for removal, and 1 is returned
                // even when no entity matched.
                Z dbItem = ListDBHelper<Z>.getDBItems(DB, id).FirstOrDefault();
                if (dbItem != null) {
                    DB.Set<Z>().Remove(dbItem);
                }
                returnVal = 1;
            }
            return returnVal;

        }

        /// <summary>
        /// A null list gives null, an empty list gives an empty list.
        /// </summary>
        public List<Y> FormatRecordsForSubLot(List<Y> items) {
            if (items == null) return null;
            List<Y> formattedItems = new List<Y>();
            foreach (var item in items) {
                formattedItems.Add(FormatRecordForSublot(item));
            }
            return formattedItems;
        }

        /// <summary>
        /// Clears both Guids so the item reads as unsaved, the same empty-Id marker
        /// Save(List&lt;Z&gt;...) uses for new items; when Y is a class, the caller's object itself
        /// is changed.
        /// </summary>
        public Y FormatRecordForSublot(Y item) {
            item.Id = Guid.Empty;
            item.SeedLotId = Guid.Empty;
            return item;
        }
        
    }
}
