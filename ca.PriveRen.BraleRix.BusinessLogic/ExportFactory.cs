using System;
using System.Data.SqlTypes;
using System.Security.Principal;
using System.Linq;
using System.Collections.Generic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Factory class to contain all exporting logic.
    /// </summary>
    public class ExportFactory : BaseFactory
    {
        /// <summary>
        /// Three fixed decimal places, for example 2.5 written as "2.500".
        /// </summary>
        private const string FORMAT_3DECIMAL = "0.000";

        /// <summary>
        /// Gets the CSV String for the seedLotIds passed in.
        /// </summary>
        /// <param name="user">The current user.</param>
        /// <param name="recordId">The recordId selected.</param>
        /// <returns>The CSV string.</returns>
        public static string ExportSingleSeedLot(IPrincipal user, int recordId)
        {
            List<int> recIds = new List<int>();
            bool isClient = user.IsInRole("Client");

            var factory = new RecordFactory();
            using (factory.DB)
            {
                // This list is not used afterwards; the export below reads only the single
                // recordId passed in.
                recIds = factory.DB.Reports.OrderByDescending(r => r.seedLot)
                    .Where(r => r.Id == recordId)
                    .Select(r => r.Id)
                    .ToList();
            }

            // The client flag is passed so the loaded records and report columns follow the
            // caller's role.
            var rList = RecordFactory.GetRecordsForIdList(new List<int>() { recordId }, isClient);

            CustomerReport report = new CustomerReport(rList, isClient);
            
            return report.buildReport();
        }

        /// <summary>
        /// Gets the CSV String for the seedLotIds passed in.
        /// </summary>
        /// <param name="settings">The history filter settings.</param>
        /// <returns>The CSV string.</returns>
        public static string ExportHistory(HistorySettingsModel settings)
        {
            var rList = RecordFactory.GetHistoryFromSettings(settings).Records;

            CustomerReport report = new CustomerReport(rList, settings.IsClient);

            return report.buildReport();
        }

        /// <summary>
        /// Builds the CSV string of all users.
        /// </summary>
        /// <returns>The CSV string.</returns>
        public static string ExportAccounts()
        {
            CSVBuilder csvBuilder = new CSVBuilder();
            int row = 0;

            List<ClientListItem> accounts = AccountFactory.GetClients(false).OrderBy(c => c.UserName).ToList();

            foreach (var a in accounts)
            {
                // Headers are added only while handling the first item, so an empty account list
                // yields an empty string with no header line.
                if (row == 0)
                {
                    csvBuilder.AddHeader(a.GetDisplayName(r => r.UserName));
                    csvBuilder.AddHeader("Roles");
                }

                csvBuilder.AddData(a.UserName);

                // Each account runs its own users query through a new factory context, and a
                // username with no matching row leaves user null here.
                var user = new ExportFactory().DB.aspnet_Users.Where(u => u.UserName == a.UserName).FirstOrDefault();
                // Roles are joined with semicolons so they stay inside one comma-separated cell.
                csvBuilder.AddData(String.Join(";", user.aspnet_Roles.Select(r => r.RoleName).ToArray()));

                csvBuilder.NewData();
                row++;
            }

            return csvBuilder.ToString();
        }

        /// <summary>
        /// Builds the CSV string of all scouts.
        /// </summary>
        /// <returns>The CSV string.</returns>
        public static string ExportScouts()
        {
            CSVBuilder csvBuilder = new CSVBuilder();
            int row = 0;

            List<ScoutListItem> scouts = ScoutFactory.GetScouts(false).OrderBy(s => s.Name).ToList();

            foreach (var s in scouts)
            {
                // Headers come from the first item's display names, so an empty scout list gives
                // an empty string.
                if (row == 0)
                {
                    csvBuilder.AddHeader(s.GetDisplayName(r => r.Name));
                    csvBuilder.AddHeader(s.GetDisplayName(r => r.DeviceId));
                }

                csvBuilder.AddData(s.Name);
                csvBuilder.AddData(s.DeviceId);

                csvBuilder.NewData();
                row++;
            }

            return csvBuilder.ToString();
        }

        /// <summary>
        /// Builds the CSV string of all clients.
        /// </summary>
        /// <param name="user">The current User.</param>
        /// <returns>The CSV string.</returns>
        public static string ExportClients(IPrincipal user)
        {
            CSVBuilder csvBuilder = new CSVBuilder();
            int row = 0;

            // Use similar logic to the Seed Lots page
            RecordListModel rlm = RecordFactory.GetRecords(user, false);

            foreach (var c in rlm.RecordList)
            {
                if (row == 0)
                {
                    csvBuilder.AddHeader(c.GetDisplayName(r => r.SeedLot));
                    // Clients do not receive the client and category columns; the header and data
                    // branches must test the same flag so columns line up.
                    if (!rlm.IsClient)
                    {
                        csvBuilder.AddHeader(c.GetDisplayName(r => r.ClientName));
                        csvBuilder.AddHeader(c.GetDisplayName(r => r.CategoryName));
                    }
                }

                csvBuilder.AddData(c.SeedLot);
                if (!rlm.IsClient)
                {
                    csvBuilder.AddData(c.ClientName);
                    csvBuilder.AddData(c.CategoryName);
                }

                csvBuilder.NewData();
                row++;
            }

            return csvBuilder.ToString();
        }

        /// <summary>
        /// Builds a csv report from the variables passed in.
        /// </summary>
        /// <param name="user">The current user.</param>
        /// <param name="recIdList">The list of record ids.</param>
        /// <param name="repName">The report name.</param>
        /// <param name="startDate">The start date filter.</param>
        /// <param name="endDate">The end date filter.</param>
        /// <param name="columns">The columns to display.</param>
        /// <returns>The CSV string.</returns>
        public static string GetReport(IPrincipal user, List<int> recIdList, string repName, DateTime? startDate = null, DateTime? endDate = null, List<ColumnModel> columns = null)
        {
            // Get the correct records for the number of ids.
            List<int> rids = new List<int>();

            // A missing start date falls back to the earliest SQL datetime, so the range check
            // never excludes early records.
            if (startDate == null)
            {
                startDate = SqlDateTime.MinValue.Value;
            }

            if (endDate == null)
            {
                // The SQL maximum is used instead of DateTime.MaxValue, whose range is wider than
                // SQL datetime.
                endDate = SqlDateTime.MaxValue.Value;
            }
            else
            {
                // Make it the end of the day they specified.
                endDate = endDate.Value.AddDays(1).AddTicks(-1);
            }

            bool isClient = false;
            if (user.IsInRole("Client"))
            {
                isClient = true;
            }

            var factory = new RecordFactory();
            using (factory.DB)
            {
                // Only ids from recIdList that fall inside the date range are kept, ordered by
                // seed lot descending.
                rids = factory.DB.Reports.OrderByDescending(r => r.seedLot)
                .Where(r => recIdList.Contains(r.Id) && r.createdDate >= startDate && r.createdDate <= endDate)
                .Select(r => r.Id).ToList();
            }

            // Records are loaded without the client restriction; the role is applied by the report
            // factory through isClient instead.
            List<RecordDisplayItem> records = RecordFactory.GetRecordsForIdList(rids, false);

            SelteZoDataReport report = SelteZoDataReportFactory.MakeReport(repName, records, isClient, columns);

            return report.buildReport();
        }
    }
}
