/*
 * Provides the data operations behind a record's pesticide applications and their products, insect
 * and disease observations, track logs, tent coordinate checks, and the history and data-report
 * view models. The save and delete methods each create their own RecordFactory with false and
 * dispose its DB through a using block. They load the entity by Id, or create one linked to
 * model.RecordId when Id is 0, copy the model's fields, and return the count from SaveChanges or
 * SaveChangesNonTransacted. The read methods project rows straight into models inside the query.
 * The history methods resolve the seed lot and date range, find the matching report ids and pass
 * them to GetRecordsForIdList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Data.Entity.Infrastructure;
using System.Web;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class RecordFactory : BaseFactory
    {
        /// <summary>
        /// Makes the stored product list match model.Products and returns the number of rows
        /// written. For example, stored products 4 and 5 with a model holding 5 and one Id-0 row: 4
        /// is removed, 5 is updated and a new product is inserted, all in one SaveChanges.
        /// </summary>
        public static int SavePesticide(PesticideModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool newPesticide = false;
            int changes = 0;
            Pesticide pesticide = null;
            Product product = null;
            List<Product> toDelete = new List<Product>();

            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    // A non-zero Id must match a stored pesticide, because its Products collection
                    // is read right after.
                    pesticide = factory.DB.Pesticides.Where(p => p.Id == model.Id).FirstOrDefault();
                    // find any delete
                    foreach (Product prod in pesticide.Products)
                    {
                        // Matching is by Id only, so model rows with Id 0 never keep a stored
                        // product alive.
                        if (model.Products.Where(p => p.Id == prod.Id).FirstOrDefault() == null)
                            toDelete.Add(prod);
                    }

                    // Removal runs in a separate loop because removing an entity can change
                    // pesticide.Products, which would break the enumeration above.
                    foreach (Product prod in toDelete)
                    {
                        factory.DB.Products.Remove(prod);
                    }
                }
                else
                {
                    newPesticide = true;
                    pesticide = new Pesticide();
                    pesticide.Report_Id = model.RecordId;
                }

                pesticide.waterRate = model.WaterRate;
                pesticide.date = model.Date;
                pesticide.delivery = model.Delivery;

                foreach(ProductModel prod in model.Products)
                {
                    // A row is inserted when the pesticide is new, its Id is 0, or its Id is not
                    // among the pesticide's products. In that last case a new row is created and
                    // the model's Id is ignored.
                    if (newPesticide || prod.Id == 0 || !pesticide.Products.Select(p => p.Id).ToList().Contains(prod.Id))
                    {
                        // Blank rows from the form are skipped only when name, rate and type are
                        // all empty. A product with a blank name but a rate or type is still
                        // saved. A null or all-blank Name or Type counts as empty.
                        if (string.IsNullOrWhiteSpace(prod.Name))
                        {
                            if (prod.ApplicationRate == null && string.IsNullOrWhiteSpace(prod.Type))
                                continue;
                        }
                        product = new Product();
                        product.name = prod.Name;
                        product.applicationRate = prod.ApplicationRate;
                        product.type = prod.Type;
                        pesticide.Products.Add(product);
                    }                        
                    else
                    {
                        // Updates skip the blank-row check, so an existing product whose fields
                        // were all cleared on the form is saved blank rather than dropped.
                        product = pesticide.Products.Where(p => p.Id == prod.Id).FirstOrDefault();
                        product.name = prod.Name;
                        product.applicationRate = prod.ApplicationRate;
                        product.type = prod.Type;
                    }                        
                }

                // Only a new pesticide is added to the set. A loaded one is already tracked, so
                // its field changes and newly added products are picked up by SaveChanges.
                if (newPesticide)
                    factory.DB.Pesticides.Add(pesticide);
                // The count covers the pesticide, every inserted or updated product and every
                // removed product.
                changes += factory.SaveChanges();
            }
            return changes;
        }

        /// <summary>
        /// Removes a pesticide and its products inside a new transaction scope and returns the
        /// total rows changed, or 0 when no pesticide has that id. Each product is removed and
        /// saved one at a time before the pesticide row itself.
        /// </summary>
        public static int DeletePesticide(int id)
        {
            int changes = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                // RequiresNew keeps this work out of any ambient transaction. A zero timeout means
                // the scope is not held to the default transaction time limit.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew, new System.TimeSpan(0)))
                {
                    // Opening the connection by hand keeps one connection for every save in the
                    // scope, instead of one per save within the same transaction.
                    factory.DB.Database.Connection.Open();

                    Pesticide pesticide = factory.DB.Pesticides.Where(p => p.Id == id).FirstOrDefault();
                    if(pesticide != null)
                    {
                        // The loop re-reads Products on each pass and ends only because a removed
                        // and saved product drops out of the collection.
                        while(pesticide.Products.Any())
                        {
                            factory.DB.Products.Remove(pesticide.Products.First());
                            changes += factory.SaveChangesNonTransacted();
                        }

                        factory.DB.Pesticides.Remove(pesticide);
                        changes += factory.SaveChangesNonTransacted();
                    }

                    // Completing the scope commits all the non-transacted saves together. An
                    // exception before this line disposes the scope uncompleted, and every save is
                    // rolled back.
                    scope.Complete();
                }
            }
            return changes;
        }

        // Insects /////////////////////////////////
        public static List<InsectModel> GetInsectsForRecord(int recordId)
        {
            // Returns an empty list when the record has no insects. SeedLot is read through the
            // Report navigation inside the query.
            RecordFactory factory = new RecordFactory();

            return factory.DB.Insects.Where(i => i.Report_Id == recordId).Select(i => new InsectModel()
            {
                Id = i.Id,
                RecordId = i.Report_Id.Value,
                SeedLot = i.Report.seedLot,
                Type = i.type,
                Value = i.value
            }).ToList();
        }

        /// <summary>
        /// Returns null when no insect has this id.
        /// </summary>
        public static InsectModel GetInsect(int id)
        {
            RecordFactory factory = new RecordFactory();

            return factory.DB.Insects.Where(i => i.Id == id).Select(i => new InsectModel()
            {
                Id = i.Id,
                RecordId = i.Report_Id.Value,
                SeedLot = i.Report.seedLot,
                Type = i.type,
                Value = i.value
            }).FirstOrDefault();
        }

        /// <summary>
        /// Inserts or updates one insect observation using the same Id-0-means-new rule as the
        /// other save methods, and returns the SaveChanges count.
        /// </summary>
        public static int SaveInsect(InsectModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool newBug = false;
            int changes = 0;
            Insect bug = null;

            using (factory.DB)
            {
                // A non-zero Id must exist, since bug's fields are set right after.
                if (model.Id != 0)
                    bug = factory.DB.Insects.Where(i => i.Id == model.Id).FirstOrDefault();
                else
                {
                    newBug = true;
                    bug = new Insect();
                    bug.Report_Id = model.RecordId;
                }

                bug.type = model.Type;
                bug.value = model.Value;

                if (newBug)
                    factory.DB.Insects.Add(bug);

                changes = factory.SaveChanges();
            }
            return changes;
        }

        /// <summary>
        /// Returns 0 without saving when the id is not found.
        /// </summary>
        public static int DeleteInsect(int id)
        {
            int changes = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                Insect bug = factory.DB.Insects.Where(i => i.Id == id).FirstOrDefault();
                if (bug != null)
                {
                    factory.DB.Insects.Remove(bug);
                    changes = factory.SaveChanges();
                }
            }
            return changes;
        }

        // Disease /////////////////////////////////
        public static List<DiseaseModel> GetDiseasesForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();

            // A disease with no Value row maps to empty strings and a null DateChecked. When Value
            // exists, its fields pass through as stored, nulls included.
            return factory.DB.Diseases.Where(d => d.Report_Id == recordId).Select(d => new DiseaseModel()
            {
                Id = d.Id,
                RecordId = d.Report_Id.Value,
                SeedLot = d.Report.seedLot,
                Type = d.type,
                DateChecked = d.Value == null ? null : d.Value.dateChecked,
                Counts = d.Value == null ? "" : d.Value.counts,
                Frequency = d.Value == null ? "" : d.Value.frequency,
                LowDrainage = d.Value == null ? "" : d.Value.lowDrainage,
                MachineryArea = d.Value == null ? "" : d.Value.machineryArea,
                MaleBaysWalked = d.Value == null ? "" : d.Value.maleBaysWalked,
                Observed = d.Value == null ? "" : d.Value.observed,
                ObservedInCanopyInField = d.Value == null ? "" : d.Value.observedInCanopyInField,
                ObservedInCanopyOutside = d.Value == null ? "" : d.Value.observedInCanopyOutside,
                OverThreshold = d.Value == null ? "" : d.Value.overThreshold,
                Within30Entrance = d.Value == null ? "" : d.Value.within30Entrance
            }).ToList();
        }

        /// <summary>
        /// Uses the same mapping as GetDiseasesForRecord and returns null when no disease has this
        /// id.
        /// </summary>
        public static DiseaseModel GetDisease(int id)
        {
            RecordFactory factory = new RecordFactory();

            return factory.DB.Diseases.Where(d => d.Id == id).Select(d => new DiseaseModel()
            {
                Id = d.Id,
                RecordId = d.Report_Id.Value,
                SeedLot = d.Report.seedLot,
                Type = d.type,
                DateChecked = d.Value == null ? null : d.Value.dateChecked,
                Counts = d.Value == null ? "" : d.Value.counts,
                Frequency = d.Value == null ? "" : d.Value.frequency,
                LowDrainage = d.Value == null ? "" : d.Value.lowDrainage,
                MachineryArea = d.Value == null ? "" : d.Value.machineryArea,
                MaleBaysWalked = d.Value == null ? "" : d.Value.maleBaysWalked,
                Observed = d.Value == null ? "" : d.Value.observed,
                ObservedInCanopyInField = d.Value == null ? "" : d.Value.observedInCanopyInField,
                ObservedInCanopyOutside = d.Value == null ? "" : d.Value.observedInCanopyOutside,
                OverThreshold = d.Value == null ? "" : d.Value.overThreshold,
                Within30Entrance = d.Value == null ? "" : d.Value.within30Entrance
            }).FirstOrDefault();
        }

        /// <summary>
        /// Saves one disease and its Value row. Every Value field is overwritten from the model, so
        /// blank model fields clear the stored ones.
        /// </summary>
        public static int SaveDisease(DiseaseModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool newDisease = false;
            int changes = 0;
            Disease disease = null;

            using (factory.DB)
            {
                if (model.Id != 0)
                    disease = factory.DB.Diseases.Where(i => i.Id == model.Id).FirstOrDefault();
                else
                {
                    newDisease = true;
                    disease = new Disease();
                    disease.Report_Id = model.RecordId;
                }

                disease.type = model.Type;

                // An existing disease saved without a Value row gets a new one here, so each
                // disease has a Value after any save.
                if (disease.Value == null)
                {
                    disease.Value = new Value();
                }

                disease.Value.counts = model.Counts;
                disease.Value.dateChecked = model.DateChecked;
                disease.Value.frequency = model.Frequency;
                disease.Value.lowDrainage = model.LowDrainage;
                disease.Value.machineryArea = model.MachineryArea;
                disease.Value.maleBaysWalked = model.MaleBaysWalked;
                disease.Value.observed = model.Observed;
                disease.Value.observedInCanopyInField = model.ObservedInCanopyInField;
                disease.Value.observedInCanopyOutside = model.ObservedInCanopyOutside;
                disease.Value.overThreshold = model.OverThreshold;
                disease.Value.within30Entrance = model.Within30Entrance;

                if (newDisease)
                    factory.DB.Diseases.Add(disease);

                changes = factory.SaveChanges();
            }
            return changes;
        }

        /// <summary>
        /// Removes the disease's Value row and then the disease itself in one SaveChanges. Returns
        /// 0 when the id is not found.
        /// </summary>
        public static int DeleteDisease(int id)
        {
            int changes = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                Disease disease = factory.DB.Diseases.Where(d => d.Id == id).FirstOrDefault();
                if (disease != null)
                {
                    if (disease.Value != null)
                    {
                        // Looks up the Value through the value_Id foreign key, so it relies on
                        // value_Id being set whenever the Value navigation is loaded.
                        Value value = factory.DB.Values.Where(v => v.Id == disease.value_Id.Value).FirstOrDefault();
                        if(value != null)
                        {
                            factory.DB.Values.Remove(value);
                            // Clearing the navigation unlinks the removed Value from the disease
                            // before the disease itself is marked for deletion.
                            disease.Value = null;
                        }
                    }

                    factory.DB.Diseases.Remove(disease);
                    changes = factory.SaveChanges();
                }
            }
            return changes;
        }

        // TrackLog /////////////////////////////////
        public static List<TrackLogModel> GetTrackLogsForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();

            // Points is copied as stored, with no parsing. Returns an empty list when the record
            // has no track logs.
            return factory.DB.TrackLogs.Where(tl => tl.Report_Id == recordId).Select(tl => new TrackLogModel()
            {
                Id = tl.Id,
                RecordId = tl.Report_Id.Value,
                SeedLot = tl.Report.seedLot,
                Date = tl.date,
                Scout = tl.scout,
                Points = tl.points
            }).ToList();
        }

        public static TrackLogModel GetTrackLog(int id)
        {
            RecordFactory factory = new RecordFactory();

            // Returns null when no track log has this id.
            return factory.DB.TrackLogs.Where(tl => tl.Id == id).Select(tl => new TrackLogModel()
            {
                Id = tl.Id,
                RecordId = tl.Report_Id.Value,
                SeedLot = tl.Report.seedLot,
                Date = tl.date,
                Scout = tl.scout,
                Points = tl.points
            }).FirstOrDefault();
        }           

        /// <summary>
        /// Inserts or updates one track log, overwriting date, scout and points from the model, and
        /// returns the SaveChanges count.
        /// </summary>
        public static int SaveTrackLog(TrackLogModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool newTrackLog = false;
            int changes = 0;
            TrackLog trackLog = null;

            using (factory.DB)
            {
                if (model.Id != 0)
                    trackLog = factory.DB.TrackLogs.Where(i => i.Id == model.Id).FirstOrDefault();
                else
                {
                    newTrackLog = true;
                    trackLog = new TrackLog();
                    trackLog.Report_Id = model.RecordId;
                }

                trackLog.date = model.Date;
                trackLog.scout = model.Scout;
                trackLog.points = model.Points;

                if (newTrackLog)
                    factory.DB.TrackLogs.Add(trackLog);

                changes = factory.SaveChanges();
            }
            return changes;
        }

        /// <summary>
        /// Returns 0 without saving when the id is not found.
        /// </summary>
        public static int DeleteTrackLog(int id)
        {
            int changes = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                TrackLog trackLog = factory.DB.TrackLogs.Where(tl => tl.Id == id).FirstOrDefault();
                if (trackLog != null)
                {
                    factory.DB.TrackLogs.Remove(trackLog);
                    changes = factory.SaveChanges();
                }
            }
            return changes;
        }

        /// <summary>
        /// The method returns true when another tent (different Id) in the same seed lot already
        /// has exactly the same coordinates string. A new tent with Id 0 is compared against every
        /// tent.
        /// </summary>
        public static bool TentExistsAtCoordinate(TentListItem model)
        {
            bool tentExists = true;

            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                // The query runs in the database, so whether the coordinates comparison ignores
                // case depends on how the database compares strings.
                tentExists = factory.DB.Tents.Any(tent => tent.Id != model.Id && tent.SeedLotId.Equals(model.SeedLotId) && tent.Coordinates.Equals(model.Coordinates));
            }

            return tentExists;
        }

        /// <summary>
        /// Builds the history filter form. Role flags are only ever set to true here, and
        /// selectedList is passed on to choose which of the built columns start selected.
        /// </summary>
        public static HistorySettingsModel GetHistorySettings(System.Security.Principal.IPrincipal user, int recordId, DateTime? startDate = null, DateTime? endDate = null, string message = "", List<int> selectedList = null)
        {
            HistorySettingsModel model = new HistorySettingsModel();

            model.Message = message;
            model.RecordId = recordId;

            if (user.IsInRole("Admin"))
                model.IsAdmin = true;
            if (user.IsInRole("Client"))
                model.IsClient = true;


            // Missing dates default to the last month. A call on 15 March with no dates gives 15
            // February, at the current time of day, through to now.
            model.StartDate = startDate ?? DateTime.Now.AddMonths(-1);
            model.EndDate = endDate ?? DateTime.Now;

            model.SeedLot = GetSeedLotForRecordId(recordId);

            // columns
            model.Columns = ColumnHelper.buildColumns();
            ColumnHelper.selectColumns(model.Columns, selectedList);

            return model;
        }

        /// <summary>
        /// Finds the reports in the header record's seed lot whose creation date falls in the
        /// settings range, then builds display items for them. The header record's seed lot decides
        /// which reports qualify, not the record id itself.
        /// </summary>
        public static HistoryModel GetHistoryFromSettings(HistorySettingsModel settings)
        {
            HistoryModel model = new HistoryModel();

            model.Columns = settings.Columns;
            model.Header = GetRecordEdit(settings.RecordId, null).Record;
            model.RecordId = settings.RecordId;
            model.Records = new List<RecordDisplayItem>();

            // Moves the end to the last tick of the day. An EndDate of 10 March at midnight
            // becomes 10 March 23:59:59.9999999, so the whole end day is included. The settings
            // object is changed in place, so reusing it extends the range again.
            settings.EndDate = settings.EndDate.AddDays(1).AddTicks(-1);
            List<int> recordIds = new List<int>();
            RecordFactory factory = new RecordFactory();
            using (factory.DB)
            {
                recordIds = factory.DB.Reports
                    .Where(r => r.seedLotId == model.Header.SeedLotId && r.createdDate >= settings.StartDate && r.createdDate <= settings.EndDate)
                    .Select(r => r.Id).ToList();
            }

            // An empty id list reaches GetRecordsForIdList when no report in the seed lot falls in
            // the range.
            model.Records = GetRecordsForIdList(recordIds, false);

            return model;
        }

        /// <summary>
        /// Builds the data reports screen with the same one-month default range as the history
        /// settings, the records visible to the user, and the client and category dropdowns.
        /// </summary>
        public static DataReportsModel GetDataReportsModel(System.Security.Principal.IPrincipal user, DateTime? startDate = null, DateTime? endDate = null)
        {
            DataReportsModel model = new DataReportsModel();

            model.StartDate = startDate ?? DateTime.Now.AddMonths(-1);
            model.EndDate = endDate ?? DateTime.Now;

            model.RecordList = GetRecords(user, false).RecordList;

            model.ddlClients = AccountFactory.GetClientsDropdownList(false);
            model.ddlCategories = GetCategoriesForDropdownList();

            return model;
        }
    }
}
