/*
 * Builds a text table with CSVBuilder from the records and returns the builder's text. Headers are
 * taken once from the first record. Each record then gives six fixed cells, variety through
 * established hectares, plus the pesticide cells added by ExportObjectToCSVHelper. An empty list
 * writes no headers and no rows.
 */
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class PesticideApplicationReport : SelteZoDataReport
    {
        public PesticideApplicationReport(List<RecordDisplayItem> records, bool isClient) : base(records, isClient)
        {
        }

        public override string buildReport()
        {
            var builder = new CSVBuilder();
            var idx = 0;
            foreach (var rec in records)
            {
                // idx is only used for this test, so headers are added once, before the first
                // row's cells. Their order must match the AddData sequence below.
                if (idx == 0)
                {
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.Variety));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.SeedLot));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.GrowerName));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeFemale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeMale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.EstablishedHectares));
                    ExportObjectToCSVHelper.addPesticideHeaders(builder, records, null);
                }
                builder.AddData(rec.Variety);
                builder.AddData(rec.SeedLot);
                builder.AddData(rec.GrowerName);
                builder.AddData(rec.ParentLineCodeFemale);
                builder.AddData(rec.ParentLineCodeMale);
                builder.AddData(rec.EstablishedHectares, "");
                // Receives the whole record list along with the current record. This is the same
                // list passed to addPesticideHeaders, so header and data columns are derived from
                // the same input.
                ExportObjectToCSVHelper.addPesticideData(builder, records, rec, null);
                builder.NewData();
                idx++;
            }
            return builder.ToString();
        }
    }
}
