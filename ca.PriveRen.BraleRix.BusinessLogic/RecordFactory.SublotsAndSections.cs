/*
 * Creates a sublot from a seedlot's latest record, and reads, saves and deletes a record's child
 * rows: rotations, isolations, pre-weeds, weeds and fertilizers, plus reads of pesticides with
 * their products. Each public method builds its own RecordFactory and works through its DB
 * context. The write methods and the pesticide readers wrap that context in a using block and
 * produce their result inside it. Readers turn rows into models carrying the owning record's id
 * and seedLot, and savers treat a model Id of 0 as an insert and any other Id as an update of the
 * loaded row. Sublot creation posts a JSON copy of the record first, and only then changes the
 * local context.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Json;
using ca.PriveRen.BraleRix.Common.Service;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Data = ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class RecordFactory : BaseFactory
    {
        #region record sublots

        /// <summary>
        /// Returns 0 when the reply to the sublot post starts with "Error occurred on insert"; in
        /// that case the scouts are not copied and the parent is not renamed. Otherwise it returns
        /// what factory.SaveChanges reports. The sublot record is sent only through
        /// PostRecordsForDeviceId, while SaveChanges covers the copied scout links and the parent's
        /// new seedLot name.
        /// </summary>
        public static int CreateSublot(RecordCreateSublotModel model)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory();
            using (factory.DB)
            {
                // The latest record for the parent seedlot supplies the record id to copy and the
                // SeedLotId that the sublot stores as its parentSeedLotId.
                var record = factory.GetLatestRecordForSeedlot(model.SeedLotId);

                // save the new sublot seedlot
                var newSubLotId = Guid.NewGuid();
                // rec is the loaded record itself, changed in place: it takes the name from
                // model.SubLot, a fresh Guid as seedLotId and the parent's SeedLotId, so the JSON
                // built below describes the new sublot rather than the parent.
                var rec = factory.GetDBRecord(record.RecordId, true);
                rec.seedLot = model.SubLot;
                rec.seedLotId = newSubLotId;
                rec.parentSeedLotId = record.SeedLotId;

                // The single record is wrapped in a GetData with status "OK". FixSublot runs the
                // record's rogueing, tent and herbicide drift entries through the sublot
                // formatters before it is serialized.
                GetData data = new GetData();
                data.reports = JsonConverter.FormatReportForJson(new List<Data.Report>() { rec });
                data.reports = FixSublot(data.reports);
                data.status = "OK";
                var json = JsonConverter.Serialize(data);
                // The reply string decides the rest, and only a reply not starting with the insert
                // error text leads to local changes. Detaching rec at that point keeps the sublot
                // values written onto it from being saved back over the original record by the
                // SaveChanges call at the end. When the post fails nothing is saved, so rec is
                // simply left attached.
                var post = PostRecordsForDeviceId("", json);

                // detach the sublot record
                if(!post.StartsWith("Error occurred on insert"))
                {
                    ((IObjectContextAdapter)factory.DB).ObjectContext.Detach(rec);

                    // Scout links are copied from model.SeedLotId onto the new sublot id. They are
                    // only added to the context here and are written by the SaveChanges below,
                    // together with the parent change.
                    factory.CopyScoutsToSublot(model.SeedLotId, newSubLotId);

                    // update the parent record
                    var parentRecord = factory.GetDBRecord(record.RecordId, false);
                    // The parent is loaded again, this time with the false flag, and renamed to
                    // model.SeedLot, so the parent and the sublot end up with the names given in
                    // model.SeedLot and model.SubLot.
                    parentRecord.seedLot = model.SeedLot;

                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        /// <summary>
        /// Edits each report in place and adds the same instances to a new list in the same order,
        /// so the caller's objects and the returned list share state. Four lists go through
        /// FormatRecordsForSubLot and herbicideDrift goes through FormatRecordForSublot. An empty
        /// input list gives an empty result.
        /// </summary>
        private static List<Report> FixSublot(List<Report> reports)
        {
            List<Report> fixedReports = new List<Report>();
            foreach(var r in reports)
            {
                r.rogueingOT = RecordFactory.RogueingOTListHelper.FormatRecordsForSubLot(r.rogueingOT);
                r.rogueingVolunteerCanola = RecordFactory.RogueingVCListHelper.FormatRecordsForSubLot(r.rogueingVolunteerCanola);
                r.rogueingWeed = RecordFactory.RogueingWeedListHelper.FormatRecordsForSubLot(r.rogueingWeed);
                r.tents = RecordFactory.TentListHelper.FormatRecordsForSubLot(r.tents);
                r.herbicideDrift = RecordFactory.HerbicideDriftListHelper.FormatRecordForSublot(r.herbicideDrift);
                fixedReports.Add(r);
            }

            return fixedReports;
        }

        /// <summary>
        /// Queues one new RecordScout pointing at subLotId for each scout linked to seedLotId, with
        /// only SeedLotId and Scout_Id set. Nothing is saved here, so the caller must call
        /// SaveChanges on the same factory. The query reads the database when the loop starts, so
        /// links added inside the loop are not yet stored and are not picked up again.
        /// </summary>
        private void CopyScoutsToSublot(Guid seedLotId, Guid subLotId)
        {
            var scouts = DB.RecordScouts.Where(r => r.SeedLotId == seedLotId);
            foreach(var s in scouts)
            {
                DB.RecordScouts.Add(new Data.RecordScout()
                {
                    SeedLotId = subLotId,
                    Scout_Id = s.Scout_Id,
                });
            }
        }
        #endregion record sublots

        #region rotations

        /// <summary>
        /// The projection runs in the database query, so only the listed columns are read. Every
        /// matched row has Report_Id equal to recordId, so Report_Id.Value has a value here. A
        /// record with no rotations gives an empty list.
        /// </summary>
        public static List<RotationModel> GetRotationsForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Rotations.Where(r => r.Report_Id == recordId)
                             .Select(r => new RotationModel
                             {
                                 Id = r.Id,
                                 RecordId = r.Report_Id.Value,
                                 SeedLot = r.Report.seedLot,
                                 Year = r.year,
                                 CropType = r.type
                             }).ToList();
        }

        /// <summary>
        /// Returns null when no rotation has the id; otherwise it maps the single row the same way
        /// as GetRotationsForRecord.
        /// </summary>
        public static RotationModel GetRotation(int id)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Rotations.Where(r => r.Id == id)
                             .Select(r => new RotationModel
                             {
                                 Id = r.Id,
                                 RecordId = r.Report_Id.Value,
                                 SeedLot = r.Report.seedLot,
                                 Year = r.year,
                                 CropType = r.type
                             }).FirstOrDefault();
        }

        /// <summary>
        /// An Id of 0 inserts a new rotation under model.RecordId. Any other Id loads that row and
        /// overwrites only its year and type, leaving its Report_Id as it is. For example, Id 0
        /// with RecordId 12 adds a row owned by record 12, while Id 5 with RecordId 12 changes row
        /// 5 but never moves it to record 12.
        /// </summary>
        public static int SaveRotation(RotationModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool isNew = false;
            int results = 0;
            Data.Rotation d = null;
            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    d = factory.DB.Rotations.Where(r => r.Id == model.Id).FirstOrDefault();
                }
                else
                {
                    isNew = true;
                    d = new Data.Rotation();
                    d.Report_Id = model.RecordId;
                }

                d.year = model.Year;
                d.type = model.CropType;

                // Only the new entity needs Add. The row loaded for an update is already tracked
                // by the context, so SaveChanges picks up its changed fields.
                if(isNew)
                {
                    factory.DB.Rotations.Add(d);
                }

                results = factory.SaveChanges();
            }

            return results;
        }

        /// <summary>
        /// Returns 0 and writes nothing when no rotation has the id; otherwise it returns what
        /// SaveChanges reports for the removal.
        /// </summary>
        public static int DeleteRotation(int id)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                var d = factory.DB.Rotations.Where(r => r.Id == id).FirstOrDefault();
                if(d != null)
                {
                    factory.DB.Rotations.Remove(d);
                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        #endregion rotations

        #region isolation

        /// <summary>
        /// Follows the same query-side projection as the rotation readers, with fieldSizeHA exposed
        /// as FieldSize.
        /// </summary>
        public static List<IsolationModel> GetIsolationsForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Isolations.Where(i => i.Report_Id == recordId)
                             .Select(i => new IsolationModel
                             {
                                 Id = i.Id,
                                 RecordId = i.Report_Id.Value,
                                 SeedLot = i.Report.seedLot,
                                 Confirmed = i.confirmed,
                                 CropType = i.cropType,
                                 FieldSize = i.fieldSizeHA,
                                 ProductionType = i.productionType,
                                 Trait = i.trait
                             }).ToList();
        }

        public static IsolationModel GetIsolation(int id)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Isolations.Where(i => i.Id == id)
                             .Select(i => new IsolationModel
                             {
                                 Id = i.Id,
                                 RecordId = i.Report_Id.Value,
                                 SeedLot = i.Report.seedLot,
                                 Confirmed = i.confirmed,
                                 CropType = i.cropType,
                                 FieldSize = i.fieldSizeHA,
                                 ProductionType = i.productionType,
                                 Trait = i.trait
                             }).FirstOrDefault();
        }

        /// <summary>
        /// Uses the same insert-or-update rule as SaveRotation. Id 0 creates a row under
        /// model.RecordId, and other ids update the five isolation fields of the loaded row without
        /// changing its record.
        /// </summary>
        public static int SaveIsolation(IsolationModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool isNew = false;
            int results = 0;
            Data.Isolation d = null;
            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    d = factory.DB.Isolations.Where(i => i.Id == model.Id).FirstOrDefault();
                }
                else
                {
                    isNew = true;
                    d = new Data.Isolation();
                    d.Report_Id = model.RecordId;
                }

                d.confirmed = model.Confirmed;
                d.cropType = model.CropType;
                d.fieldSizeHA = model.FieldSize;
                d.productionType = model.ProductionType;
                d.trait = model.Trait;

                if (isNew)
                {
                    factory.DB.Isolations.Add(d);
                }

                results = factory.SaveChanges();
            }

            return results;
        }

        /// <summary>
        /// Removes the isolation's points before the isolation itself, and saves both in one
        /// SaveChanges, so no point rows are left referring to a deleted isolation. Returns 0 when
        /// the id is unknown.
        /// </summary>
        public static int DeleteIsolation(int id)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                var d = factory.DB.Isolations.Where(i => i.Id == id).FirstOrDefault();
                if (d != null)
                {
                    if(d.Points != null && d.Points.Count > 0)
                    {
                        // The loop relies on each Remove also taking the point out of d.Points.
                        // That is what moves First() on to the next point and lets Any() turn
                        // false.
                        while(d.Points.Any())
                        {
                            factory.DB.Points.Remove(d.Points.First());
                        }
                    }
                    factory.DB.Isolations.Remove(d);
                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        #endregion isolation

        #region weed
        
        #region preweed

        /// <summary>
        /// Pre-weeds and weeds share WeedModel, so a returned model does not say which table it
        /// came from. The caller must send it back to the matching save or delete method.
        /// </summary>
        public static List<WeedModel> GetPreWeedsForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.PreWeeds.Where(w => w.Report_Id == recordId)
                             .Select(w => new WeedModel
                             {
                                 Id = w.Id,
                                 RecordId = w.Report_Id.Value,
                                 SeedLot = w.Report.seedLot,
                                 Type = w.type,
                                 Frequency = w.frequency
                             }).ToList();
        }

        public static WeedModel GetPreWeed(int id)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.PreWeeds.Where(w => w.Id == id)
                             .Select(w => new WeedModel
                             {
                                 Id = w.Id,
                                 RecordId = w.Report_Id.Value,
                                 SeedLot = w.Report.seedLot,
                                 Type = w.type,
                                 Frequency = w.frequency
                             }).FirstOrDefault();
        }

        /// <summary>
        /// Id 0 adds a pre-weed under model.RecordId; other ids overwrite type and frequency on the
        /// loaded row.
        /// </summary>
        public static int SavePreWeed(WeedModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool isNew = false;
            int results = 0;
            Data.PreWeed d = null;
            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    d = factory.DB.PreWeeds.Where(w => w.Id == model.Id).FirstOrDefault();
                }
                else
                {
                    isNew = true;
                    d = new Data.PreWeed();
                    d.Report_Id = model.RecordId;
                }

                d.type = model.Type;
                d.frequency = model.Frequency;

                if (isNew)
                {
                    factory.DB.PreWeeds.Add(d);
                }

                results = factory.SaveChanges();
            }

            return results;
        }

        public static int DeletePreWeed(int id)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                var d = factory.DB.PreWeeds.Where(w => w.Id == id).FirstOrDefault();
                if (d != null)
                {
                    factory.DB.PreWeeds.Remove(d);
                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        #endregion preweed

        /// <summary>
        /// Reads the Weeds table, not PreWeeds, using the same mapping as GetPreWeedsForRecord.
        /// </summary>
        public static List<WeedModel> GetWeedsForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Weeds.Where(w => w.Report_Id == recordId)
                             .Select(w => new WeedModel
                             {
                                 Id = w.Id,
                                 RecordId = w.Report_Id.Value,
                                 SeedLot = w.Report.seedLot,
                                 Type = w.type,
                                 Frequency = w.frequency
                             }).ToList();
        }

        public static WeedModel GetWeed(int id)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Weeds.Where(w => w.Id == id)
                             .Select(w => new WeedModel
                             {
                                 Id = w.Id,
                                 RecordId = w.Report_Id.Value,
                                 SeedLot = w.Report.seedLot,
                                 Type = w.type,
                                 Frequency = w.frequency
                             }).FirstOrDefault();
        }

        /// <summary>
        /// Applies the same rule as SavePreWeed to the Weeds table.
        /// </summary>
        public static int SaveWeed(WeedModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool isNew = false;
            int results = 0;
            Data.Weed d = null;
            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    d = factory.DB.Weeds.Where(w => w.Id == model.Id).FirstOrDefault();
                }
                else
                {
                    isNew = true;
                    d = new Data.Weed();
                    d.Report_Id = model.RecordId;
                }

                d.type = model.Type;
                d.frequency = model.Frequency;

                if (isNew)
                {
                    factory.DB.Weeds.Add(d);
                }

                results = factory.SaveChanges();
            }

            return results;
        }

        public static int DeleteWeed(int id)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                var d = factory.DB.Weeds.Where(w => w.Id == id).FirstOrDefault();
                if (d != null)
                {
                    factory.DB.Weeds.Remove(d);
                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        #endregion weed

        #region fertilizer

        /// <summary>
        /// The fertilizer's date column comes back as ApplicationDate and npksb as NPKSB.
        /// </summary>
        public static List<FertilizerModel> GetFertilizersForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Fertilizers.Where(f => f.Report_Id == recordId)
                             .Select(f => new FertilizerModel
                             {
                                 Id = f.Id,
                                 RecordId = f.Report_Id.Value,
                                 SeedLot = f.Report.seedLot,
                                 ApplicationDate = f.date,
                                 Method = f.method,
                                 NPKSB = f.npksb
                             }).ToList();
        }

        public static FertilizerModel GetFertilizer(int id)
        {
            RecordFactory factory = new RecordFactory();
            return factory.DB.Fertilizers.Where(f => f.Id == id)
                             .Select(f => new FertilizerModel
                             {
                                 Id = f.Id,
                                 RecordId = f.Report_Id.Value,
                                 SeedLot = f.Report.seedLot,
                                 ApplicationDate = f.date,
                                 Method = f.method,
                                 NPKSB = f.npksb
                             }).FirstOrDefault();
        }

        /// <summary>
        /// Id 0 adds a fertilizer under model.RecordId; other ids overwrite method, npksb and date
        /// on the loaded row.
        /// </summary>
        public static int SaveFertilizer(FertilizerModel model)
        {
            RecordFactory factory = new RecordFactory(false);
            bool isNew = false;
            int results = 0;
            Data.Fertilizer d = null;
            using (factory.DB)
            {
                if (model.Id != 0)
                {
                    d = factory.DB.Fertilizers.Where(f => f.Id == model.Id).FirstOrDefault();
                }
                else
                {
                    isNew = true;
                    d = new Data.Fertilizer();
                    d.Report_Id = model.RecordId;
                }

                d.method = model.Method;
                d.npksb = model.NPKSB;
                d.date = model.ApplicationDate;

                if (isNew)
                {
                    factory.DB.Fertilizers.Add(d);
                }

                results = factory.SaveChanges();
            }

            return results;
        }

        public static int DeleteFertilizer(int id)
        {
            int results = 0;
            RecordFactory factory = new RecordFactory(false);
            using (factory.DB)
            {
                var d = factory.DB.Fertilizers.Where(f => f.Id == id).FirstOrDefault();
                if (d != null)
                {
                    factory.DB.Fertilizers.Remove(d);
                    results = factory.SaveChanges();
                }
            }

            return results;
        }

        #endregion fertilizer

        #region pesticide

        /// <summary>
        /// Unlike the other readers, rows are loaded as entities with Products included and then
        /// mapped in memory by GetPesticideModel. The mapping runs inside the using block, while
        /// the context is still open, because the model also reads each row's Report.
        /// </summary>
        public static List<PesticideModel> GetPesticidesForRecord(int recordId)
        {
            RecordFactory factory = new RecordFactory();
            List<PesticideModel> results = new List<PesticideModel>();
            using (factory.DB)
            {
                var pesticides = factory.DB.Pesticides.Include("Products").Where(p => p.Report_Id == recordId).ToList();
                foreach (var p in pesticides)
                {
                    results.Add(GetPesticideModel(p));
                }
            }

            return results;
        }

        /// <summary>
        /// Returns null when no pesticide has the id.
        /// </summary>
        public static PesticideModel GetPesticide(int id)
        {
            RecordFactory factory = new RecordFactory();
            PesticideModel pesticide = null;
            using (factory.DB)
            {
                var p = factory.DB.Pesticides.Include("Products").Where(ps => ps.Id == id).FirstOrDefault();
                if (p != null)
                {
                    pesticide = GetPesticideModel(p);
                }
            }

            return pesticide;
        }

        /// <summary>
        /// Copies the pesticide's own fields and maps each of its products to a ProductModel.
        /// Report_Id.Value is read in memory here, so the row needs a Report_Id. Rows from
        /// GetPesticidesForRecord always have one, because they were matched on it.
        /// </summary>
        private static PesticideModel GetPesticideModel(Data.Pesticide p)
        {
            return new PesticideModel()
                    {
                        Id = p.Id,
                        RecordId = p.Report_Id.Value,
                        SeedLot = p.Report.seedLot,
                        Date = p.date,
                        Delivery = p.delivery,
                        WaterRate = p.waterRate,
                        Products = p.Products.Select(ps => new ProductModel
                        {
                            Id = ps.Id,
                            ApplicationRate = ps.applicationRate,
                            Name = ps.name,
                            Type = ps.type
                        }).ToList()
                    };
        }

        #endregion pesticide
    }
}
