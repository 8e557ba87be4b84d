/*
 * Each step finds the rows made by the step before it through their unique name, device id or seed
 * lot, so the calls must run in this order. The device's JSON goes out and comes back unchanged
 * before the report, and the record id is read from the listing twice, once for the rotation and
 * once for the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.Example
{
    // The library's main path against the database of db/setup.sh: a client, a scout, a seed lot with a
    // section, the device's sync round trip, then one named report.
    class Program
    {
        static void Main()
        {
            // The seconds-resolution UTC tag makes this run's names unique, so each Single below
            // matches one row; two runs within the same second give two matches and Single throws.
            string tag = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
            string device = "device-" + tag, seedLot = "LOT-" + tag;
            var admin = new GenericPrincipal(new GenericIdentity("admin"), new[] { "Admin" });

            AccountFactory.CreateClient(Guid.NewGuid().ToString(), "client-" + tag);
            int clientId = AccountFactory.GetClients().Single(c => c.UserName == "client-" + tag).Id;
            ScoutFactory.SaveScout(null, device, "Scout " + tag);
            int scoutId = ScoutFactory.GetScouts().Single(s => s.DeviceId == device).Id;

            // Categories are reference rows that no code of the library writes.
            var category = new Category { name = "Hybrid canola" };
            using (var db = new BraleRixEntities())
            {
                db.Categories.Add(category);
                // category.Id is read by the record create below only after this SaveChanges has
                // run the insert.
                db.SaveChanges();
            }

            RecordFactory.SaveRecordCreate(new RecordCreateModel
            {
                SeedLot = seedLot, GrowerName = "Prairie Seeds", Variety = "HY-42", ParentLineCodeFemale = "F-17",
                ContractedHectares = 60, ClientId = clientId, CategoryId = category.Id, ScoutIdList = new List<int> { scoutId }
            });
            // The admin principal is what GetRecords and GetReport are given; the new record is
            // picked out by its unique seed lot.
            int recordId = RecordFactory.GetRecords(admin).RecordList.Single(r => r.SeedLot == seedLot).RecordId;
            RecordFactory.SaveRotation(new RotationModel { RecordId = recordId, Year = DateTime.UtcNow.Year - 1, CropType = "Wheat" });

            string json = RecordFactory.GetRecordsForDeviceId(device);
            Console.WriteLine("Device " + device + " fetched " + json.Length + " characters of JSON.");
            // The fetched JSON is posted back as it came; an empty result is printed as stored,
            // anything else as the message itself.
            string error = RecordFactory.PostRecordsForDeviceId(device, json);
            Console.WriteLine("Posted back: " + (error == "" ? "stored" : error));

            // The id is looked up again after the post rather than reusing recordId, and the
            // report is asked for that one record only.
            int newestId = RecordFactory.GetRecords(admin).RecordList.Single(r => r.SeedLot == seedLot).RecordId;
            Console.WriteLine(ExportFactory.GetReport(admin, new List<int> { newestId }, "Planting Report"));
        }
    }
}
