/*
 * Builds CSV text from the records list, one row per record with eleven fixed columns. Column
 * headers come from the first record through BraleRixHelpers.GetDisplayName, and each record then
 * adds its values in that same column order.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Collections.Generic;


namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class WeeklyReport : SelteZoDataReport
    {
        public WeeklyReport(List<RecordDisplayItem> records, bool isClient)
            : base(records, isClient)
        { }
        
        public override string buildReport()
        {
            CSVBuilder csv = new CSVBuilder();
            // rowNum only detects the first pass, so an empty list adds no header and returns
            // whatever the empty builder's ToString gives.
            int rowNum = 0;
            foreach (RecordDisplayItem record in records)
            {
                if (rowNum == 0)
                {
                    // The header order must match the AddData order below, or values end up under
                    // the wrong column names.
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.Variety));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.SeedLot));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.GrowerName));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.EstablishedHectares));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.SeedingDate));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.ParentLineCodeFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.CropStageFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.CropStageMale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.GrossYieldEstimate));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.Actions));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r => r.Comments));
                }
                csv.AddData(record.Variety);
                csv.AddData(record.SeedLot);
                csv.AddData(record.GrowerName);
                csv.AddData(record.EstablishedHectares);
                csv.AddData(record.SeedingDate);
                csv.AddData(record.ParentLineCodeFemale);
                csv.AddData(record.CropStageFemale);
                csv.AddData(record.CropStageMale);
                // Only the gross yield estimate is given the FORMAT_3DECIMAL format; the other
                // columns use AddData's default.
                csv.AddData(record.GrossYieldEstimate, FORMAT_3DECIMAL);
                csv.AddData(record.Actions);
                csv.AddData(record.Comments);
                // NewData follows each record's eleventh value, closing its row before the next
                // record starts.
                csv.NewData();
                rowNum++;
            }
            return csv.ToString();
        }
    }
}
