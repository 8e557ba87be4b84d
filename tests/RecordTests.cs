/*
 * Tests RecordFactory's reads and writes of seed-lot records against the shared database. NewLot
 * builds a lot with a fresh client and category through TestData. AddLaterReport inserts a newer
 * report of the same lot straight through BraleRixEntities, and AddSections fills every section
 * and list item through the factory's own saves. Most tests combine these helpers, call one
 * factory method and compare its model, or read tables back directly. The assertions hold that a
 * lot's newest report by createdDate stands for the lot in lists and active ids. Archiving,
 * restoring, the edit list and deleting act on all of the lot's reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Transactions;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class RecordTests
    {
        /// <summary>
        /// Admin-role principal; GetRecords and GetRecordEdit report IsAdmin for it.
        /// </summary>
        private static readonly IPrincipal Admin = new GenericPrincipal(new GenericIdentity("admin"), new[] { "Admin" });

        // A lot of a new client and category, with the given scouts.
        private static Report NewLot(out string clientName, params int[] scoutIds)
        {
            // The client name comes back to the caller; tests reuse it as the identity name of a
            // Client principal.
            clientName = TestData.Unique("client");
            // Any scout ids go straight to TestData.NewRecord; with none, the lot has no scouts.
            return TestData.NewRecord(TestData.Unique("lot"), TestData.NewClient(clientName), TestData.NewCategory(TestData.Unique("cat")), scoutIds);
        }

        // A later report of the same lot, as a device post would add it.
        private static int AddLaterReport(Report first, string variety, int minutes)
        {
            using (var db = new BraleRixEntities())
            {
                // createdDate is now plus the given minutes, so a positive value makes this report
                // newer than TestData's. seedLotId, seedLot, client and category are copied so it
                // belongs to the same lot, and it gets a new Hectar row of its own.
                var r = new Report { seedLotId = first.seedLotId, seedLot = first.seedLot, createdDate = DateTime.UtcNow.AddMinutes(minutes), variety = variety, client_Id = first.client_Id, category_Id = first.category_Id, Hectar = new Hectar() };
                db.Reports.Add(r);
                db.SaveChanges();
                // After SaveChanges the generated Id is set on r, and callers compare it with ids
                // the factory returns.
                return r.Id;
            }
        }

        private static int NewScout()
        {
            string device = TestData.Unique("dev");
            // The name is built from the unique device id, so it is unique as well.
            return TestData.NewScout(device, "Scout " + device);
        }

        [Fact]
        public void SaveRecordCreateStoresTheLotWithItsScouts()
        {
            int s1 = NewScout(), s2 = NewScout();
            int clientId = TestData.NewClient(TestData.Unique("client")), catId = TestData.NewCategory(TestData.Unique("cat"));
            string lot = TestData.Unique("lot");
            // Checked before and after, so RecordExists turns true only because of this save.
            Assert.False(RecordFactory.RecordExists(lot));

            Assert.True(RecordFactory.SaveRecordCreate(new RecordCreateModel
            {
                SeedLot = lot, GrowerName = "G", FarmName = "F", LandLocation = "NW-1", ContractNumber = "C7", Variety = "V",
                ParentLineCodeFemale = "PF", ParentLineCodeMale = "PM", ParentLotNumFemale = "LF", ParentLotNumMale = "LM",
                GeneticPurityFemale = 99.5, GeneticPurityMale = 98.5, ProductionType = "Hybrid", ClientId = clientId, CategoryId = catId,
                Region = "North", ContractedHectares = 12.5, TargetStand = "8", ScoutIdList = new List<int> { s1, s2 }
            }) > 0);

            Assert.True(RecordFactory.RecordExists(lot));
            int id;
            // The new report's Id is read from the table by its unique seedLot; the save's return
            // value is only checked to be positive.
            using (var db = new BraleRixEntities()) { id = db.Reports.Single(r => r.seedLot == lot).Id; }
            var rec = RecordFactory.GetRecord(id).Record;
            // A sample of header fields from both the female and male parent sides, read back
            // through GetRecord.
            Assert.Equal(new[] { "C7", "North", "Hybrid", "PF", "LM", "8" }, new[] { rec.ContractNumber, rec.Region, rec.ProductionType, rec.ParentLineCodeFemale, rec.ParentLotNumMale, rec.TargetStand });
            Assert.Equal(12.5, rec.ContractedHectares);
            // Both scouts stay attached; sorted because the order is not asserted.
            Assert.Equal(new[] { s1, s2 }, rec.ScoutIdList.OrderBy(s => s));
        }

        [Fact]
        public void GetRecordsShowsNewestReportPerLotAndAClientOnlyItsOwn()
        {
            string mine, other;
            var a = NewLot(out mine);
            var b = NewLot(out other);
            // Lot a now holds two reports, the later one five minutes newer.
            int newest = AddLaterReport(a, "Newer", 5);
            var lots = new[] { a.seedLotId, b.seedLotId };

            var admin = RecordFactory.GetRecords(Admin);
            Assert.True(admin.IsAdmin);
            // Other tests' lots are in the list, so rows are narrowed to the two made here.
            var rows = admin.RecordList.Where(r => lots.Contains(r.SeedLotId)).ToList();
            Assert.Equal(2, rows.Count);
            // Lot a appears once, under its newest report's id.
            Assert.Equal(newest, rows.Single(r => r.SeedLotId == a.seedLotId).RecordId);

            // The identity name is lot a's client name, and the Client role makes IsClient true.
            var client = RecordFactory.GetRecords(new GenericPrincipal(new GenericIdentity(mine), new[] { "Client" }));
            Assert.True(client.IsClient);
            // The client sees only its own lot, once, by the newest report; lot b of the other
            // client is left out.
            Assert.Equal(new[] { newest }, client.RecordList.Select(r => r.RecordId));
            Assert.All(client.RecordList, r => Assert.Equal(mine, r.ClientName));
        }

        [Fact]
        public void ArchivedLotsMoveToTheArchivedListAndBackOnRestore()
        {
            string c;
            var a = NewLot(out c);
            int later = AddLaterReport(a, "Later", 5);
            var b = NewLot(out c);

            // Returns 2, the number of reports lot a holds after AddLaterReport.
            Assert.Equal(2, RecordFactory.ArchiveRecord(a.seedLotId));
            Assert.DoesNotContain(RecordFactory.GetRecords(Admin).RecordList, r => r.SeedLotId == a.seedLotId);
            // With true, GetRecords lists archived lots instead, still showing each lot's newest
            // report.
            Assert.Equal(later, RecordFactory.GetRecords(Admin, true).RecordList.Single(r => r.SeedLotId == a.seedLotId).RecordId);
            // The archived lot leaves GetActiveReportIds, while lot b's only report stays.
            Assert.DoesNotContain(later, RecordFactory.GetActiveReportIds());
            Assert.Contains(b.Id, RecordFactory.GetActiveReportIds());

            // Restoring also reports 2 and moves the lot from the archived list back to the active
            // one.
            Assert.Equal(2, RecordFactory.UnArchiveRecord(a.seedLotId));
            Assert.Contains(RecordFactory.GetRecords(Admin).RecordList, r => r.RecordId == later);
            Assert.DoesNotContain(RecordFactory.GetRecords(Admin, true).RecordList, r => r.SeedLotId == a.seedLotId);
        }

        [Fact]
        public void GetActiveReportIdsGivesTheNewestReportOfEachLot()
        {
            string c;
            var a = NewLot(out c);
            var b = NewLot(out c);
            int newest = AddLaterReport(a, "Newer", 5);

            // Lot a is represented only by its newer report, lot b by its single report.
            var ids = RecordFactory.GetActiveReportIds();
            Assert.Contains(newest, ids);
            Assert.Contains(b.Id, ids);
            Assert.DoesNotContain(a.Id, ids);
        }

        [Fact]
        public void UserOwnsReportOnlyForTheLotsClient()
        {
            string mine, other;
            var a = NewLot(out mine);
            NewLot(out other);

            // Ownership follows the lot's client name: its own client owns the report and the
            // other client does not.
            Assert.True(RecordFactory.UserOwnsReport(a.Id, mine));
            Assert.False(RecordFactory.UserOwnsReport(a.Id, other));
        }

        // A read-only factory's writes stay out of the caller's transaction; a writing factory's roll back with it.
        [Fact]
        public void OnlyAWritingFactoryEnlistsInTheCallersTransaction()
        {
            string readOnlyName = TestData.Unique("cat"), writingName = TestData.Unique("cat");
            // The scope is disposed without Complete, so everything enlisted in it is rolled back
            // when the using block ends.
            using (new TransactionScope())
            {
                // Built without arguments, in contrast to the writing factory below built with
                // false; DB_Debug gives the test each factory's Categories set.
                var readOnly = new RecordFactory();
                readOnly.DB_Debug.Categories.Add(new Category { name = readOnlyName });
                readOnly.SaveChangesNonTransacted();
                var writing = new RecordFactory(false);
                writing.DB_Debug.Categories.Add(new Category { name = writingName });
                writing.SaveChangesNonTransacted();
            }
            // Read after the scope ends: only the read-only factory's category survived the
            // rollback.
            var names = RecordFactory.GetCategoryList().Select(c => c.Name).ToList();
            Assert.Contains(readOnlyName, names);
            Assert.DoesNotContain(writingName, names);
        }

        [Fact]
        public void CategoriesAreListedByName()
        {
            string prefix = TestData.Unique("cat");
            // z is made before m, so an id or creation order would give z, m; the expected m, z
            // shows the list is sorted by name.
            int z = TestData.NewCategory(prefix + "-z"), m = TestData.NewCategory(prefix + "-m");

            var list = RecordFactory.GetCategoryList().Where(cl => cl.Name.StartsWith(prefix)).ToList();
            Assert.Equal(new[] { m, z }, list.Select(cl => cl.Id));
            // Items are filtered by Text and compared by Value, which holds the full category
            // name.
            var dropdown = RecordFactory.GetCategoriesForDropdownList().Where(i => i.Text.StartsWith(prefix)).ToList();
            Assert.Equal(new[] { prefix + "-m", prefix + "-z" }, dropdown.Select(i => i.Value));
        }

        [Fact]
        public void SeedLotLookupsByRecordId()
        {
            string c;
            var a = NewLot(out c);
            var b = NewLot(out c);

            Assert.Equal(a.seedLot, RecordFactory.GetSeedLotForRecordId(a.Id));
            // The result follows the input order, and an id with no report gives an empty string
            // in its place instead of being dropped.
            Assert.Equal(new[] { b.seedLot, "", a.seedLot }, RecordFactory.GetSeedLotsForRecordIds(new List<int> { b.Id, -1, a.Id }));
            Assert.Equal(b.seedLotId, RecordFactory.GetSeedLotIdForRecordId(b.Id));
            // An unknown record id gives Guid.Empty.
            Assert.Equal(Guid.Empty, RecordFactory.GetSeedLotIdForRecordId(-1));
        }

        // Fills every list section and list item of a lot through the factory's own saves.
        private static void AddSections(Report r)
        {
            // Years are saved oldest first, so reading them back as 2021, 2019 shows the read
            // sorts them.
            foreach (int year in new[] { 2019, 2021 })
                RecordFactory.SaveRotation(new RotationModel { RecordId = r.Id, Year = year, CropType = "Wheat " + year });
            RecordFactory.SaveIsolation(new IsolationModel { RecordId = r.Id, Confirmed = true, CropType = "Canola", FieldSize = 30, ProductionType = "Commercial", Trait = "RR" });
            RecordFactory.SavePreWeed(new WeedModel { RecordId = r.Id, Type = "Kochia", Frequency = "Low" });
            RecordFactory.SaveWeed(new WeedModel { RecordId = r.Id, Type = "Wild oat", Frequency = "High" });
            // NPKSB strings read nitrogen-phosphorus-potassium-sulphur-boron; together the two
            // fertilizers give 15, 5, 2, 1, 0.
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = r.Id, ApplicationDate = "2020-05-01", Method = "Banded", NPKSB = "10-5-0-0-0" });
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = r.Id, ApplicationDate = "2020-06-01", Method = "Broadcast", NPKSB = "5-0-2-1-0" });
            RecordFactory.SavePesticide(new PesticideModel { RecordId = r.Id, Date = "2020-06-10", Delivery = "Ground", WaterRate = 50, Products = new List<ProductModel> { new ProductModel { Name = "P1", Type = "Herbicide", ApplicationRate = 1 }, new ProductModel { Name = "P2", Type = "Fungicide", ApplicationRate = 2 } } });
            RecordFactory.SaveInsect(new InsectModel { RecordId = r.Id, Type = "Flea beetle", Value = "5" });
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = r.Id, Type = "Sclerotinia", DateChecked = "2020-07-01", Counts = "2,4", Frequency = "Low" });
            RecordFactory.SaveTrackLog(new TrackLogModel { RecordId = r.Id, Date = "2020-07-02", Scout = "S", Points = "1,2;3,4" });
            // These list items hang off seedLotId rather than the report Id, and each needs its
            // own Guid and HistoryDate.
            RecordFactory.RogueingOTListHelper.Save(new RogueingOTListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, ParentType = "Female", RowsObserved = 2, Distance = 10 });
            RecordFactory.RogueingVCListHelper.Save(new RogueingVolunteerCanolaListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, Location = "Edge" });
            RecordFactory.RogueingWeedListHelper.Save(new RogueingWeedListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, WeedObserved = "Cleavers" });
            foreach (string at in new[] { "1,1", "2,2" })
                RecordFactory.TentListHelper.Save(new TentListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, Coordinates = at });
            // One kept and one deleted photo, so readers can show that deleted ones are left out.
            foreach (bool deleted in new[] { false, true })
                RecordFactory.PhotoListHelper.Save(new PhotoListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, Caption = deleted ? "gone" : "kept", Deleted = deleted });
            RecordFactory.HerbicideDriftListHelper.Save(new HerbicideDriftListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, HerbicideName = "Drift" });
            // Isolation points come only from devices.
            using (var db = new BraleRixEntities())
            {
                // Single works because exactly one isolation was saved above.
                var iso = db.Isolations.Single(i => i.Report_Id == r.Id);
                // Two points one degree of latitude apart at the same longitude; the read test
                // expects an isolation Distance of 111195.0 from them.
                db.Points.Add(new DataAccess.Point { Isolation_Id = iso.Id, latitude = 50, longitude = -100 });
                db.Points.Add(new DataAccess.Point { Isolation_Id = iso.Id, latitude = 51, longitude = -100 });
                db.SaveChanges();
            }
        }

        [Fact]
        public void GetRecordShowsEverySectionOfTheReport()
        {
            string client;
            int scout = NewScout();
            var r = NewLot(out client, scout);
            AddSections(r);

            // Read as the lot's client, so the model and its sections carry IsClient.
            var model = RecordFactory.GetRecord(r.Id, new GenericPrincipal(new GenericIdentity(client), new[] { "Client" }));
            var rec = model.Record;
            Assert.True(model.IsClient);
            Assert.True(rec.ParentLineTrimFemale.IsClient && rec.Rogueing.IsClient);
            Assert.Equal(client, rec.ClientName);
            Assert.Equal(r.seedLot, rec.SeedLot);
            Assert.Equal(scout, rec.ScoutNames.Single().Id);
            // Saved 2019 then 2021, read newest year first.
            Assert.Equal(new int?[] { 2021, 2019 }, rec.CropRotations.Select(c => c.Year));
            // 111195 metres matches one degree of latitude on a sphere of radius 6371 km (6371000
            // × π / 180 ≈ 111194.9). The exact equality means the distance comes back rounded to
            // whole metres.
            Assert.Equal(111195.0, rec.Isolations.Single().Distance);
            Assert.Equal("Kochia", rec.PreWeeds.Single().Type);
            Assert.Equal("Wild oat", rec.Weeds.Single().Type);
            Assert.Equal(new[] { "Banded", "Broadcast" }, rec.Fertilizers.Select(f => f.Method));
            // Sums of the two NPKSB strings: 10 + 5 = 15, 5 + 0 = 5, 0 + 2 = 2, 0 + 1 = 1 and 0 +
            // 0 = 0.
            Assert.Equal(new double?[] { 15, 5, 2, 1, 0 }, new[] { rec.SoilNutrientTotals.Nitrogen, rec.SoilNutrientTotals.Phosphorus, rec.SoilNutrientTotals.Potassium, rec.SoilNutrientTotals.Sulphur, rec.SoilNutrientTotals.Boron });
            Assert.Equal(new[] { "P1", "P2" }, rec.Pesticides.Single().Products.Select(p => p.Name).OrderBy(n => n));
            Assert.Equal("5", rec.Insects.Single().Value);
            Assert.Equal("2020-07-01", rec.Diseases.Single().DateChecked);
            Assert.Equal("1,2;3,4", rec.TrackLogs.Single().Points);
            Assert.Single(rec.RogueingOTList);
            Assert.Single(rec.RogueingVolunteerCanolaList);
            Assert.Single(rec.RogueingWeedList);
            Assert.Equal(2, rec.Tents.Count);
            // Two photos were saved but only the non-deleted one is returned, while both tents
            // are.
            Assert.Equal("kept", rec.Photos.Single().Caption);
            Assert.Equal("Drift", rec.HerbicideDrift.HerbicideName);
        }

        [Fact]
        public void GetRecordEditGivesTheHeaderAndTheLotsReportsNewestFirst()
        {
            string client;
            int s1 = NewScout(), s2 = NewScout();
            var r = NewLot(out client, s1, s2);
            // r is now the older of the lot's two reports.
            int later = AddLaterReport(r, "Later", 5);

            var edit = RecordFactory.GetRecordEdit(r.Id, Admin);
            Assert.True(edit.IsAdmin);
            Assert.Equal(r.seedLot, edit.Record.SeedLot);
            Assert.Equal(client, edit.Record.ClientName);
            // 40 is the contracted hectares TestData.NewRecord gives every lot.
            Assert.Equal(40, edit.Record.ContractedHectares);
            Assert.Equal(new[] { s1, s2 }, edit.Record.ScoutNames.Select(s => s.Id).OrderBy(s => s));
            // Newest first: the later report, then the original.
            Assert.Equal(new[] { later, r.Id }, edit.RecordList.Select(l => l.RecordId));

            // A report with no category or client reads with empty names.
            using (var db = new BraleRixEntities())
            {
                var bare = db.Reports.Find(later);
                // Both foreign keys are cleared on the later report, which is then read directly
                // by its id.
                bare.category_Id = null;
                bare.client_Id = null;
                db.SaveChanges();
            }
            var bareRecord = RecordFactory.GetRecord(later).Record;
            var bareEdit = RecordFactory.GetRecordEdit(later).Record;
            // Both views give empty strings for the missing names.
            Assert.Equal(new[] { "", "", "", "" }, new[] { bareRecord.CategoryName, bareRecord.ClientName, bareEdit.CategoryName, bareEdit.ClientName });
        }

        [Fact]
        public void FillListsAndScoutNamesComeFromTheDatabase()
        {
            string client;
            int s1 = NewScout(), s2 = NewScout();
            var r = NewLot(out client);
            AddSections(r);

            // The posted item carries only RecordId and scout ids; -1 matches no scout.
            var posted = new RecordDisplayItem { RecordId = r.Id, ScoutIdList = new List<int> { s1, s2, -1 } };
            // FillLists loads the sections by RecordId into the passed item, so the counts match
            // AddSections: two rotations, two fertilizers, two tents and one disease.
            RecordFactory.FillLists(ref posted);
            Assert.Equal(2, posted.CropRotations.Count);
            Assert.Equal(2, posted.Fertilizers.Count);
            Assert.Equal(2, posted.Tents.Count);
            // 15 is 10 + 5, the nitrogen of the two fertilizers.
            Assert.Equal(15, posted.SoilNutrientTotals.Nitrogen);
            Assert.Single(posted.Diseases);

            RecordFactory.FillScoutListItemFromIdList(ref posted);
            // The unknown id -1 is dropped; only the two real scouts get names.
            Assert.Equal(new[] { s1, s2 }, posted.ScoutNames.Select(s => s.Id).OrderBy(s => s));
        }

        [Fact]
        public void SaveRecordEditHistoryStoresEveryFieldAndTheLotsScouts()
        {
            string client;
            int s1 = NewScout(), s2 = NewScout(), s3 = NewScout();
            // The lot starts with scouts s1 and s2; the edit below swaps s1 for s3.
            var r = NewLot(out client, s1, s2);
            var rec = RecordFactory.GetRecord(r.Id).Record;

            int category = TestData.NewCategory(TestData.Unique("cat"));
            rec.CategoryId = category; rec.Region = "South";
            rec.GrowerName = "New grower"; rec.Variety = "New variety"; rec.Latitude = 52.5; rec.SeedingDate = "2020-05-05";
            // The stand count is entered with a space after the comma and reads back as 12,14.
            rec.PlantedHectares = 30; rec.StandCountPerM2Female = "12, 14"; rec.TargetStand = "9";
            rec.FemalePlantDate = "2020-05-01"; rec.MalePlantDate = "2020-05-09";
            rec.ContactInfo.Email = "a@b.c"; rec.ContactInfo.MailingAddress.City = "Regina";
            rec.LastCanolaCrop.Year = 2018; rec.PlantingConfiguration.RowCountFemale = 4; rec.SeedbedConditions.Type = "Firm";
            rec.MoistureConditions.Comments = "Dry"; rec.VolunteerCounts.NumberCounted = 3; rec.ParentLineTrimMale.Intensity = "Heavy";
            rec.Rogueing.OTRemovedCount = 7; rec.HoneyPlacement.Total = 20; rec.HoneyRemoval.Total = 18; rec.LeafCutterPlacement.Total = 4;
            rec.Bin.Labelled = true; rec.GrossSeedWeight.Scale = 1.5; rec.SoilTestResults.Nitrogen = 20; rec.SoilTestResults.Other.Type = "Zinc";
            rec.Comments = "Looks good";
            // HerbicideDrift is replaced by a new item with its own Guid on the same seed lot.
            rec.HerbicideDrift = new HerbicideDriftListItem { Id = Guid.NewGuid(), SeedLotId = r.seedLotId, HistoryDate = DateTime.UtcNow, HerbicideName = "Glyphosate" };
            rec.ScoutIdList = new List<int> { s2, s3 };

            Assert.True(RecordFactory.SaveRecordEditHistory(rec) > 0);

            // Reading r.Id again must show every edit.
            var back = RecordFactory.GetRecord(r.Id).Record;
            Assert.Equal(new[] { "New grower", "New variety", "2020-05-05", "12,14", "9", "a@b.c", "Regina", "Firm", "Dry", "Heavy", "Zinc", "Looks good" },
                new[] { back.GrowerName, back.Variety, back.SeedingDate, back.StandCountPerM2Female, back.TargetStand, back.ContactInfo.Email, back.ContactInfo.MailingAddress.City,
                    back.SeedbedConditions.Type, back.MoistureConditions.Comments, back.ParentLineTrimMale.Intensity, back.SoilTestResults.Other.Type, back.Comments });
            Assert.Equal(category, back.CategoryId);
            Assert.Equal("South", back.Region);
            Assert.Equal("2020-05-01", back.FemalePlantDate);
            Assert.Equal("2020-05-09", back.MalePlantDate);
            Assert.Equal(18, back.HoneyRemoval.Total);
            Assert.Equal(20, back.HoneyPlacement.Total);
            // Compared as doubles; the nullable fields are unwrapped with Value, which throws if
            // the save left them null.
            Assert.Equal(new double[] { 52.5, 30, 2018, 4, 3, 7, 4, 1.5, 20 }, new double[] { back.Latitude, back.PlantedHectares, back.LastCanolaCrop.Year.Value,
                back.PlantingConfiguration.RowCountFemale, back.VolunteerCounts.NumberCounted, back.Rogueing.OTRemovedCount, back.LeafCutterPlacement.Total, back.GrossSeedWeight.Scale.Value, back.SoilTestResults.Nitrogen.Value });
            Assert.True(back.Bin.Labelled);
            Assert.Equal("Glyphosate", back.HerbicideDrift.HerbicideName);
            // The lot's scouts are now exactly s2 and s3.
            Assert.Equal(new[] { s2, s3 }, back.ScoutIdList.OrderBy(s => s));
        }

        [Fact]
        public void DeleteRecordRemovesEveryReportOfTheLotWithItsChildrenAndListItems()
        {
            string client;
            // The lot has a scout, every section and a later second report; lot keep belongs to
            // another client and must survive.
            var r = NewLot(out client, NewScout());
            AddSections(r);
            int later = AddLaterReport(r, "Later", 5);
            var keep = NewLot(out client);
            int isoId, pestId;
            using (var db = new BraleRixEntities())
            {
                // Read before the delete, because afterwards the isolation and pesticide rows are
                // gone and their points and products could no longer be found through the report.
                isoId = db.Isolations.Single(x => x.Report_Id == r.Id).Id;
                pestId = db.Pesticides.Single(x => x.Report_Id == r.Id).Id;
            }

            // Deleted by seedLotId, so both reports of the lot go together.
            Assert.True(RecordFactory.DeleteRecord(r.seedLotId) > 0);

            Assert.False(RecordFactory.RecordExists(r.seedLot));
            Assert.True(RecordFactory.RecordExists(keep.seedLot));
            using (var db = new BraleRixEntities())
            {
                Assert.False(db.Reports.Any(x => x.seedLotId == r.seedLotId));
                // Child sections are checked under the first report's Id.
                Assert.False(db.Rotations.Any(x => x.Report_Id == r.Id) || db.Isolations.Any(x => x.Report_Id == r.Id) || db.Pesticides.Any(x => x.Report_Id == r.Id) || db.Diseases.Any(x => x.Report_Id == r.Id));
                // Points and products hang off the isolation and the pesticide, so they are
                // checked by the ids saved earlier.
                Assert.False(db.Points.Any(x => x.Isolation_Id == isoId) || db.Products.Any(x => x.pesticide_id == pestId));
                // List items hang off seedLotId and must go too.
                Assert.False(db.Tents.Any(x => x.SeedLotId == r.seedLotId) || db.RogueingOTs.Any(x => x.SeedLotId == r.seedLotId) || db.HerbicideDrifts.Any(x => x.SeedLotId == r.seedLotId));
                // The Hectar, Contact and Soil rows the first report referenced are removed as
                // well. r still holds those ids from when TestData created it.
                Assert.False(db.Hectars.Any(h => h.Id == r.hectar_Id) || db.Contacts.Any(x => x.Id == r.contact_Id) || db.Soils.Any(x => x.Id == r.soil_Id));
            }
        }
    }
}
