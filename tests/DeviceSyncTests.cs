/*
 * Exercises the device round trip against the shared database. Each test builds a scout, client,
 * category and seed lot through TestData. It then calls RecordFactory's JSON methods the way a
 * handheld would: fetch with the scout's device id, edit the parsed tree in place, and post the
 * whole document back. The tests treat an empty-string reply from the post as success. Results are
 * checked by fetching again or by reading reports straight from BraleRixEntities. The last tests
 * reuse the same kind of lots for history settings and the data-reports model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class DeviceSyncTests
    {
        /// <summary>
        /// GenericPrincipal with only the Admin role; GetHistorySettings reports IsAdmin true for
        /// it.
        /// </summary>
        static readonly IPrincipal Admin = new GenericPrincipal(new GenericIdentity("admin"), new[] { "Admin" });

        // A lot assigned to a new scout's device; returns the lot's report and sets the device id.
        private static Report NewAssignedLot(string lot, out string deviceId)
        {
            // The device id is what GetRecordsForDeviceId is later called with, and it is made
            // unique so no other test's lots reach this device.
            deviceId = TestData.Unique("dev");
            int scoutId = TestData.NewScout(deviceId, TestData.Unique("scout"));
            // Passing scoutId assigns the lot to the new scout, which is what puts it in that
            // device's fetch.
            return TestData.NewRecord(lot, TestData.NewClient(TestData.Unique("client")), TestData.NewCategory(TestData.Unique("cat")), scoutId);
        }

        private static List<Report> ReportsOfLot(Guid seedLotId)
        {
            using (var db = new BraleRixEntities())
            {
                // Oldest first by createdDate, so First() is the report TestData made and later
                // entries come from posts; ToList runs the query before the context is disposed.
                return db.Reports.Where(r => r.seedLotId == seedLotId).OrderBy(r => r.createdDate).ToList();
            }
        }

        private static void NewTent(Report report, string comments)
        {
            // Tents hang off the lot's seedLotId rather than the report Id; the tests later find
            // each tent by its Comments text.
            RecordFactory.TentListHelper.Save(new TentListItem { Id = Guid.NewGuid(), SeedLotId = report.seedLotId, HistoryDate = DateTime.UtcNow, Coordinates = comments, Comments = comments });
        }

        private static void NewPhoto(Report report, string caption, bool deleted)
        {
            // Deleted photos are stored like any other; the fetch is expected to leave them out.
            RecordFactory.PhotoListHelper.Save(new PhotoListItem { Id = Guid.NewGuid(), SeedLotId = report.seedLotId, HistoryDate = DateTime.UtcNow, Caption = caption, Deleted = deleted, ClientVisible = true });
        }

        [Fact]
        public void DeviceFetchesItsLotChangesItAndPostsItBack()
        {
            string lot = TestData.Unique("lot");
            string deviceId;
            var report = NewAssignedLot(lot, out deviceId);
            // Rotations, fertilizer, pesticide and disease hang off the report Id, while tents and
            // photos hang off seedLotId, so the round trip must carry both kinds.
            RecordFactory.SaveRotation(new RotationModel { RecordId = report.Id, Year = 2020, CropType = "Wheat" });
            RecordFactory.SaveRotation(new RotationModel { RecordId = report.Id, Year = 2021, CropType = "Barley" });
            RecordFactory.SaveFertilizer(new FertilizerModel { RecordId = report.Id, ApplicationDate = "2022-05-01", Method = "Broadcast", NPKSB = "10-20-5-0-0" });
            RecordFactory.SavePesticide(new PesticideModel { RecordId = report.Id, Date = "2022-06-01", Delivery = "Ground", Products = new List<ProductModel> { new ProductModel { Name = "Alpha", Type = "Herbicide", ApplicationRate = 1.5 }, new ProductModel { Name = "Beta", Type = "Fungicide", ApplicationRate = 2 } } });
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = report.Id, Type = "Blackleg", DateChecked = "2022-07-01", Counts = "3,4" });
            NewTent(report, "tent one");
            NewTent(report, "tent two");
            NewPhoto(report, "kept", false);
            NewPhoto(report, "gone", true);

            // The response has a status field and a reports array.
            var json = JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId));
            Assert.Equal("OK", (string)json["status"]);
            // The report is picked by its unique seedLot rather than by position.
            var sent = json["reports"].Single(r => (string)r["seedLot"] == lot);
            // Sorted before comparing because the order of rotations and tents in the JSON is not
            // asserted.
            Assert.Equal(new[] { "Barley", "Wheat" }, sent["rotations"].Select(r => (string)r["type"]).OrderBy(t => t));
            Assert.Equal("10-20-5-0-0", (string)sent["fertilizers"].Single()["npksb"]);
            Assert.Equal(new[] { "tent one", "tent two" }, sent["tents"].Select(t => (string)t["comments"]).OrderBy(c => c));
            // Only the non-deleted photo is sent. Its key is Caption with a capital C while the
            // other keys are lower case, and JObject lookups are case-sensitive.
            Assert.Equal("kept", (string)sent["photos"].Single()["Caption"]);

            // Edits go straight into the parsed tree, and the whole document, status field
            // included, is posted back.
            sent["comments"] = "changed on the device";
            sent["tents"].Single(t => (string)t["comments"] == "tent one")["comments"] = "tent one changed";
            Assert.Equal("", RecordFactory.PostRecordsForDeviceId(deviceId, json.ToString()));

            // A second fetch must show the edited comment and tent, and every section the post did
            // not touch must come back unchanged.
            var back = JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId))["reports"].Single(r => (string)r["seedLot"] == lot);
            Assert.Equal("changed on the device", (string)back["comments"]);
            Assert.Equal(new[] { "tent one changed", "tent two" }, back["tents"].Select(t => (string)t["comments"]).OrderBy(c => c));
            Assert.Equal(2, back["rotations"].Count());
            Assert.Single(back["fertilizers"]);
            Assert.Equal(new[] { "Alpha", "Beta" }, back["pesticides"].Single()["products"].Select(p => (string)p["name"]).OrderBy(n => n));
            // Disease counts sit under a nested value object rather than directly on the disease
            // entry.
            Assert.Equal("3,4", (string)back["diseases"].Single()["value"]["counts"]);
            Assert.Equal("kept", (string)back["photos"].Single()["Caption"]);
            // Two reports: TestData's and one added by the post. A post appends a report to the
            // lot instead of overwriting, and the fetch serves the newer one.
            Assert.Equal(2, ReportsOfLot(report.seedLotId).Count);
        }

        [Fact]
        public void DeviceGetsOnlyItsUnarchivedLots()
        {
            string deviceId = TestData.Unique("dev");
            int scoutId = TestData.NewScout(deviceId, TestData.Unique("scout"));
            // Both lots share client, category and scout, so only the archive flag separates them
            // below.
            int clientId = TestData.NewClient(TestData.Unique("client")), categoryId = TestData.NewCategory(TestData.Unique("cat"));
            var shown = TestData.NewRecord(TestData.Unique("lot"), clientId, categoryId, scoutId);
            var archived = TestData.NewRecord(TestData.Unique("lot"), clientId, categoryId, scoutId);
            // The device archives the second lot: its newest report is archived, the older one is not.
            var json = JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId));
            // A fresh device id means exactly this test's two lots are fetched.
            Assert.Equal(2, json["reports"].Count());
            json["reports"].Single(r => (string)r["seedLot"] == archived.seedLot)["isArchived"] = true;
            Assert.Equal("", RecordFactory.PostRecordsForDeviceId(deviceId, json.ToString()));
            // First() is the oldest report, since ReportsOfLot sorts by createdDate.
            Assert.False(ReportsOfLot(archived.seedLotId).First().isArchived);

            // The archive flag is only on the lot's newest report, yet the whole lot drops out of
            // the device's list.
            var lots = JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId))["reports"].Select(r => (string)r["seedLot"]).ToList();
            Assert.Equal(new[] { shown.seedLot }, lots);

            string idle = TestData.Unique("dev");
            TestData.NewScout(idle, TestData.Unique("scout"));
            // A scout with no lots and an id that matches no scout both give an empty string, not
            // a document with an empty reports array.
            Assert.Equal("", RecordFactory.GetRecordsForDeviceId(idle));
            Assert.Equal("", RecordFactory.GetRecordsForDeviceId(TestData.Unique("unknown")));
        }

        [Fact]
        public void PostReportsMissingListsAndThrowsOnMalformedJson()
        {
            string lot = TestData.Unique("lot");
            string deviceId;
            var report = NewAssignedLot(lot, out deviceId);
            var json = JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId));
            // Assigning null keeps each key but gives it a JSON null value. The post reports this
            // instead of rejecting the document.
            json["reports"][0]["tents"] = null;
            json["reports"][0]["photos"] = null;
            // Each problem is a line that begins with a newline and names the lot; tents are
            // reported before photos.
            Assert.Equal("\nNull Tenting on report(s): " + lot + "\nNull Photos on report(s): " + lot, RecordFactory.PostRecordsForDeviceId(deviceId, json.ToString()));
            // The post is stored despite the messages: the lot has its original report plus the
            // posted one.
            Assert.Equal(2, ReportsOfLot(report.seedLotId).Count);

            // The body is cut off after the seedLot key, so parsing fails. The failure surfaces as
            // an ApplicationException, as Assert.Throws requires that exact type, with a message
            // prefixed JsonError: .
            var e = Assert.Throws<ApplicationException>(() => RecordFactory.PostRecordsForDeviceId(deviceId, "{\"reports\":[{\"seedLot\":"));
            Assert.StartsWith("JsonError: ", e.Message);
        }

        [Fact]
        public void SublotIsCopiedFromTheNewestReportAndParentRenamed()
        {
            string lot = TestData.Unique("lot");
            string deviceId;
            var parent = NewAssignedLot(lot, out deviceId);
            RecordFactory.SaveRotation(new RotationModel { RecordId = parent.Id, Year = 2020, CropType = "Wheat" });
            NewTent(parent, "parent tent");

            // The form proposes lot-A for the renamed parent and lot-B for the new sublot, and
            // carries the parent's SeedLotId.
            var form = RecordFactory.GetRecordCreateSublot(parent.seedLotId);
            Assert.Equal(lot + "-A", form.SeedLot);
            Assert.Equal(lot + "-B", form.SubLot);
            Assert.Equal(parent.seedLotId, form.SeedLotId);
            Assert.True(RecordFactory.CreateSublot(form) > 0);

            var lots = RecordFactory.GetRecords(Admin).RecordList;
            // The parent keeps its SeedLotId but its seedLot text becomes the -A name. The sublot
            // is a separate lot linked back through ParentSeedLotId.
            Assert.Equal(lot + "-A", lots.Single(r => r.SeedLotId == parent.seedLotId).SeedLot);
            var sub = lots.Single(r => r.SeedLot == lot + "-B");
            Assert.Equal(parent.seedLotId, sub.ParentSeedLotId);
            // The sublot's own report holds copies of the parent's rotation and tent, read through
            // the sublot's RecordId.
            Assert.Equal("Wheat", RecordFactory.GetRotationsForRecord(sub.RecordId).Single().CropType);
            Assert.Equal("parent tent", RecordFactory.TentListHelper.GetRecords(sub.RecordId).Single().Comments);
            // The scout assigned to the parent also gets the sublot, so the device now sees both
            // names.
            Assert.Equal(new[] { lot + "-A", lot + "-B" }, JObject.Parse(RecordFactory.GetRecordsForDeviceId(deviceId))["reports"].Select(r => (string)r["seedLot"]).OrderBy(l => l));
        }

        [Fact]
        public void HistoryListsTheLotsReportsInTheDateRange()
        {
            string deviceId;
            var report = NewAssignedLot(TestData.Unique("lot"), out deviceId);
            // Posting the fetched document unchanged adds a second report, giving the history two
            // entries dated today.
            Assert.Equal("", RecordFactory.PostRecordsForDeviceId(deviceId, RecordFactory.GetRecordsForDeviceId(deviceId)));

            // The window runs from one day back to one day ahead. The empty string and empty list
            // fill this overload's extra parameters, which the call at the end leaves out.
            var settings = RecordFactory.GetHistorySettings(Admin, report.Id, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1), "", new List<int>());
            Assert.True(settings.IsAdmin);
            Assert.Equal(report.seedLot, settings.SeedLot);
            Assert.NotEmpty(settings.Columns);
            var history = RecordFactory.GetHistoryFromSettings(settings);
            Assert.Equal(report.seedLot, history.Header.SeedLot);
            // Compared by sorted ids, since the order of history records is not asserted.
            Assert.Equal(ReportsOfLot(report.seedLotId).Select(r => r.Id).OrderBy(i => i), history.Records.Select(r => r.RecordId).OrderBy(i => i));
            Assert.Equal(2, history.Records.Count);

            // A window that ended five days ago holds none of the reports created just now.
            var past = RecordFactory.GetHistorySettings(Admin, report.Id, DateTime.UtcNow.AddDays(-10), DateTime.UtcNow.AddDays(-5));
            Assert.Empty(RecordFactory.GetHistoryFromSettings(past).Records);
        }

        [Fact]
        public void DataReportsModelListsLotsClientsAndCategories()
        {
            string client = TestData.Unique("client"), firstCategory = TestData.Unique("cat"), secondCategory = TestData.Unique("cat");
            int clientId = TestData.NewClient(client);
            var first = TestData.NewRecord(TestData.Unique("lot"), clientId, TestData.NewCategory(firstCategory));
            var second = TestData.NewRecord(TestData.Unique("lot"), clientId, TestData.NewCategory(secondCategory));
            // Archiving the second lot leaves the client one listed lot, which is why Single()
            // below finds the first.
            RecordFactory.ArchiveRecord(second.seedLotId);

            var model = RecordFactory.GetDataReportsModel(Admin);
            Assert.Equal(first.seedLot, model.RecordList.Single(r => r.ClientName == client).SeedLot);
            Assert.Contains(model.ddlClients, c => c.Value == client);
            Assert.Contains(model.ddlCategories, c => c.Value == firstCategory);
            // The archived lot's category still appears in the dropdown, so the categories are not
            // limited to the lots in RecordList.
            Assert.Contains(model.ddlCategories, c => c.Value == secondCategory);
        }
    }
}
