/*
 * Writes the disease and isolation lists of records into a CSV as repeated column groups, one
 * group per list position, numbered from 1. Each header method adds one group of headers for every
 * position up to the longest list among all records. The matching data method is called per record
 * to fill the same groups, with blanks where that record's list is shorter. A column is kept when
 * colsToShow is null or holds its plain label, and header and data methods apply the same test in
 * the same order so cells stay under their headers.
 */
using ca.PriveRen.BraleRix.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        /// <summary>
        /// Adds the disease header groups, one per position up to the largest Diseases count in
        /// records. records must hold at least one item, since Max throws InvalidOperationException
        /// on an empty sequence. For example, records with 2, 0 and 3 diseases give groups 1 to 3,
        /// and a colsToShow that matches two labels makes that six headers.
        /// </summary>
        public static void addDiseaseHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            // Both instances serve only as targets of GetDisplayName to look up column labels.
            var rdm = new RecordDisplayItem ();
            var dm = new DiseaseModel ();
            // Each header is the Diseases label, the 1-based position, a dash and the column
            // label, so index 0 with the Type column reads as the Diseases label, then 1, then the
            // Type label.
            string format = rdm.GetDisplayName (r => r.Diseases) + " {0} - {1}";
            for (int i = 0; i < records.Max (r => r.Diseases.Count()); ++i)
            {
                // The filter compares against the bare column label, not the full numbered header,
                // so one entry in colsToShow keeps that column in every group.
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Type)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.Type)));
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Frequency)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.Frequency)));
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Counts)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.Counts)));
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.PercentSclerotiniaAffected)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.PercentSclerotiniaAffected)));
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.DateChecked)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.DateChecked)));
                // From here several columns use fixed text labels rather than display names, so
                // colsToShow must contain these exact strings to keep them.
                if (colsToShow == null || colsToShow.Contains ("Low Drainage"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Low Drainage"));
                if (colsToShow == null || colsToShow.Contains ("Machinery Area"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Machinery Area"));
                if (colsToShow == null || colsToShow.Contains ("Male Bays Walked"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Male Bays Walked"));
                // This header reads Clubroot Observed while addDiseaseData fills the column from
                // the Observed property.
                if (colsToShow == null || colsToShow.Contains ("Clubroot Observed"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Clubroot Observed"));
                if (colsToShow == null || colsToShow.Contains ("Observed In Canopy In Field"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Observed In Canopy In Field"));
                if (colsToShow == null || colsToShow.Contains ("Observed In Canopy Outside"))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), "Observed In Canopy Outside"));
                // OverThreshold closes each group; adding or moving a column here means changing
                // addDiseaseData at the same place and in its blank-column list.
                if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.OverThreshold)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), dm.GetDisplayName (d => d.OverThreshold)));
            }
        }
        /// <summary>
        /// Writes one record's disease cells after addDiseaseHeaders, given the same records and
        /// colsToShow, so the group count and column set match the headers. When record is one of
        /// records its list can't be longer than the maximum, so each of its entries is written.
        /// </summary>
        public static void addDiseaseData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            var dm = new DiseaseModel ();
            // Same bound as the header loop, so the record gets exactly as many groups as there
            // are header groups.
            for (int i = 0; i < records.Max (r => r.Diseases.Count ()); ++i)
            {
                // A record with fewer diseases than the longest one gets blank cells for each
                // missing entry, so later columns stay under their headers: one per disease
                // column shown, as many as the cells written for one entry below.
                if (i >= record.Diseases.Count ())
                    blankColumns (csv, shownColumns (colsToShow, dm.GetDisplayName (d => d.Type), dm.GetDisplayName (d => d.Frequency), dm.GetDisplayName (d => d.Counts),
                        dm.GetDisplayName (d => d.PercentSclerotiniaAffected), dm.GetDisplayName (d => d.DateChecked), "Low Drainage", "Machinery Area", "Male Bays Walked",
                        "Clubroot Observed", "Observed In Canopy In Field", "Observed In Canopy Outside", dm.GetDisplayName (d => d.OverThreshold)));
                else
                {
                    // Cells follow the header order and filter test exactly; reordering any pair
                    // here without the headers shifts every later cell under the wrong header.
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Type)))
                        csv.AddData (record.Diseases [i].Type);
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Frequency)))
                        csv.AddData (record.Diseases [i].Frequency);
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.Counts)))
                        csv.AddData (record.Diseases [i].Counts);
                    // This cell, like Distance for isolations, uses the AddData overload that
                    // takes an extra empty string.
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.PercentSclerotiniaAffected)))
                        csv.AddData (record.Diseases [i].PercentSclerotiniaAffected, "");
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.DateChecked)))
                        csv.AddData (record.Diseases [i].DateChecked);
                    if (colsToShow == null || colsToShow.Contains ("Low Drainage"))
                        csv.AddData (record.Diseases [i].LowDrainage);
                    if (colsToShow == null || colsToShow.Contains ("Machinery Area"))
                        csv.AddData (record.Diseases [i].MachineryArea);
                    if (colsToShow == null || colsToShow.Contains ("Male Bays Walked"))
                        csv.AddData (record.Diseases [i].MaleBaysWalked);
                    if (colsToShow == null || colsToShow.Contains ("Clubroot Observed"))
                        csv.AddData (record.Diseases [i].Observed);
                    if (colsToShow == null || colsToShow.Contains ("Observed In Canopy In Field"))
                        csv.AddData (record.Diseases [i].ObservedInCanopyInField);
                    if (colsToShow == null || colsToShow.Contains ("Observed In Canopy Outside"))
                        csv.AddData (record.Diseases [i].ObservedInCanopyOutside);
                    if (colsToShow == null || colsToShow.Contains (dm.GetDisplayName (d => d.OverThreshold)))
                        csv.AddData (record.Diseases [i].OverThreshold);
                }
            }
        }
        /// <summary>
        /// Isolation counterpart of addDiseaseHeaders, with five columns per group and the same
        /// need for a non-empty records list.
        /// </summary>
        public static void addIsolationHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            var rdm = new RecordDisplayItem ();
            var im = new IsolationModel ();
            // Headers read as the Isolations label, the 1-based position, a dash and the column
            // label.
            string format = rdm.GetDisplayName (r => r.Isolations) + " {0} - {1}";
            for (int i = 0; i < records.Max (r => r.Isolations.Count()); ++i)
            {
                // Every isolation column here takes its label from GetDisplayName, so colsToShow
                // must hold those display names.
                if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.ProductionType)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), im.GetDisplayName (p => p.ProductionType)));
                if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.CropType)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), im.GetDisplayName (p => p.CropType)));
                if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.FieldSize)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), im.GetDisplayName (p => p.FieldSize)));
                if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.Distance)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), im.GetDisplayName (p => p.Distance)));
                if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.Trait)))
                    csv.AddHeader (string.Format (format, (i + 1).ToString (), im.GetDisplayName (p => p.Trait)));
            }
        }
        /// <summary>
        /// Writes one record's isolation cells after addIsolationHeaders, with the same records and
        /// colsToShow. For example, a record with one isolation among records whose longest list
        /// has three gets one group of values, then two blank groups.
        /// </summary>
        public static void addIsolationData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            var im = new IsolationModel ();
            // Same bound as in addIsolationHeaders, keeping the group count equal to the header
            // groups.
            for (int i = 0; i < records.Max (r => r.Isolations.Count ()); ++i)
            {
                // A record with fewer isolations than the longest one gets blank cells for each
                // missing entry, so later columns line up: one per isolation column shown, as
                // many as the cells written for one entry below.
                if (i >= record.Isolations.Count ())
                    blankColumns (csv, shownColumns (colsToShow, im.GetDisplayName (p => p.ProductionType), im.GetDisplayName (p => p.CropType), im.GetDisplayName (p => p.FieldSize),
                        im.GetDisplayName (p => p.Distance), im.GetDisplayName (p => p.Trait)));
                else
                {
                    // Order and filter test match addIsolationHeaders; changing one without the
                    // other misaligns the row.
                    if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.ProductionType)))
                        csv.AddData (record.Isolations [i].ProductionType);
                    if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.CropType)))
                        csv.AddData (record.Isolations [i].CropType);
                    if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.FieldSize)))
                        csv.AddData (record.Isolations [i].FieldSize);
                    // Distance goes through the two-argument AddData overload, as
                    // PercentSclerotiniaAffected does for diseases.
                    if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.Distance)))
                        csv.AddData (record.Isolations [i].Distance, "");
                    if (colsToShow == null || colsToShow.Contains (im.GetDisplayName (p => p.Trait)))
                        csv.AddData (record.Isolations [i].Trait);
                }
            }
        }
    }
}
