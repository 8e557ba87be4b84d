/*
 * Checks the tables ExportFactory produces, which ReportTests.Table turns into rows of string
 * cells with the header row first. Lots are built through TestData, with isolations and diseases
 * added through RecordFactory's saves. Most exports are called once for a staff principal in the
 * Admin role and once for a Client-role principal named after the client, and the tests compare
 * which columns appear and what the cells hold. Other tests' rows share the database, so RowOf and
 * unique names pick each row instead of relying on row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Roles are optional; User("staff") builds a principal with no role.
        /// </summary>
        static IPrincipal User(string name, params string[] roles)
        {
            return new GenericPrincipal(new GenericIdentity(name), roles);
        }

        // The data row whose "Seed Lot" cell is seedLot.
        static int RowOf(List<string[]> table, string seedLot)
        {
            // If the header lacks Seed Lot, IndexOf gives -1 and the lookup below throws.
            int col = Array.IndexOf(table[0], "Seed Lot");
            // FindIndex gives -1 when no row matches. Index 0 is the header, so a data row always
            // has an index above 0.
            return table.FindIndex(r => r[col] == seedLot);
        }

        // A client with one seed lot holding isolationCount isolations and two diseases; returns the report.
        static Report NewLot(string clientName, int categoryId, int isolationCount)
        {
            int clientId = TestData.NewClient(clientName);
            var report = TestData.NewRecord(TestData.Unique("Lot"), clientId, categoryId);
            // Isolation i gets Crop{i}, Trait{i} and field size 5 + i. With a count of 2, the
            // second isolation has Crop1, Trait1 and 6.
            for (int i = 0; i < isolationCount; i++)
            {
                RecordFactory.SaveIsolation(new IsolationModel { RecordId = report.Id, Confirmed = true, CropType = "Crop" + i, FieldSize = 5 + i, ProductionType = "Hybrid", Trait = "Trait" + i });
            }
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = report.Id, Type = "Sclerotinia", Counts = "2,4", Frequency = "Low", ObservedInCanopyInField = "InField", ObservedInCanopyOutside = "Outside", OverThreshold = "No" });
            // Clubroot is saved second with only Observed set, so its other disease cells, such as
            // Over Threshold, come out empty.
            RecordFactory.SaveDisease(new DiseaseModel { RecordId = report.Id, Type = "Clubroot", Observed = "Yes" });
            return report;
        }

        [Fact]
        public void ExportSingleSeedLotWritesTheCustomerReportInTheCallersForm()
        {
            string clientName = TestData.Unique("Client");
            var report = NewLot(clientName, TestData.NewCategory(TestData.Unique("Cat")), 2);

            var staff = ReportTests.Table(ExportFactory.ExportSingleSeedLot(User("staff", "Admin"), report.Id));
            // One header row plus the lot's single row.
            Assert.Equal(2, staff.Count);
            // Grower Name, Variety and Contracted Hectares 40 are the values TestData.NewRecord
            // gives every lot; the Isolation2 cells come from loop index 1.
            ReportTests.Row(staff, 1, "Seed Lot", report.seedLot, "Client", clientName, "Grower Name", "Grower " + report.seedLot, "Contracted Hectares", "40",
                "Isolation2: Trait", "Trait1", "Isolation2: Field Size (ha)", "6", "Disease 1 - Type", "Sclerotinia", "Disease 1 - Counts", "2,4",
                "Disease 1 - % Sclerotinia Affected Plants", "15", "Disease 1 - Observed in Canopy in Field", "InField",
                "Disease 1 - Observed in Canopy outside", "Outside", "Disease 1 - Over Threshold", "No", "Disease 2 - Clubroot Observed", "Yes");
            // Only the last three header cells are checked for this column.
            Assert.DoesNotContain("Seed Delivered Male (kg)", staff[0].Skip(staff[0].Length - 3));

            // The principal's name is the lot's client. That form leaves out the Client column and
            // the disease counts.
            var client = ReportTests.Table(ExportFactory.ExportSingleSeedLot(User(clientName, "Client"), report.Id));
            Assert.DoesNotContain("Client", client[0]);
            Assert.DoesNotContain("Disease 1 - Counts", client[0]);
            ReportTests.Row(client, 1, "Seed Lot", report.seedLot, "Variety", "Variety " + report.seedLot, "Isolation1: Crop Type", "Crop0",
                "Disease 1 - Frequency", "Low", "Disease 2 - Clubroot Observed", "Yes");
        }

        [Fact]
        public void ExportHistoryWritesTheSeedLotsReportsInTheSettingsForm()
        {
            string clientName = TestData.Unique("Client");
            var report = NewLot(clientName, TestData.NewCategory(TestData.Unique("Cat")), 1);

            var staffSettings = RecordFactory.GetHistorySettings(User("staff", "Admin"), report.Id, DateTime.Today, DateTime.Today);
            var staff = ReportTests.Table(ExportFactory.ExportHistory(staffSettings));
            Assert.Equal(2, staff.Count);
            // Disease 2 is Clubroot, saved without OverThreshold, so its cell is empty while
            // Disease 1 shows No.
            ReportTests.Row(staff, 1, "Seed Lot", report.seedLot, "Client", clientName, "Isolation1: Trait", "Trait0", "Disease 2 - Type", "Clubroot",
                "Disease 1 - Over Threshold", "No", "Disease 2 - Over Threshold", "");

            var clientSettings = RecordFactory.GetHistorySettings(User(clientName, "Client"), report.Id, DateTime.Today, DateTime.Today);
            var client = ReportTests.Table(ExportFactory.ExportHistory(clientSettings));
            // The client's history form leaves out the Created By column.
            Assert.DoesNotContain("Created By", client[0]);
            ReportTests.Row(client, 1, "Seed Lot", report.seedLot, "Isolation1: Production Type", "Hybrid", "Disease 1 - % Sclerotinia Affected Plants", "15");
        }

        [Fact]
        public void ExportAccountsListsEachClientWithItsRoles()
        {
            string name = TestData.Unique("Client");
            TestData.NewClient(name);
            using (var db = new BraleRixEntities())
            {
                var app = Guid.NewGuid();
                // Role names are made unique so the expected set can be matched exactly. The user
                // row links both roles through aspnet_Roles.
                var roles = new[] { "Client", "Viewer" }.Select(r => new aspnet_Roles { ApplicationId = app, RoleId = Guid.NewGuid(), RoleName = TestData.Unique(r) }).ToList();
                db.aspnet_Users.Add(new aspnet_Users { ApplicationId = app, UserId = Guid.NewGuid(), UserName = name, aspnet_Roles = roles });
                db.SaveChanges();
                // every client is an aspnet user in the program; give those other tests made without one a user row
                var known = db.aspnet_Users.Select(u => u.UserName).ToList();
                foreach (var c in AccountFactory.GetClients().Where(c => !known.Contains(c.UserName)))
                {
                    db.aspnet_Users.Add(new aspnet_Users { ApplicationId = app, UserId = Guid.NewGuid(), UserName = c.UserName });
                }
                db.SaveChanges();

                // Runs after both SaveChanges calls, so the added users and roles are stored.
                var table = ReportTests.Table(ExportFactory.ExportAccounts());

                Assert.Equal(new[] { "User Name", "Roles" }, table[0]);
                var row = table.Single(r => r[0] == name);
                // Roles come joined by ';' in the second cell; both sides are sorted because the
                // order is not asserted.
                Assert.Equal(roles.Select(r => r.RoleName).OrderBy(r => r), row[1].Split(';').OrderBy(r => r));
            }
        }

        [Fact]
        public void ExportScoutsListsActiveScoutsWithTheirDevices()
        {
            string first = TestData.Unique("Scout"), second = TestData.Unique("Scout");
            // Each device id is the scout name plus -dev, so the second cell follows from the
            // first.
            TestData.NewScout(first + "-dev", first);
            TestData.NewScout(second + "-dev", second);

            var table = ReportTests.Table(ExportFactory.ExportScouts());

            Assert.Equal(new[] { "Scout Name", "Device ID" }, table[0]);
            Assert.Equal(first + "-dev", table.Single(r => r[0] == first)[1]);
            Assert.Equal(second + "-dev", table.Single(r => r[0] == second)[1]);
        }

        [Fact]
        public void ExportClientsListsSeedLotsWithClientAndCategoryOnlyForStaff()
        {
            string clientName = TestData.Unique("Client"), category = TestData.Unique("Cat");
            int categoryId = TestData.NewCategory(category);
            var own = TestData.NewRecord(TestData.Unique("Lot"), TestData.NewClient(clientName), categoryId);
            var other = TestData.NewRecord(TestData.Unique("Lot"), TestData.NewClient(TestData.Unique("Client")), categoryId);

            var staff = ReportTests.Table(ExportFactory.ExportClients(User("staff", "Admin")));
            // Staff get three columns: Seed Lot, Client and Category.
            Assert.Equal(new[] { "Seed Lot", "Client", "Category" }, staff[0]);
            Assert.Equal(new[] { own.seedLot, clientName, category }, staff[RowOf(staff, own.seedLot)]);
            // The other client's lot is also present as a data row.
            Assert.True(RowOf(staff, other.seedLot) > 0);

            var client = ReportTests.Table(ExportFactory.ExportClients(User(clientName, "Client")));
            // The whole client table is one Seed Lot column and one row, its own lot; the other
            // client's lot is hidden.
            Assert.Equal(new[] { new[] { "Seed Lot" }, new[] { own.seedLot } }, client);
        }

        [Fact]
        public void GetReportBuildsTheNamedReportForTheIdsCreatedInTheRange()
        {
            int categoryId = TestData.NewCategory(TestData.Unique("Cat"));
            var wide = NewLot(TestData.Unique("Client"), categoryId, 2);
            var narrow = NewLot(TestData.Unique("Client"), categoryId, 1);
            var ids = new List<int> { wide.Id, narrow.Id };

            // Only reports created today are included, giving a header plus one row per lot, three
            // rows.
            var table = ReportTests.Table(ExportFactory.GetReport(User("staff", "Admin"), ids, "Isolation", DateTime.Today, DateTime.Today));
            Assert.Equal(3, table.Count);
            ReportTests.Row(table, RowOf(table, wide.seedLot), "Variety", "Variety " + wide.seedLot, "Contracted Hectares", "40",
                "Isolation 2 - Crop Type", "Crop1", "Isolation 2 - Trait", "Trait1");
            // Narrow has one isolation, with field size 5 (5 + 0). Its Isolation 2 cells are empty
            // because the columns are sized by wide, which has two isolations.
            ReportTests.Row(table, RowOf(table, narrow.seedLot), "Isolation 1 - Field Size (ha)", "5", "Isolation 1 - Trait", "Trait0",
                "Isolation 2 - Crop Type", "", "Isolation 2 - Trait", "");

            var columns = ColumnHelper.buildColumns();
            // Keeps column 0 and the Disease group, found by their positions in the buildColumns
            // list.
            ColumnHelper.selectColumns(columns, new List<int> { 0, columns.FindIndex(c => c.DisplayName == "Disease") });
            // Null for both dates still returns both lots.
            var customer = ReportTests.Table(ExportFactory.GetReport(User("someone", "Client"), ids, "Customer Report", null, null, columns));
            // One selected column plus four for each of the two diseases each lot has. That single
            // column must be Seed Lot, since RowOf finds it.
            Assert.Equal(1 + 2 * 4, customer[0].Length);
            ReportTests.Row(customer, RowOf(customer, narrow.seedLot), "Disease 2 - Clubroot Observed", "Yes", "Disease 1 - % Sclerotinia Affected Plants", "15");

            // A range from three days ago to yesterday holds neither report, and the result is an
            // empty string, not a header-only table. This principal has no role.
            Assert.Equal("", ExportFactory.GetReport(User("staff"), ids, "Isolation", DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1)));
        }
    }
}
