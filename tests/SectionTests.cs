/*
 * Tests RecordFactory's section methods on seed-lot records against the live database. Each test
 * makes a fresh record, saves child rows through a model whose RecordId links them, and reads them
 * back both per record and by id. Updates pass only the row Id, and deletes are checked by their
 * returned count and by dependent rows (points, products, disease values) going with the parent.
 * The list-item tests use the static list helpers, which key items by the report's seedLotId but
 * are queried by report id. One test also shows that a list save on a caller's context leaves the
 * write to that caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    // The sections and list items of one seed-lot record, each through RecordFactory against the database.
    public class SectionTests
    {
        /// <summary>
        /// Each call makes a new record with its own unique lot, client and category. Every
        /// per-record list therefore starts empty, and the tests can use Single without meeting
        /// rows from other tests.
        /// </summary>
        private static ca.PriveRen.BraleRix.DataAccess.Report NewLot()
        {
            string lot = TestData.Unique("lot");
            return TestData.NewRecord(lot, TestData.NewClient(TestData.Unique("client")), TestData.NewCategory(TestData.Unique("cat")));
        }

        [Fact]
        public void RotationsAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // A save with RecordId and no Id inserts a new row and returns 1.
            Assert.Equal(1, RecordFactory.SaveRotation(new RotationModel { RecordId = rec.Id, Year = 2019, CropType = "Wheat" }));
            Assert.Equal(1, RecordFactory.SaveRotation(new RotationModel { RecordId = rec.Id, Year = 2020, CropType = "Barley" }));
            var list = RecordFactory.GetRotationsForRecord(rec.Id);
            Assert.Equal(new[] { "Barley", "Wheat" }, list.Select(r => r.CropType).OrderBy(t => t));
            // Each rotation read back carries the seedLot of its record.
            Assert.All(list, r => Assert.Equal(rec.seedLot, r.SeedLot));

            int id = list.Single(r => r.CropType == "Wheat").Id;
            // The update by Id alone, with no RecordId, changes year and crop, and the row still
            // belongs to the same record afterwards, so the update does not clear the link.
            Assert.Equal(1, RecordFactory.SaveRotation(new RotationModel { Id = id, Year = 2018, CropType = "Oats" }));
            var one = RecordFactory.GetRotation(id);
            Assert.Equal(2018, one.Year);
            Assert.Equal("Oats", one.CropType);
            Assert.Equal(rec.Id, one.RecordId);

            // Delete returns 1, the row is gone by id, and only the other rotation remains on the
            // record.
            Assert.Equal(1, RecordFactory.DeleteRotation(id));
            Assert.Null(RecordFactory.GetRotation(id));
            Assert.Equal("Barley", RecordFactory.GetRotationsForRecord(rec.Id).Single().CropType);
        }

        [Fact]
        public void IsolationsAreSavedUpdatedAndDeletedWithTheirPoints()
        {
            var rec = NewLot();
            RecordFactory.SaveIsolation(new IsolationModel { RecordId = rec.Id, Confirmed = true, CropType = "Canola", FieldSize = 30, ProductionType = "Hybrid", Trait = "RR" });
            RecordFactory.SaveIsolation(new IsolationModel { RecordId = rec.Id, Confirmed = false, CropType = "Wheat", FieldSize = 10, ProductionType = "Open", Trait = "" });
            var list = RecordFactory.GetIsolationsForRecord(rec.Id);
            Assert.Equal(2, list.Count);

            int id = list.Single(i => i.CropType == "Canola").Id;
            // Every field is set again here: Confirmed goes from true to false, and FieldSize and
            // Trait change, as the reads below confirm.
            Assert.Equal(1, RecordFactory.SaveIsolation(new IsolationModel { Id = id, Confirmed = false, CropType = "Canola", FieldSize = 35, ProductionType = "Hybrid", Trait = "LL" }));
            var one = RecordFactory.GetIsolation(id);
            Assert.False(one.Confirmed);
            Assert.Equal(35, one.FieldSize);
            Assert.Equal("LL", one.Trait);

            // Points are written only by the device post; add two here so the delete must take them too.
            using (var db = new BraleRixEntities())
            {
                db.Points.Add(new Point { Isolation_Id = id, latitude = 50.1, longitude = -104.2 });
                db.Points.Add(new Point { Isolation_Id = id, latitude = 50.2, longitude = -104.3 });
                db.SaveChanges();
            }
            // Returns 3, the isolation plus its two points. The last check shows the points are
            // deleted rather than left pointing at a missing isolation.
            Assert.Equal(3, RecordFactory.DeleteIsolation(id));
            Assert.Null(RecordFactory.GetIsolation(id));
            Assert.Equal("Wheat", RecordFactory.GetIsolationsForRecord(rec.Id).Single().CropType);
            using (var db = new BraleRixEntities())
            {
                Assert.False(db.Points.Any(p => p.Isolation_Id == id));
            }
        }

        [Fact]
        public void PreSeasonWeedsAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // Pre-season and in-season weeds share WeedModel but are stored apart, so saving
            // pre-season ones leaves GetWeedsForRecord empty.
            RecordFactory.SavePreWeed(new WeedModel { RecordId = rec.Id, Type = "Kochia", Frequency = "Low" });
            RecordFactory.SavePreWeed(new WeedModel { RecordId = rec.Id, Type = "Thistle", Frequency = "High" });
            var list = RecordFactory.GetPreWeedsForRecord(rec.Id);
            Assert.Equal(new[] { "Kochia", "Thistle" }, list.Select(w => w.Type).OrderBy(t => t));
            Assert.Empty(RecordFactory.GetWeedsForRecord(rec.Id));

            int id = list.Single(w => w.Type == "Kochia").Id;
            // Update by Id, here changing only the frequency.
            Assert.Equal(1, RecordFactory.SavePreWeed(new WeedModel { Id = id, Type = "Kochia", Frequency = "Medium" }));
            Assert.Equal("Medium", RecordFactory.GetPreWeed(id).Frequency);

            Assert.Equal(1, RecordFactory.DeletePreWeed(id));
            Assert.Null(RecordFactory.GetPreWeed(id));
            Assert.Equal("Thistle", RecordFactory.GetPreWeedsForRecord(rec.Id).Single().Type);
        }

        [Fact]
        public void WeedsAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // The mirror of the pre-season test: in-season weeds never show up in
            // GetPreWeedsForRecord.
            RecordFactory.SaveWeed(new WeedModel { RecordId = rec.Id, Type = "Wild Oats", Frequency = "Low" });
            RecordFactory.SaveWeed(new WeedModel { RecordId = rec.Id, Type = "Cleavers", Frequency = "High" });
            var list = RecordFactory.GetWeedsForRecord(rec.Id);
            Assert.Equal(new[] { "Cleavers", "Wild Oats" }, list.Select(w => w.Type).OrderBy(t => t));
            Assert.Empty(RecordFactory.GetPreWeedsForRecord(rec.Id));

            int id = list.Single(w => w.Type == "Cleavers").Id;
            Assert.Equal(1, RecordFactory.SaveWeed(new WeedModel { Id = id, Type = "Cleavers", Frequency = "Medium" }));
            Assert.Equal("Medium", RecordFactory.GetWeed(id).Frequency);

            Assert.Equal(1, RecordFactory.DeleteWeed(id));
            Assert.Null(RecordFactory.GetWeed(id));
            Assert.Equal("Wild Oats", RecordFactory.GetWeedsForRecord(rec.Id).Single().Type);
        }

        [Fact]
        public void FertilizersAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // NPKSB is kept as the dash-separated string it was given, and it reads back unchanged
            // after the update below.
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = rec.Id, ApplicationDate = "2020-05-01", Method = "Banded", NPKSB = "10-5-0-0-0" });
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = rec.Id, ApplicationDate = "2020-06-01", Method = "Broadcast", NPKSB = "5-0-0-0-0" });
            var list = RecordFactory.GetFertilizersForRecord(rec.Id);
            Assert.Equal(new[] { "Banded", "Broadcast" }, list.Select(f => f.Method).OrderBy(m => m));

            int id = list.Single(f => f.Method == "Banded").Id;
            // One update changes application date, method and NPKSB together on the same row.
            Assert.Equal(1, RecordFactory.SaveFertilizer(new FertilizerModel { Id = id, ApplicationDate = "2020-05-02", Method = "Side", NPKSB = "11-52-0-0-0" }));
            var one = RecordFactory.GetFertilizer(id);
            Assert.Equal("2020-05-02", one.ApplicationDate);
            Assert.Equal("Side", one.Method);
            Assert.Equal("11-52-0-0-0", one.NPKSB);

            Assert.Equal(1, RecordFactory.DeleteFertilizer(id));
            Assert.Null(RecordFactory.GetFertilizer(id));
            Assert.Equal("Broadcast", RecordFactory.GetFertilizersForRecord(rec.Id).Single().Method);
        }

        [Fact]
        public void NutrientTotalsAddSoilAndEveryFertilizer()
        {
            var rec = NewLot();
            // The soil test row is written by the record edit; set its values directly here.
            using (var db = new BraleRixEntities())
            {
                // Soil is reached through the record's navigation property, so the record made by
                // NewLot already has a soil row to set.
                var soil = db.Reports.Single(r => r.Id == rec.Id).Soil;
                soil.nitrogen = 20; soil.phosphorus = 1; soil.potassium = 2; soil.sulphur = 3; soil.boron = 4;
                db.SaveChanges();
            }
            // Worked totals in N, P, K, S, B order: soil 20,1,2,3,4 plus 10-5-1-2-3, 5-0-0-0-0.5
            // and 1-2-3 gives nitrogen 20+10+5+1 = 36, phosphorus 1+5+0+2 = 8, potassium 2+1+0+3 =
            // 6, sulphur 3+2+0 = 5 and boron 4+3+0.5 = 7.5.
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = rec.Id, Method = "Banded", NPKSB = "10-5-1-2-3" });
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = rec.Id, Method = "Broadcast", NPKSB = "5-0-0-0-0.5" });
            // An N-P-K string without sulphur and boron adds its three parts.
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = rec.Id, Method = "Seed-placed", NPKSB = "1-2-3" });

            // Totals are built both when one record is read and when records are read by an id
            // list. The loop checks that both give the same title and sums.
            var viaRecord = RecordFactory.GetRecord(rec.Id).Record.SoilNutrientTotals;
            var viaList = RecordFactory.GetRecordsForIdList(new List<int> { rec.Id }).Single().SoilNutrientTotals;
            foreach (var totals in new[] { viaRecord, viaList })
            {
                Assert.Equal("Nutrient Totals", totals.Title);
                // The totals are nullable doubles, so the expected array is typed double? to
                // compare element by element.
                Assert.Equal(new double?[] { 36, 8, 6, 5, 7.5 }, new[] { totals.Nitrogen, totals.Phosphorus, totals.Potassium, totals.Sulphur, totals.Boron });
            }
        }

        [Fact]
        public void PesticidesAreSavedWithProductsAddedChangedAndRemovedThenDeleted()
        {
            var rec = NewLot();
            // The first pesticide has two real products and two blank form rows, one with a
            // whitespace name and empty type and one all null. The second pesticide has an empty
            // product list.
            RecordFactory.SavePesticide(new PesticideModel
            {
                RecordId = rec.Id, Date = "2020-06-10", Delivery = "Ground", WaterRate = 50,
                Products = new List<ProductModel>
                {
                    new ProductModel { Name = "Liberty", Type = "Herbicide", ApplicationRate = 1.35 },
                    new ProductModel { Name = "Matador", Type = "Insecticide", ApplicationRate = 0.034 },
                    new ProductModel { Name = " ", Type = "", ApplicationRate = null },
                    new ProductModel { Name = null, Type = null, ApplicationRate = null }
                }
            });
            // A pesticide with no products is still saved.
            RecordFactory.SavePesticide(new PesticideModel { RecordId = rec.Id, Date = "2020-07-01", Delivery = "Air", Products = new List<ProductModel>() });
            var list = RecordFactory.GetPesticidesForRecord(rec.Id);
            Assert.Equal(new[] { "Air", "Ground" }, list.Select(p => p.Delivery).OrderBy(d => d));

            // The blank form rows are skipped.
            var saved = list.Single(p => p.Delivery == "Ground");
            // Only the two named products come back.
            Assert.Equal(new[] { "Liberty", "Matador" }, saved.Products.Select(p => p.Name).OrderBy(n => n));

            var liberty = saved.Products.Single(p => p.Name == "Liberty");
            var matador = saved.Products.Single(p => p.Name == "Matador");
            // The update keeps the first product with a new rate, drops the second and adds a
            // third with no Id, so a single save must update, delete and insert.
            liberty.ApplicationRate = 1.5;
            saved.WaterRate = 60;
            saved.Products = new List<ProductModel> { liberty, new ProductModel { Name = "Lance", Type = "Fungicide", ApplicationRate = 0.5 } };
            RecordFactory.SavePesticide(saved);

            var updated = RecordFactory.GetPesticide(saved.Id);
            Assert.Equal(60, updated.WaterRate);
            Assert.Equal(new[] { "Lance", "Liberty" }, updated.Products.Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(1.5, updated.Products.Single(p => p.Name == "Liberty").ApplicationRate);
            // The kept product has the same Id, so it was updated in place rather than replaced.
            Assert.Equal(liberty.Id, updated.Products.Single(p => p.Name == "Liberty").Id);
            using (var db = new BraleRixEntities())
            {
                // The product left out of the model is deleted, not just unlinked.
                Assert.False(db.Products.Any(p => p.Id == matador.Id));
            }

            var productIds = updated.Products.Select(p => p.Id).ToList();
            // Returns 3 here: the pesticide and its two remaining products, which the final check
            // shows are gone from the product table.
            Assert.Equal(3, RecordFactory.DeletePesticide(saved.Id));
            Assert.Null(RecordFactory.GetPesticide(saved.Id));
            Assert.Equal("Air", RecordFactory.GetPesticidesForRecord(rec.Id).Single().Delivery);
            using (var db = new BraleRixEntities())
            {
                Assert.False(db.Products.Any(p => productIds.Contains(p.Id)));
            }
        }

        [Fact]
        public void InsectsAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // Value is a string, so counts are saved and compared as text.
            RecordFactory.SaveInsect(new InsectModel { RecordId = rec.Id, Type = "Flea Beetle", Value = "10" });
            RecordFactory.SaveInsect(new InsectModel { RecordId = rec.Id, Type = "Lygus", Value = "3" });
            var list = RecordFactory.GetInsectsForRecord(rec.Id);
            Assert.Equal(new[] { "Flea Beetle", "Lygus" }, list.Select(i => i.Type).OrderBy(t => t));

            int id = list.Single(i => i.Type == "Lygus").Id;
            Assert.Equal(1, RecordFactory.SaveInsect(new InsectModel { Id = id, Type = "Lygus", Value = "7" }));
            Assert.Equal("7", RecordFactory.GetInsect(id).Value);

            Assert.Equal(1, RecordFactory.DeleteInsect(id));
            Assert.Null(RecordFactory.GetInsect(id));
            Assert.Equal("Flea Beetle", RecordFactory.GetInsectsForRecord(rec.Id).Single().Type);
        }

        [Fact]
        public void DiseasesAreSavedWithTheirValuesUpdatedAndDeleted()
        {
            var rec = NewLot();
            // The first disease sets every value field. The second sets only type and date, so a
            // save also works with the other fields left unset.
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = rec.Id, Type = "Blackleg", DateChecked = "2020-07-15", Counts = "4", Frequency = "Low", LowDrainage = "No", MachineryArea = "Yes", MaleBaysWalked = "3", Observed = "Yes", ObservedInCanopyInField = "In", ObservedInCanopyOutside = "Out", OverThreshold = "No", Within30Entrance = "Yes" });
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = rec.Id, Type = "Sclerotinia", DateChecked = "2020-07-20" });
            var list = RecordFactory.GetDiseasesForRecord(rec.Id);
            Assert.Equal(new[] { "Blackleg", "Sclerotinia" }, list.Select(d => d.Type).OrderBy(t => t));

            int id = list.Single(d => d.Type == "Blackleg").Id;
            var one = RecordFactory.GetDisease(id);
            // DateChecked is stored and read back (it was once never written).
            Assert.Equal("2020-07-15", one.DateChecked);
            // The ten value fields are compared as one array, in the order the model lists them.
            Assert.Equal(new[] { "4", "Low", "No", "Yes", "3", "Yes", "In", "Out", "No", "Yes" },
                new[] { one.Counts, one.Frequency, one.LowDrainage, one.MachineryArea, one.MaleBaysWalked, one.Observed, one.ObservedInCanopyInField, one.ObservedInCanopyOutside, one.OverThreshold, one.Within30Entrance });

            // Saving the model that was read back, which carries its Id, updates date and count on
            // the same disease.
            one.DateChecked = "2020-08-01";
            one.Counts = "9";
            RecordFactory.SaveDisease(one);
            var updated = RecordFactory.GetDisease(id);
            Assert.Equal("2020-08-01", updated.DateChecked);
            Assert.Equal("9", updated.Counts);

            int valueId;
            using (var db = new BraleRixEntities())
            {
                // The value fields live in a separate Value row linked by value_Id. Its id is
                // taken before the delete so the check below can look for it.
                valueId = db.Diseases.Single(d => d.Id == id).value_Id.Value;
            }
            // Returns 2: the disease and its Value row.
            Assert.Equal(2, RecordFactory.DeleteDisease(id));
            Assert.Null(RecordFactory.GetDisease(id));
            Assert.Equal("Sclerotinia", RecordFactory.GetDiseasesForRecord(rec.Id).Single().Type);
            using (var db = new BraleRixEntities())
            {
                Assert.False(db.Values.Any(v => v.Id == valueId));
            }
        }

        [Fact]
        public void TrackLogsAreSavedUpdatedAndDeleted()
        {
            var rec = NewLot();
            // Points is a plain coordinate string, stored and read back as given.
            RecordFactory.SaveTrackLog(new TrackLogModel { RecordId = rec.Id, Date = "2020-06-01", Scout = "Ann", Points = "50.1,-104.2" });
            RecordFactory.SaveTrackLog(new TrackLogModel { RecordId = rec.Id, Date = "2020-06-02", Scout = "Bob", Points = "50.2,-104.3" });
            var list = RecordFactory.GetTrackLogsForRecord(rec.Id);
            Assert.Equal(new[] { "Ann", "Bob" }, list.Select(t => t.Scout).OrderBy(s => s));

            int id = list.Single(t => t.Scout == "Ann").Id;
            // Update by Id replaces the date and the points.
            Assert.Equal(1, RecordFactory.SaveTrackLog(new TrackLogModel { Id = id, Date = "2020-06-03", Scout = "Ann", Points = "50.5,-104.5" }));
            var one = RecordFactory.GetTrackLog(id);
            Assert.Equal("2020-06-03", one.Date);
            Assert.Equal("50.5,-104.5", one.Points);

            // Delete returns 1 and leaves the other log on the record.
            Assert.Equal(1, RecordFactory.DeleteTrackLog(id));
            Assert.Null(RecordFactory.GetTrackLog(id));
            Assert.Equal("Bob", RecordFactory.GetTrackLogsForRecord(rec.Id).Single().Scout);
        }

        [Fact]
        public void ListItemsLiveThroughTheGenericHelperAndTentsCheckTheirCoordinates()
        {
            var rec = NewLot();
            var other = NewLot();
            // TentListHelper is a static helper shared by every test. Reads go by report id, and
            // single lookups and deletes go by the item's Guid.
            var helper = RecordFactory.TentListHelper;
            var a = new TentListItem { Id = Guid.NewGuid(), SeedLotId = rec.seedLotId, HistoryDate = DateTime.UtcNow, Coordinates = "50.1,-104.2", Variety = "V1", GrossHarvestWeight = 12.5 };
            var b = new TentListItem { Id = Guid.NewGuid(), SeedLotId = rec.seedLotId, HistoryDate = DateTime.UtcNow, Coordinates = "50.3,-104.4", Variety = "V2" };
            Assert.Equal(1, helper.Save(a));
            Assert.Equal(1, helper.Save(b));
            // A tent on a second lot at the same coordinates, used to show that reads and the
            // coordinate check stay within one lot.
            helper.Save(new TentListItem { Id = Guid.NewGuid(), SeedLotId = other.seedLotId, HistoryDate = DateTime.UtcNow, Coordinates = "50.1,-104.2" });

            // Items belong to the lot, found through the report's seed lot id.
            Assert.Equal(new[] { "V1", "V2" }, helper.GetRecords(rec.Id).Select(t => t.Variety).OrderBy(v => v));
            // GetRecord returns one of the record's items with no fixed choice, so the check only
            // asks that it is one of the two.
            Assert.Contains(helper.GetRecord(rec.Id).Id, new[] { a.Id, b.Id });
            Assert.Equal(12.5, helper.GetById(a.Id).GrossHarvestWeight);
            // An unknown Guid gives an item whose Id is Guid.Empty rather than null.
            Assert.Equal(Guid.Empty, helper.GetById(Guid.NewGuid()).Id);

            // Another tent of the same lot at those coordinates exists; the tent itself and other lots don't count.
            Assert.True(RecordFactory.TentExistsAtCoordinate(new TentListItem { Id = Guid.NewGuid(), SeedLotId = rec.seedLotId, Coordinates = "50.1,-104.2" }));
            Assert.False(RecordFactory.TentExistsAtCoordinate(new TentListItem { Id = a.Id, SeedLotId = rec.seedLotId, Coordinates = "50.1,-104.2" }));
            Assert.False(RecordFactory.TentExistsAtCoordinate(new TentListItem { Id = Guid.NewGuid(), SeedLotId = rec.seedLotId, Coordinates = "49.0,-100.0" }));

            a.Variety = "V1b";
            // Saving an item whose Id already exists updates it and returns 1.
            Assert.Equal(1, helper.Save(a));
            Assert.Equal("V1b", helper.GetById(a.Id).Variety);

            // Delete returns 1 for a present item and 0 when the same id is deleted again.
            Assert.Equal(1, helper.Delete(b.Id));
            Assert.Equal(0, helper.Delete(b.Id));
            Assert.Equal(a.Id, helper.GetRecords(rec.Id).Single().Id);
            helper.Save(b);
            // Returns 1 here. The checks after it show this record's tents are emptied, the other
            // lot keeps its tent, and GetRecord now gives an item with Id Guid.Empty.
            Assert.Equal(1, helper.DeleteAllFromRecord(rec.Id));
            Assert.Empty(helper.GetRecords(rec.Id));
            Assert.Single(helper.GetRecords(other.Id));
            Assert.Equal(Guid.Empty, helper.GetRecord(rec.Id).Id);

            // New tents saved without an id each get their own row.
            var first = NewLot();
            var second = NewLot();
            // Neither item sets Id, so both start from Guid.Empty, yet each save returns 1 and
            // lands on its own lot.
            Assert.Equal(1, helper.Save(new TentListItem { SeedLotId = first.seedLotId, HistoryDate = DateTime.UtcNow, Variety = "N1" }));
            Assert.Equal(1, helper.Save(new TentListItem { SeedLotId = second.seedLotId, HistoryDate = DateTime.UtcNow, Variety = "N2" }));
            Assert.Equal("N1", helper.GetRecords(first.Id).Single().Variety);
            Assert.Equal("N2", helper.GetRecords(second.Id).Single().Variety);

            // On the caller's context a list save only stages; nothing the caller staged is written until the caller saves.
            var n1 = helper.GetRecords(first.Id).Single();
            string category = TestData.Unique("cat");
            // The false-constructed factory exposes its context as DB_Debug. The using block
            // disposes it without any SaveChanges call.
            var caller = new RecordFactory(false);
            using (caller.DB_Debug)
            {
                // The category is only a marker: if the list save flushed the context, this
                // category would be written too.
                caller.DB_Debug.Categories.Add(new Category { name = category });
                var report = caller.DB_Debug.Reports.Find(first.Id);
                // This Save overload takes Tent entities together with the tracked report and the
                // caller's context, instead of list items.
                helper.Save(new List<Tent> { new Tent { Id = n1.Id, SeedLotId = first.seedLotId, HistoryDate = DateTime.UtcNow, Variety = "N1b" } }, report, caller.DB_Debug);
            }
            // After disposal the tent keeps its old variety and the marker category is absent.
            Assert.Equal("N1", helper.GetRecords(first.Id).Single().Variety);
            Assert.DoesNotContain(category, RecordFactory.GetCategoryList().Select(c => c.Name));
        }

        [Fact]
        public void EachOtherListTypeIsStoredReadAndClearedInItsOwnTable()
        {
            var rec = NewLot();
            // All five items share one seed lot and history time, so each helper reading by this
            // record's id finds exactly its own item.
            Guid lot = rec.seedLotId;
            DateTime now = DateTime.UtcNow;
            var ot = new RogueingOTListItem { Id = Guid.NewGuid(), SeedLotId = lot, HistoryDate = now, ParentType = "Male", FertileOT = 3, Distance = 1.5 };
            var vc = new RogueingVolunteerCanolaListItem { Id = Guid.NewGuid(), SeedLotId = lot, HistoryDate = now, Location = "In Field", VolunteerCount = 4, IsolationDistance = 100 };
            var weed = new RogueingWeedListItem { Id = Guid.NewGuid(), SeedLotId = lot, HistoryDate = now, WeedObserved = "Kochia", IsolationDistance = 50 };
            var drift = new HerbicideDriftListItem { Id = Guid.NewGuid(), SeedLotId = lot, HistoryDate = now, HerbicideName = "2,4-D", TotalBaysAffected = 2 };
            var photo = new PhotoListItem { Id = Guid.NewGuid(), SeedLotId = lot, HistoryDate = now, Caption = "Bays", Deleted = false, ClientVisible = true };
            // Each helper writes its own table and returns 1 for the item saved.
            Assert.Equal(1, RecordFactory.RogueingOTListHelper.Save(ot));
            Assert.Equal(1, RecordFactory.RogueingVCListHelper.Save(vc));
            Assert.Equal(1, RecordFactory.RogueingWeedListHelper.Save(weed));
            Assert.Equal(1, RecordFactory.HerbicideDriftListHelper.Save(drift));
            Assert.Equal(1, RecordFactory.PhotoListHelper.Save(photo));

            // One field of each type is read back, through GetRecords, GetById or GetRecord, to
            // show the fields map through the helper.
            Assert.Equal(3, RecordFactory.RogueingOTListHelper.GetRecords(rec.Id).Single().FertileOT);
            Assert.Equal("Male", RecordFactory.RogueingOTListHelper.GetById(ot.Id).ParentType);
            Assert.Equal(4, RecordFactory.RogueingVCListHelper.GetRecords(rec.Id).Single().VolunteerCount);
            Assert.Equal("Kochia", RecordFactory.RogueingWeedListHelper.GetRecords(rec.Id).Single().WeedObserved);
            Assert.Equal("2,4-D", RecordFactory.HerbicideDriftListHelper.GetRecord(rec.Id).HerbicideName);
            Assert.True(RecordFactory.PhotoListHelper.GetRecords(rec.Id).Single().ClientVisible);

            RecordFactory.RogueingOTListHelper.DeleteAllFromRecord(rec.Id);
            RecordFactory.RogueingVCListHelper.DeleteAllFromRecord(rec.Id);
            RecordFactory.RogueingWeedListHelper.DeleteAllFromRecord(rec.Id);
            RecordFactory.HerbicideDriftListHelper.DeleteAllFromRecord(rec.Id);
            RecordFactory.PhotoListHelper.DeleteAllFromRecord(rec.Id);
            // The empty checks show that each DeleteAllFromRecord cleared its own table for this
            // record.
            Assert.Empty(RecordFactory.RogueingOTListHelper.GetRecords(rec.Id));
            Assert.Empty(RecordFactory.RogueingVCListHelper.GetRecords(rec.Id));
            Assert.Empty(RecordFactory.RogueingWeedListHelper.GetRecords(rec.Id));
            Assert.Empty(RecordFactory.HerbicideDriftListHelper.GetRecords(rec.Id));
            Assert.Empty(RecordFactory.PhotoListHelper.GetRecords(rec.Id));
        }
    }
}
