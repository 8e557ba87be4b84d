/*
 * Test helpers that create rows and return their ids or report. Each helper then looks the row up
 * again by a key it chose, such as a fresh Guid user id or the given device id or seed lot, to
 * read back what it just made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.Tests
{
    // Rows the tests make through the factories; categories are reference rows no code writes, so they are inserted here.
    static class TestData
    {
        public static string Unique(string prefix)
        {
            // Keeps the first ten characters of a Guid in N format, which has no dashes, so prefix
            // "lot" gives "lot-" plus ten hex characters.
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static int NewCategory(string name)
        {
            using (var db = new BraleRixEntities())
            {
                var category = new Category { name = name };
                db.Categories.Add(category);
                db.SaveChanges();
                // The id is read after SaveChanges, once Entity Framework has filled in the
                // generated key.
                return category.Id;
            }
        }

        public static int NewClient(string userName)
        {
            string userId = Guid.NewGuid().ToString();
            AccountFactory.CreateClient(userId, userName);
            // Single throws unless exactly one client has the new user id.
            return AccountFactory.GetClients().Single(c => c.UserId == userId).Id;
        }

        public static int NewScout(string deviceId, string name)
        {
            ScoutFactory.SaveScout(null, deviceId, name);
            // Single throws unless exactly one scout has this device id, so callers need a device
            // id no other scout uses.
            return ScoutFactory.GetScouts().Single(s => s.DeviceId == deviceId).Id;
        }

        // Creates a seed lot through SaveRecordCreate and returns its report.
        public static Report NewRecord(string seedLot, int clientId, int categoryId, params int[] scoutIds)
        {
            RecordFactory.SaveRecordCreate(new RecordCreateModel
            {
                SeedLot = seedLot, GrowerName = "Grower " + seedLot, FarmName = "Farm", Variety = "Variety " + seedLot,
                ClientId = clientId, CategoryId = categoryId, ContractedHectares = 40, ScoutIdList = scoutIds.ToList()
            });
            using (var db = new BraleRixEntities())
            {
                // Single also requires the seed lot to be unique among reports.
                return db.Reports.Single(r => r.seedLot == seedLot);
            }
        }
    }
}
