/*
 * Writes the CSV columns for soil test results, rogueing OT calculation values, rogueing OT visits
 * and volunteer canola sightings. Each header method has a data method that writes values in the
 * same order, under the same filter checks and with the same early return. A data row lines up
 * with the header only when both get the same type or location, colsToShow and record list. A null
 * colsToShow exports every column; otherwise each column is written only when its filter key is in
 * the array. Repeating visit or sighting groups are widened to the largest count found across all
 * records, and records with fewer entries are padded with blanks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        /**
         * Soil
         * since the Other* columns could be dynamic depending on the user's custom type, re-handling this
         * instead of using the generic type below
         */
        public static void addSoilData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            // m is an empty model used only so GetDisplayName can resolve the names that
            // colsToShow is matched against; the values come from record.SoilTestResults, which
            // must be non-null.
            SoilModel m = new SoilModel();

            // A column is written when colsToShow is null or holds that property's display name
            // exactly. The order of these seven checks fixes the column order, so the matching
            // soil header code must keep the same order.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Nitrogen)))
            {
                csv.AddData(record.SoilTestResults.Nitrogen);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Phosphorus)))
            {
                csv.AddData(record.SoilTestResults.Phosphorus);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Potassium)))
            {
                csv.AddData(record.SoilTestResults.Potassium);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Sulphur)))
            {
                csv.AddData(record.SoilTestResults.Sulphur);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Boron)))
            {
                csv.AddData(record.SoilTestResults.Boron);
            }
            // Other.Type and Other.Value are read through SoilTestResults.Other, so that nested
            // object must also be non-null whenever either column is selected.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Other.Type)))
            {
                csv.AddData(record.SoilTestResults.Other.Type);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, s => s.Other.Value)))
            {
                csv.AddData(record.SoilTestResults.Other.Value);
            }
        }

        /**
         * Rogueing OT Calc
         * since the type is dynamic depending on the user, re-handling this
         * instead of using the generic type below
         */
        public static void addRogueingOTCalcHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string type, string[] colsToShow = null)
        {
            // Equals here is a case-sensitive ordinal comparison, and type must be non-null. Any
            // other value, such as "male", writes nothing, and addRogueingOTCalcData returns on
            // the same condition, so header and rows keep the same width.
            if (type.Equals("Male") == false && type.Equals("Female") == false) { return; } // no headers, no data

            // Produces, for example, "Rogueing OT Female <GeneticPurity display name> " with a
            // trailing space, because the format ends with a blank after {1}.
            string hName = "Rogueing OT {0} {1} ";
            RogueingOTModel m = new RogueingOTModel();

            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.GeneticPurity)))
            {
                csv.AddHeader(string.Format(hName, type, BraleRixHelpers.GetDisplayName(m, r => r.GeneticPurity)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.PlantCount)))
            {
                csv.AddHeader(string.Format(hName, type, BraleRixHelpers.GetDisplayName(m, r => r.PlantCount)));
            }
        }
        /// <summary>
        /// Uses the same early return and the same two checks in the same order as the header
        /// method. The values are taken from a RogueingOTModel built from type and record, not from
        /// the record's fields directly.
        /// </summary>
        public static void addRogueingOTCalcData(CSVBuilder csv, RecordDisplayItem record, string type, string[] colsToShow = null) {
            if (type.Equals("Male") == false && type.Equals("Female") == false) { return; } // no headers, no data

            RogueingOTModel m = new RogueingOTModel(type, record);

            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.GeneticPurity)))
            {
                csv.AddData(m.GeneticPurity);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.PlantCount)))
            {
                csv.AddData(m.PlantCount);
            }
        }

        /**
         * Rogueing OT
         * since the row has dynamic number of columns dependent upon the ParentType, re-handling this
         * instead of using the generic type below
         */
        public static void addRogueingOTHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string type, string[] colsToShow = null)
        {
            // Same guard as the calc methods: only "Male" or "Female" produce columns, and a null
            // type throws.
            if (type.Equals("Male") == false && type.Equals("Female") == false) { return; } // no headers, no data

            string hName = "Rogueing OT {0} {1} - {2}";
            // m only supplies display names for the header text; no values are read from it.
            RogueingOTListItem m = new RogueingOTListItem();

            // get the max rows
            int maxRows = records.Select(r => r.RogueingOTList.Where(rot => rot.ParentType.Equals(type)).Count()).Max();

            // cycle through the max number of rows
            for (int i = 0; i < maxRows; i++)
            {
                // Each visit index adds one group of up to seven columns. Records holding 2, 0 and
                // 3 "Male" entries give maxRows 3 and groups numbered 1 to 3. An empty records
                // list makes Max throw InvalidOperationException, and an item with a null
                // ParentType throws during the count.
                if (colsToShow == null || colsToShow.Contains("Date Observed"))
                {
                    // i + 1 numbers the groups from 1, e.g. "Rogueing OT Male 1 - <DateObserved
                    // display name>". The filter keys are literal strings for Date Observed and
                    // the four OT counts, but display names for RowsObserved and Distance.
                    // addRogueingOTData uses the same keys.
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.DateObserved)));
                }
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.RowsObserved)))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.RowsObserved)));
                }
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(m, r => r.Distance)))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.Distance)));
                }
                if (colsToShow == null || colsToShow.Contains("Fertile OT"))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.FertileOT)));
                }
                if (colsToShow == null || colsToShow.Contains("Partially Fertile OT"))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.PartiallyFertileOT)));
                }
                if (colsToShow == null || colsToShow.Contains("Sterile OT"))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.SterileOT)));
                }
                if (colsToShow == null || colsToShow.Contains("Other OT"))
                {
                    csv.AddHeader(string.Format(hName, type, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.OtherOT)));
                }
            }
        }
        /// <summary>
        /// maxRows is recomputed from the full records list for every record. This gives each row
        /// exactly as many visit groups as the header has, even when this record has fewer visits.
        /// </summary>
        public static void addRogueingOTData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string type, string[] colsToShow = null) {
            if (type.Equals("Male") == false && type.Equals("Female") == false) { return; } // no headers, no data

            // get the max rows
            int maxRows = records.Select(r => r.RogueingOTList.Where(rot => rot.ParentType.Equals(type)).Count()).Max();
            // recRows keeps the record's list order, so header group n holds this record's n-th
            // matching visit in list order, not a visit sorted by date.
            List<RogueingOTListItem> recRows = record.RogueingOTList.Where(rot => rot.ParentType.Equals(type)).ToList();

            // cycle through the max number of rows, blank out the columns where this record has no row
            for (int i = 0; i < maxRows; i++)
            {
                // Tracing maxRows 3 with recRows.Count() 2: i = 0 and 1 write real values, and i =
                // 2 falls into this branch and writes blanks for the shown visit columns.
                if (i >= recRows.Count())
                {
                    // One blank per visit column shown, seven when nothing is filtered.
                    RogueingOTListItem m = new RogueingOTListItem();
                    blankColumns(csv, shownColumns(colsToShow, "Date Observed", BraleRixHelpers.GetDisplayName(m, r => r.RowsObserved), BraleRixHelpers.GetDisplayName(m, r => r.Distance),
                        "Fertile OT", "Partially Fertile OT", "Sterile OT", "Other OT"));
                }
                else
                {
                    if (colsToShow == null || colsToShow.Contains("Date Observed"))
                    {
                        csv.AddData(recRows[i].DateObserved);
                    }
                    // The display name is taken from the row itself rather than an empty item. The
                    // key checked is still the RowsObserved name used by the header method.
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(recRows[i], r => r.RowsObserved)))
                    {
                        csv.AddData(recRows[i].RowsObserved);
                    }
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(recRows[i], r => r.Distance)))
                    {
                        csv.AddData(recRows[i].Distance);
                    }
                    if (colsToShow == null || colsToShow.Contains("Fertile OT"))
                    {
                        csv.AddData(recRows[i].FertileOT);
                    }
                    if (colsToShow == null || colsToShow.Contains("Partially Fertile OT"))
                    {
                        csv.AddData(recRows[i].PartiallyFertileOT);
                    }
                    if (colsToShow == null || colsToShow.Contains("Sterile OT"))
                    {
                        csv.AddData(recRows[i].SterileOT);
                    }
                    if (colsToShow == null || colsToShow.Contains("Other OT"))
                    {
                        csv.AddData(recRows[i].OtherOT);
                    }
                }
            }
        }
        
        /**
         * Rogueing Volunteer Canola
         * since the row has dynamic number of columns dependent upon the Location, re-handling this
         * instead of using the generic type below
         */
        public static void addRogueingVolunteerCanolaHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string location, string[] colsToShow = null) {
            // Only "In Field" and "In Isolation", compared case-sensitively, produce columns; the
            // data method returns on the same condition. A null location throws.
            if(location.Equals("In Field") == false && location.Equals("In Isolation") == false) { return; } // no headers, no data

            // Produces, for example, "Rogueing Volunteer In Field 2 - <VolunteerCount display
            // name>" for the second sighting group.
            string hName = "Rogueing Volunteer {0} {1} - {2}";
            RogueingVolunteerCanolaListItem m = new RogueingVolunteerCanolaListItem();

            // get the max rows
            int maxRows = records.Select(r => r.RogueingVolunteerCanolaList.Where(rvc => rvc.Location.Equals(location)).Count()).Max();

            // cycle through the max number of rows
            for (int i = 0; i < maxRows; i++)
            {
                // Unlike the soil and OT methods, all seven filter keys here are literal strings,
                // while the header text still comes from the display names. The data method checks
                // the same seven literals in the same order.
                if (colsToShow == null || colsToShow.Contains("Date Observed"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.DateObserved)));
                }
                if (colsToShow == null || colsToShow.Contains("Volunteer Count"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.VolunteerCount)));
                }
                if (colsToShow == null || colsToShow.Contains("Frequency"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.Frequency)));
                }
                if (colsToShow == null || colsToShow.Contains("Seed Crop Stage"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.SeedCropStage)));
                }
                if (colsToShow == null || colsToShow.Contains("Volunteer Canola Stage"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.VolunteerCanolaStage)));
                }
                if (colsToShow == null || colsToShow.Contains("HT Volunteer Canola"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.HTVolunteerCanola)));
                }
                if (colsToShow == null || colsToShow.Contains("Removal Complete Date"))
                {
                    csv.AddHeader(string.Format(hName, location, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(m, r => r.RemovalCompleteDate)));
                }
            }
        }
        public static void addRogueingVolunteerCanolaData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string location, string[] colsToShow = null) {
            // The guard must stay identical to the header method's guard, or rows would gain or
            // lose columns relative to the header.
            if (location.Equals("In Field") == false && location.Equals("In Isolation") == false) { return; } // no headers, no data

            // get the max rows
            int maxRows = records.Select(r => r.RogueingVolunteerCanolaList.Where(rvc => rvc.Location.Equals(location)).Count()).Max();
            // Sightings keep the record's list order. A list entry with a null Location throws
            // here and in the maxRows count above it.
            List<RogueingVolunteerCanolaListItem> recRows = record.RogueingVolunteerCanolaList.Where(rvc => rvc.Location.Equals(location)).ToList();

            // cycle through the max number of rows, blank out the columns where this record has no row
            for (int i = 0; i < maxRows; i++)
            {
                // With sightings of 1, 4 and 2 across records, maxRows is 4. The record with one
                // sighting writes values for i = 0 and blanks for i = 1 to 3.
                if (i >= recRows.Count())
                {
                    // One blank per sighting column shown, seven when no filter is given.
                    blankColumns(csv, shownColumns(colsToShow, "Date Observed", "Volunteer Count", "Frequency", "Seed Crop Stage", "Volunteer Canola Stage", "HT Volunteer Canola", "Removal Complete Date"));
                }
                else
                {
                    // These seven checks must stay in the order the header method uses, since each
                    // AddData fills the next column after the previous one.
                    if (colsToShow == null || colsToShow.Contains("Date Observed"))
                    {
                        csv.AddData(recRows[i].DateObserved);
                    }
                    if (colsToShow == null || colsToShow.Contains("Volunteer Count"))
                    {
                        csv.AddData(recRows[i].VolunteerCount);
                    }
                    if (colsToShow == null || colsToShow.Contains("Frequency"))
                    {
                        csv.AddData(recRows[i].Frequency);
                    }
                    if (colsToShow == null || colsToShow.Contains("Seed Crop Stage"))
                    {
                        csv.AddData(recRows[i].SeedCropStage);
                    }
                    if (colsToShow == null || colsToShow.Contains("Volunteer Canola Stage"))
                    {
                        csv.AddData(recRows[i].VolunteerCanolaStage);
                    }
                    if (colsToShow == null || colsToShow.Contains("HT Volunteer Canola"))
                    {
                        csv.AddData(recRows[i].HTVolunteerCanola);
                    }
                    if (colsToShow == null || colsToShow.Contains("Removal Complete Date"))
                    {
                        csv.AddData(recRows[i].RemovalCompleteDate);
                    }
                }
            }
        }
    }
}
