/*
 * Turns a list of record display items into CSV text for a certification report. The first record
 * supplies the header row through display names, and every record then adds one data row in the
 * same column order. Six crop-rotation columns cover the current year and the five years before
 * it. Seed delivered and returned amounts are written with the base class's three-decimal format.
 */
using ca.PriveRen.BraleRix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    // implements a certification report for either a
    // customer or internal user. the returned string is a 
    // CSV string, ready to be delivered to the client or written to disk.
    public class CertificationReport : SelteZoDataReport
    {
        /// <summary>
        /// Passes the records and the client flag to the base class, which stores them.
        /// </summary>
        public CertificationReport(List<RecordDisplayItem> records, bool isClient) :
            base(records, isClient)
        {
        }

        //---------------------------------------------------------------
        // interface implementation for abstract base class

        public override String buildReport()
        {
            // Collects headers and rows, and its ToString at the end produces the finished text.
            CSVBuilder csv = new CSVBuilder();
            // Used only so that headers are added once, before the first row; with an empty record
            // list the loop never runs and no headers are added.
            int count = 0;

            foreach (var record in records)
            {
                // add the headers first
                if (count == 0)
                {
                    // Each header is read from the record's display name for the selected
                    // property, so the header order must match the AddData order below.
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                       r.Variety));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.SeedLot));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.PlantedHectares));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.LandLocation));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.Latitude));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.Longitude));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.Region));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.GrowerName));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.CreatedBy));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.SeedingDate));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                     r.ParentLineCodeFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.ParentLotNumFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.ParentLineCodeMale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.ParentLotNumMale));

                    // The loop runs with i from 0 to 5, giving six columns; in year Y they are
                    // labelled Y, Y-1, down to Y-5.
                    for (int i = 0; i <= 5; i++)
                    {
                        csv.AddHeader(String.Format("Crop Rotation - {0}", DateTime.Today.AddYears(i * -1).Year.ToString()));
                    }

                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.SeedDeliveredFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.SeedReturnedFemale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.SeedDeliveredMale));
                    csv.AddHeader(BraleRixHelpers.GetDisplayName(record, r =>
                      r.SeedReturnedMale));
                }
                // The data cells follow the header order exactly, and a missing or extra cell
                // would shift later values under the wrong headings.
                csv.AddData(record.Variety);

                csv.AddData(record.SeedLot);
                // This value, together with latitude and longitude, goes through the overload that
                // takes a format, with an empty format string.
                csv.AddData(record.PlantedHectares, "");
                csv.AddData(record.LandLocation);
                csv.AddData(record.Latitude, "");
                csv.AddData(record.Longitude, "");
                csv.AddData(record.Region);
                csv.AddData(record.GrowerName);
                csv.AddData(record.CreatedBy);
                csv.AddData(record.SeedingDate);
                csv.AddData(record.ParentLineCodeFemale);
                csv.AddData(record.ParentLotNumFemale);
                csv.AddData(record.ParentLineCodeMale);
                csv.AddData(record.ParentLotNumMale);


                for (int i = 0; i <= 5; i++)
                {
                    // Computed the same way as the header labels, so each cell lines up with its
                    // year column.
                    int curYear = DateTime.Today.AddYears(i * -1).Year;

                    // Rotations with no year are skipped, and if several share a year only the
                    // first one is used.
                    var rotation = record.CropRotations.Where(r=>r.Year.HasValue && r.Year.Value == curYear).FirstOrDefault();
                    if (rotation == null)
                    {
                        // An empty cell keeps the row's column count equal to the header count.
                        csv.AddData("");
                    }
                    else
                    {
                        csv.AddData(rotation.CropType);
                    }
                }
                csv.AddData(record.SeedDeliveredFemale, FORMAT_3DECIMAL);
                csv.AddData(record.SeedReturnedFemale, FORMAT_3DECIMAL);
                csv.AddData(record.SeedDeliveredMale, FORMAT_3DECIMAL);
                csv.AddData(record.SeedReturnedMale, FORMAT_3DECIMAL);

                // Ends the current row so the next record starts a new line.
                csv.NewData();
                count++;
            }
            return csv.ToString();
        }
    }
}
