/*
 * Produces CSV text about rogueing for each record: identity and parent line fields, seeding and
 * emergence dates and crop stages, then off-type, volunteer canola and weed columns. The fixed
 * columns are written directly. The repeating groups are handed to ExportObjectToCSVHelper, once
 * for each of the labels Female, Male, In Field and In Isolation. As in PollinatorReport, the
 * header row is written only while handling the first record, using that record's display names.
 */
using System;
using System.Collections.Generic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class RogueingReport : SelteZoDataReport
    {
        public RogueingReport(List<RecordDisplayItem> records, Boolean isClient)
            : base(records, isClient)
        {
        }

        public override string buildReport()
        {

            CSVBuilder builder = new CSVBuilder();
            int i = 0;
            foreach(RecordDisplayItem item in records)
            {
                // With an empty list this block never runs, so no header is written and the text
                // of an unused builder is returned.
                if (i == 0)
                {
                    builder.AddHeader(item.GetDisplayName(r => r.Variety));
                    builder.AddHeader(item.GetDisplayName(r => r.SeedLot));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLineCodeFemale));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLotNumFemale));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLineCodeMale));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLotNumMale));
                    builder.AddHeader(item.GetDisplayName(r => r.EstablishedHectares));
                    builder.AddHeader(item.GetDisplayName(r => r.SeedingDate));
                    builder.AddHeader(item.GetDisplayName(r => r.EmergenceDate));
                    builder.AddHeader(item.GetDisplayName(r => r.CropStageFemale));
                    builder.AddHeader(item.GetDisplayName(r => r.CropStageMale));

                    // The header helpers receive the whole record list rather than only this item.
                    // The data helper calls below match these calls one for one in order and
                    // label, which keeps each cell under its header.
                    ExportObjectToCSVHelper.addRogueingOTCalcHeaders(builder, records, "Female");
                    ExportObjectToCSVHelper.addRogueingOTHeaders(builder, records, "Female");
                    ExportObjectToCSVHelper.addRogueingOTCalcHeaders(builder, records, "Male");
                    ExportObjectToCSVHelper.addRogueingOTHeaders(builder, records, "Male");
                    ExportObjectToCSVHelper.addRogueingVolunteerCanolaHeaders(builder, records,"In Field");
                    ExportObjectToCSVHelper.addRogueingVolunteerCanolaHeaders(builder, records, "In Isolation");
                    ExportObjectToCSVHelper.addRogueingWeedHeaders(builder, records, "In Field");
                    ExportObjectToCSVHelper.addRogueingWeedHeaders(builder, records, "In Isolation");
                }

                // These eleven fixed cells follow the eleven fixed headers above in the same
                // order.
                builder.AddData(item.Variety);
                builder.AddData(item.SeedLot);
                builder.AddData(item.ParentLineCodeFemale);
                builder.AddData(item.ParentLotNumFemale);
                builder.AddData(item.ParentLineCodeMale);
                builder.AddData(item.ParentLotNumMale);
                builder.AddData(item.EstablishedHectares);
                
                builder.AddData(item.SeedingDate);
                builder.AddData(item.EmergenceDate);
                builder.AddData(item.CropStageFemale);
                builder.AddData(item.CropStageMale);
                // addRogueingOTCalcData takes only the item, while the other data helpers also get
                // the full record list; swapping a label or reordering these calls would put
                // values under the wrong headers.
                ExportObjectToCSVHelper.addRogueingOTCalcData(builder, item, "Female");
                ExportObjectToCSVHelper.addRogueingOTData(builder, records, item, "Female");
                ExportObjectToCSVHelper.addRogueingOTCalcData(builder, item, "Male");
                ExportObjectToCSVHelper.addRogueingOTData(builder, records, item, "Male");
                ExportObjectToCSVHelper.addRogueingVolunteerCanolaData(builder, records, item, "In Field");
                ExportObjectToCSVHelper.addRogueingVolunteerCanolaData(builder, records, item, "In Isolation");
                ExportObjectToCSVHelper.addRogueingWeedData(builder, records, item, "In Field");
                ExportObjectToCSVHelper.addRogueingWeedData(builder, records, item, "In Isolation");
                // Called once per record, after all of its cells, including those added by the
                // helpers.
                builder.NewData();
                
                i++;
            }

            return builder.ToString();
        }
    }
}
