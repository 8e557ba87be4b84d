/*
 * Builds a text table with CSVBuilder from the given records and returns the builder's text.
 * Header names are read once from the first record. Every record then gives six fixed cells
 * followed by the isolation cells that ExportObjectToCSVHelper adds. An empty list adds no headers
 * and no rows.
 */
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class IsolationReport : SelteZoDataReport
    {
        public IsolationReport(List<RecordDisplayItem> records, bool isClient) : base(records, isClient)
        {
        }

        public override string buildReport()
        {
            var builder = new CSVBuilder();
            var idx = 0;
            foreach (var rec in records)
            {
                // idx serves only this test, so headers are written once, before the first
                // record's cells. The six AddHeader calls must stay in the same order as the six
                // AddData calls below, or the columns shift.
                if (idx == 0)
                {
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.Variety));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.SeedLot));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.GrowerName));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeFemale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeMale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ContractedHectares));
                    ExportObjectToCSVHelper.addIsolationHeaders(builder, records, null);
                }
                builder.AddData(rec.Variety);
                builder.AddData(rec.SeedLot);
                builder.AddData(rec.GrowerName);
                builder.AddData(rec.ParentLineCodeFemale);
                builder.AddData(rec.ParentLineCodeMale);
                builder.AddData(rec.ContractedHectares, "");
                // Gets the whole record list as well as the current record, the same list that
                // addIsolationHeaders was given.
                ExportObjectToCSVHelper.addIsolationData(builder, records, rec, null);
                builder.NewData();
                idx++;
            }
            return builder.ToString();
        }
    }
}
