/*
 * Manages the lifecycle of seed-lot reports. It creates a report with all its one-to-one parts and
 * scout links, archives or unarchives every report that shares a seed lot id, and deletes a lot's
 * reports with their child rows inside one transaction scope. It also looks up seed lots,
 * categories and report ownership. Each static method that touches the database creates its own
 * RecordFactory and finishes its query inside a using block over that factory's DB, so calls share
 * no state. Two private helpers add fertilizer N-P-K-S-B strings to soil nutrients, and one builds
 * a sublot model from a lot's latest record.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using System.Web.Mvc;
using Newtonsoft.Json;
using System.Transactions;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
   public partial class RecordFactory : BaseFactory
    {
        /// <summary>
        /// Adds the soil's nutrients to every fertilizer's parsed N-P-K-S-B values. For example,
        /// soil nitrogen 12 with fertilizers "10-20" and "5-0-0-3-1" gives Nitrogen 27, Phosphorus
        /// 20 and Sulphur 3. If an exception escapes, the sums reached so far are returned. For
        /// example, a null fertilizers sequence throws at the foreach, so only the soil values come
        /// back.
        /// </summary>
        private static SoilModel GetNutrientTotals(DataAccess.Soil soil, IEnumerable<DataAccess.Fertilizer> fertilizers)
        {
            // The totals start at 0 and not null, so a null soil or an empty fertilizer list still
            // gives zeros to add to.
            var totals = new SoilModel()
            {
                Title = "Nutrient Totals",
                Nitrogen = 0,
                Phosphorus = 0,
                Potassium = 0,
                Sulphur = 0,
                Boron = 0,
                Other = null
            };
            try
            {
                // Each null soil field counts as 0, so one missing reading does not make the whole
                // total null.
                if (soil != null)
                {
                    totals.Nitrogen = soil.nitrogen ?? 0;
                    totals.Phosphorus = soil.phosphorus ?? 0;
                    totals.Potassium = soil.potassium ?? 0;
                    totals.Sulphur = soil.sulphur ?? 0;
                    totals.Boron = soil.boron ?? 0;
                }
                foreach (DataAccess.Fertilizer fertilizer in fertilizers)
                {
                    // A fertilizer with no N-P-K-S-B adds nothing; the later ones still count.
                    if (fertilizer.npksb == null) continue;
                    // Parsing never throws out of ParseNPKSB. A malformed string only leaves some
                    // parts null, and those are counted as 0 below.
                    SoilModel nutrients = ParseNPKSB(fertilizer.npksb);
                    try
                    {
                        // A part the string leaves out counts as 0, as a null soil field does.
                        totals.Nitrogen = totals.Nitrogen + (nutrients.Nitrogen ?? 0);
                        totals.Phosphorus = totals.Phosphorus + (nutrients.Phosphorus ?? 0);
                        totals.Potassium = totals.Potassium + (nutrients.Potassium ?? 0);
                        totals.Sulphur = totals.Sulphur + (nutrients.Sulphur ?? 0);
                        totals.Boron = totals.Boron + (nutrients.Boron ?? 0);
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return totals;
        }
        /// <summary>
        /// Splits on '-' and fills Nitrogen, Phosphorus, Potassium, Sulphur and Boron in that
        /// order. The first part that is missing or not a number stops parsing, and the later
        /// fields stay null. For example, "10-20-5" sets N=10, P=20 and K=5, then ElementAt(3)
        /// throws and is caught, so S and B stay null. A string with no dash, such as "15", sets
        /// only Nitrogen. A null string throws at Split, before the try.
        /// </summary>
        private static SoilModel ParseNPKSB(string npksbString)
        {
            string[] parts = npksbString.Split('-');
            SoilModel nutrients = new SoilModel();
            try
            {
                nutrients.Nitrogen = double.Parse(parts.ElementAt(0));
                nutrients.Phosphorus = double.Parse(parts.ElementAt(1));
                nutrients.Potassium = double.Parse(parts.ElementAt(2));
                nutrients.Sulphur = double.Parse(parts.ElementAt(3));
                nutrients.Boron = double.Parse(parts.ElementAt(4));
            }
            catch { }
            return nutrients;
        }


        public static List<ca.PriveRen.BraleRix.Common.CategoryListItem> GetCategoryList()
        {
            RecordFactory rf = new RecordFactory();
            List<CategoryListItem> clist = null;
            // The using block disposes the context when it ends. ToList runs the query inside it,
            // so the returned list does not depend on the disposed context.
            using (rf.DB)
            {
                // Sorting by name is done in the query. Only Id and name are projected, so no full
                // category entities are loaded.
                clist = rf.DB.Categories.OrderBy(c => c.name).Select(c => new CategoryListItem()
                {
                    Id = c.Id,
                    Name = c.name
                }).ToList();
            }
            return clist;
        }

        /// <summary>
        /// Wraps the category list for an MVC dropdown. Value is the category name, not its Id, so
        /// a posted selection carries the name. The list is sorted again in memory by Text with the
        /// default string comparer, and that order may differ from the database's ordering.
        /// </summary>
        public static List<SelectListItem> GetCategoriesForDropdownList()
        {
            List<CategoryListItem> clist = GetCategoryList();
            List<SelectListItem> items = new List<SelectListItem>();
            foreach (CategoryListItem c in clist)
            {
                items.Add(new SelectListItem { Text = c.Name, Value = c.Name, Selected = false });
            }
            return items.OrderBy(i => i.Text).ToList();
        }

        /// <summary>
        /// True when at least one report has exactly this seed lot string; false for none. The
        /// query runs and completes before the context is disposed.
        /// </summary>
        public static bool RecordExists(string seedLot)
        {
            RecordFactory rf = new RecordFactory();
            Report duplicate = null;
            using (rf.DB)
            {
                duplicate = rf.DB.Reports.Where(r => r.seedLot == seedLot).FirstOrDefault();
            }
            return duplicate != null;
        }

        /// <summary>
        /// A report counts as owned only when its client is set and that client's UserName matches.
        /// Reports without a client never match.
        /// </summary>
        public static bool UserOwnsReport(int recordId, string userName)
        {
            bool isInReport = false;
            RecordFactory rf = new RecordFactory();
            using (rf.DB)
            {
                // Only the Id is selected. FirstOrDefault yields 0 when nothing matches, so the
                // test against 0 is what turns "no row" into false.
                isInReport = rf.DB.Reports.Where(r => r.Id == recordId && r.client_Id != null && r.Client.UserName == userName).Select(r => r.Id).FirstOrDefault() != 0;
            }
            return isInReport;
        }

        /// <summary>
        /// Builds a new report from the create model and saves it together with one RecordScout
        /// link per scout id. The result is whatever rf.SaveChanges returns for that single save.
        /// model.ScoutIdList must not be null, because the foreach would throw; an empty list
        /// simply adds no links.
        /// </summary>
        public static int SaveRecordCreate(Common.RecordCreateModel model)
        {
            int createRecordResult = 0;
            RecordFactory rf = new RecordFactory(false);
            using (rf.DB)
            {
                // Every one-to-one part is created empty here, including nested ones such as
                // Contact.Address.Mailing and both Honey objects. Adding the report then inserts
                // each of them with it, so later edits find existing rows.
                Report r = new Report();
                r.Contact = new Contact();
                r.Contact.Address = new Address();
                r.Contact.Address.Mailing = new Mailing();
                r.Contact.Address.Physical = new Physical();
                r.LastCanolaCrop = new LastCanolaCrop();
                r.Soil = new Soil();
                r.Soil.Other = new Other();
                r.PlantConfiguration = new PlantConfiguration();
                r.SplitPlantDate = new SplitPlantDate();
                r.SeedBedCondition = new SeedBedCondition();
                r.MoistureCondition = new MoistureCondition();
                r.VolunteerCount = new VolunteerCount();
                r.FParentLineTrim = new FParentLineTrim();
                r.MParentLineTrim = new MParentLineTrim();
                r.Rogueing = new Rogueing();
                r.PollinatorPlacement = new PollinatorPlacement();
                r.PollinatorPlacement.Honey = new Honey();
                r.PollinatorPlacement.Leafcutter = new Leafcutter();
                r.PollinatorRemoval = new PollinatorRemoval();
                r.PollinatorRemoval.Honey = new Honey();
                r.Bin = new Bin();
                r.GrossSeedWeight = new GrossSeedWeight();
                r.Hectar = new Hectar();
                r.Stand = new Stand();

                // The new Guid becomes the lot's seedLotId. The scout links below refer to it, and
                // archive and delete find the lot's reports by it.
                r.seedLotId = Guid.NewGuid();
                r.createdDate = System.DateTime.UtcNow;
                r.seedLot = model.SeedLot;
                r.growerName = model.GrowerName;
                r.farmName = model.FarmName;
                r.landLocation = model.LandLocation;
                r.contractNumber = model.ContractNumber;
                r.variety = model.Variety;
                r.fParentLineCode = model.ParentLineCodeFemale;
                r.mParentLineCode = model.ParentLineCodeMale;
                r.fParentLotNum = model.ParentLotNumFemale;
                r.mParentLotNum = model.ParentLotNumMale;
                r.fGeneticPurity = model.GeneticPurityFemale;
                r.mGeneticPurity = model.GeneticPurityMale;
                r.productionType = model.ProductionType;
                r.client_Id = model.ClientId;
                r.category_Id = model.CategoryId;
                r.region = model.Region;
                r.Hectar.contractedHA = model.ContractedHectares;
                r.Stand.target = model.TargetStand;
                // The links are keyed by the new seedLotId, not by the report's Id. That Id is not
                // known until the save.
                foreach (int scoutId in model.ScoutIdList)
                {
                    RecordScout rs = new RecordScout { SeedLotId = r.seedLotId, Scout_Id = scoutId };
                    rf.DB.RecordScouts.Add(rs);
                }

                rf.DB.Reports.Add(r);
                createRecordResult = rf.SaveChanges();

            }
            return createRecordResult;
        }

        /// <summary>
        /// Method to archive a record
        /// </summary>
        /// <param name="seedLotId">seed lot id of the record</param>
        /// <returns></returns>
        public static int ArchiveRecord(Guid seedLotId)
        {
            int archiveResult = 0;
            RecordFactory rf = new RecordFactory(false);
            using (rf.DB)
            {
                var records = rf.DB.Reports.Where(r => r.seedLotId == seedLotId);
                foreach (var record in records)
                {
                    record.isArchived = true;
                }
                archiveResult = rf.DB.SaveChanges();
            }
            return archiveResult;
        }

        /// <summary>
        /// Method to unarchive a record
        /// </summary>
        /// <param name="seedLotId">seed lot id of the record</param>
        public static int UnArchiveRecord(Guid seedLotId)
        {
            int unArchiveResult = 0;
            RecordFactory rf = new RecordFactory(false);
            using (rf.DB)
            {
                var records = rf.DB.Reports.Where(r => r.seedLotId == seedLotId);
                foreach (var record in records)
                {
                    record.isArchived = false;
                }
                unArchiveResult = rf.DB.SaveChanges();
            }
            return unArchiveResult;
        }

        /// <summary>
        /// Deletes every report with this seed lot id and all rows hanging off it. Each report is
        /// saved separately, and the returned value is the sum of those saves. All saves run inside
        /// one new TransactionScope, so an exception before Complete rolls back the reports already
        /// saved.
        /// </summary>
        public static int DeleteRecord(Guid seedLotId)
        {
            int deleteRecordResult = 0;
            RecordFactory rf = new RecordFactory(false);
            using (rf.DB)
            {
                using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.RequiresNew, new System.TimeSpan(0)))
                {
                    // The connection is opened once, inside the scope. The per-report saves below
                    // then reuse this one enlisted connection instead of each opening their own.
                    rf.DB.Database.Connection.Open();


                    IQueryable<Report> reportQ = rf.DB.Reports.Where(r => r.seedLotId == seedLotId); //should only return 1 really

                    bool removedRog = false;

                    // ToList loads the reports first, so the navigation loads and removals inside
                    // the loop run after this query's reader has closed.
                    foreach (Report r in reportQ.ToList())
                    {

                        // Each Remove drops the row from r.DrawingLines through relationship
                        // fixup, so First moves on and the loop ends. A foreach over the
                        // collection would fail because the collection changes under it. The same
                        // pattern is used for each collection below.
                        while (r.DrawingLines.Any())
                        {
                            rf.DB.DrawingLines.Remove(r.DrawingLines.First());
                        }

                        while (r.TrackLogs.Any())
                        {
                            rf.DB.TrackLogs.Remove(r.TrackLogs.First());
                        }

                        while (r.Diseases.Any())
                        {
                            rf.DB.Diseases.Remove(r.Diseases.First());
                        }

                        while (r.Fertilizers.Any())
                        {
                            rf.DB.Fertilizers.Remove(r.Fertilizers.First());
                        }

                        while (r.Insects.Any())
                        {
                            rf.DB.Insects.Remove(r.Insects.First());
                        }

                        // Points are removed before their Isolations, and Products before their
                        // Pesticides, so child rows are deleted ahead of the parents they
                        // reference. Only the inner Points collection changes during this foreach.
                        foreach (Isolation iso in r.Isolations)
                        {
                            while (iso.Points.Any())
                            {
                                rf.DB.Points.Remove(iso.Points.First());
                            }
                        }
                        
                        while (r.Isolations.Any())
                        {
                            rf.DB.Isolations.Remove(r.Isolations.First());
                        }

                        foreach (Pesticide pest in r.Pesticides)
                        {
                            while (pest.Products.Any())
                            {
                                rf.DB.Products.Remove(pest.Products.First());
                            }
                        }

                        while (r.Pesticides.Any())
                        {
                            rf.DB.Pesticides.Remove(r.Pesticides.First());
                        }

                        while (r.Placemarks.Any())
                        {
                            rf.DB.Placemarks.Remove(r.Placemarks.First());
                        }

                        while (r.PreWeeds.Any())
                        {
                            rf.DB.PreWeeds.Remove(r.PreWeeds.First());
                        }

                        while (r.Rotations.Any())
                        {
                            rf.DB.Rotations.Remove(r.Rotations.First());
                        }

                        while (r.Weeds.Any())
                        {
                            rf.DB.Weeds.Remove(r.Weeds.First());
                        }

                        // The list-helper deletes find their rows by the seed lot of r.Id, which
                        // every report here shares, so one pass clears the lot's rogueing, tent and
                        // herbicide drift rows.
                        if (!removedRog)
                        {
                            removedRog = true;
                            
                            // These helpers receive this context, so their deletions go into the
                            // same save as the rest of this report.
                            RogueingOTListHelper.DeleteAllFromRecord(r.Id, rf.DB);
                            RogueingVCListHelper.DeleteAllFromRecord(r.Id, rf.DB);
                            RogueingWeedListHelper.DeleteAllFromRecord(r.Id, rf.DB);
                            TentListHelper.DeleteAllFromRecord(r.Id, rf.DB);
                            HerbicideDriftListHelper.DeleteAllFromRecord(r.Id, rf.DB);
                        }

                        // Unlike the parts below, Hectar has no null check. Every report deleted
                        // here must have one, as SaveRecordCreate always creates.
                        rf.DB.Hectars.Remove(r.Hectar);

                        // Nested parts are removed innermost first: Mailing and Physical, then
                        // Address, then Contact. The same order applies below to Soil.Other before
                        // Soil, and to the pollinator Honey and Leafcutter before their owners.
                        if (r.Contact != null)
                        {
                            if (r.Contact.Address != null)
                            {
                                if (r.Contact.Address.Mailing != null)
                                {
                                    rf.DB.Mailings.Remove(r.Contact.Address.Mailing);
                                }

                                if (r.Contact.Address.Physical != null)
                                {
                                    rf.DB.Physicals.Remove(r.Contact.Address.Physical);
                                }

                                rf.DB.Addresses.Remove(r.Contact.Address);
                            }

                            rf.DB.Contacts.Remove(r.Contact);
                        }

                        if (r.LastCanolaCrop != null)
                        {
                            rf.DB.LastCanolaCrops.Remove(r.LastCanolaCrop);
                        }

                        if (r.Soil != null)
                        {
                            if (r.Soil.Other != null)
                            {
                                rf.DB.Other.Remove(r.Soil.Other);
                            }

                            rf.DB.Soils.Remove(r.Soil);
                        }

                        if (r.PlantConfiguration != null)
                            rf.DB.PlantConfigurations.Remove(r.PlantConfiguration);

                        if (r.SplitPlantDate != null)
                            rf.DB.SplitPlantDates.Remove(r.SplitPlantDate);

                        if (r.SeedBedCondition != null)
                            rf.DB.SeedBedConditions.Remove(r.SeedBedCondition);

                        if (r.MoistureCondition != null)
                            rf.DB.MoistureConditions.Remove(r.MoistureCondition);

                        if (r.Stand != null)
                            rf.DB.Stands.Remove(r.Stand);

                        if (r.VolunteerCount != null)
                            rf.DB.VolunteerCounts.Remove(r.VolunteerCount);

                        if (r.FParentLineTrim != null)
                            rf.DB.FParentLineTrims.Remove(r.FParentLineTrim);

                        if (r.MParentLineTrim != null)
                            rf.DB.MParentLineTrims.Remove(r.MParentLineTrim);

                        if (r.Rogueing != null)
                            rf.DB.Rogueings.Remove(r.Rogueing);

                        if (r.PollinatorPlacement != null)
                        {
                            if (r.PollinatorPlacement.Honey != null)
                            {
                                rf.DB.Honeys.Remove(r.PollinatorPlacement.Honey);
                            }

                            if (r.PollinatorPlacement.Leafcutter != null)
                            {
                                rf.DB.Leafcutters.Remove(r.PollinatorPlacement.Leafcutter);
                            }

                            rf.DB.PollinatorPlacements.Remove(r.PollinatorPlacement);
                        }

                        if (r.PollinatorRemoval != null)
                        {
                            if (r.PollinatorRemoval.Honey != null)
                            {
                                rf.DB.Honeys.Remove(r.PollinatorRemoval.Honey);
                            }

                            rf.DB.PollinatorRemovals.Remove(r.PollinatorRemoval);
                        }

                        if (r.Bin != null)
                            rf.DB.Bins.Remove(r.Bin);

                        if (r.GrossSeedWeight != null)
                            rf.DB.GrossSeedWeights.Remove(r.GrossSeedWeight);

                        // The report goes last, after every row that refers to it or that it owns.
                        rf.DB.Reports.Remove(r);

                        // One save per report, so the sum counts every entry deleted across all
                        // matching reports.
                        deleteRecordResult += rf.SaveChangesNonTransacted(); //doesn't use the standard transaction from this factory's database connection
                    }

                    // Only reached when every report saved without throwing. Leaving the scope
                    // without this call rolls the whole deletion back.
                    transaction.Complete();
                }
            }
            return deleteRecordResult;
        }


        /// <summary>
        /// Returns the seed lot of one report. When no report has this Id or its seedLot is null,
        /// the result is "" rather than null.
        /// </summary>
        public static string GetSeedLotForRecordId(int recordId)
        {
            RecordFactory rf = new RecordFactory();
            string seedLot = "";
            using (rf.DB)
            {
                
                seedLot = rf.DB.Reports.Where(r => r.Id == recordId).Select(r => r.seedLot).FirstOrDefault() ?? "";
               
            }
            return seedLot;
        }

        /// <summary>
        /// Gets a list of seedlots for a list of report records we pass in
        /// </summary>
        /// <param name="recordIds"></param>
        /// <returns></returns>
        public static List<string> GetSeedLotsForRecordIds(List<int> recordIds)
        {
            // Each id is looked up with its own factory and query. The list keeps the input order,
            // and ids that are not found give "" in their slot.
            List<string> seedlotList = new List<string>(recordIds.Count);

            foreach (int recordId in recordIds)
            {
                seedlotList.Add(GetSeedLotForRecordId(recordId));
            }

            return seedlotList;
        }

        /// <summary>
        /// Returns Guid.Empty when no report has this Id, because FirstOrDefault on a Guid
        /// projection gives its default value.
        /// </summary>
        public static Guid GetSeedLotIdForRecordId(int recordId)
        {
            RecordFactory rf = new RecordFactory();
            Guid seedLotId = System.Guid.Empty;
            using (rf.DB)
            {
                seedLotId = rf.DB.Reports.Where(r => r.Id == recordId).Select(r => r.seedLotId).FirstOrDefault();
            }
            return seedLotId;
        }

        /// <summary>
        /// Runs on the caller's factory and must be called while that factory's DB is still open,
        /// as GetRecordCreateSublot does. It returns the first latest-record entry for the lot, or
        /// null.
        /// </summary>
        private RecordListItem GetLatestRecordForSeedlot(Guid seedLotId)
        {
            return LatestRecordList().Where(r => r.SeedLotId == seedLotId).FirstOrDefault();
        }


        /// <summary>
        /// Used by RecordCreateSublot view to prepopulate model data
        /// </summary>
        /// <param name="seedLotId"></param>
        /// <returns>the Model, prepopulated if a record for the seed lot was found</returns>
        public static RecordCreateSublotModel GetRecordCreateSublot(Guid seedLotId)
        {
            RecordFactory rf = new RecordFactory();
            var model = new RecordCreateSublotModel();
            RecordListItem report = null;
            using (rf.DB)
            {
                // The lookup happens inside the using block, so the context is still alive while
                // LatestRecordList runs.
                report = rf.GetLatestRecordForSeedlot(seedLotId);
            }

            // When no record is found, the model is returned empty, and its SeedLotId keeps its
            // default value.
            if (report != null)
            {
                // Both names derive from the latest record's seed lot. For example, "L1234" yields
                // SeedLot "L1234-A" and SubLot "L1234-B", both keeping the original lot's id.
                model.SeedLot = report.SeedLot + "-A";
                model.SubLot = report.SeedLot + "-B";
                model.SeedLotId = seedLotId;
            }

            return model;
        }
    }
}
