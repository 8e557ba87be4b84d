/*
 * Static helpers that write grouped CSV columns for RecordDisplayItem exports into a shared
 * CSVBuilder. Groups come as a header method and a data method, and a caller needs to emit a
 * group's headers once and then its data once per record, passing the same records list and
 * colsToShow each time, so cells line up under headers. List-valued groups (scouts, crop
 * rotations, pre-weeds, weeds) take their column count from the longest list across all records
 * and pad shorter records with empty cells. Single-object groups (parent line trims, pollinator
 * placements) emit a fixed set of sub-columns, optionally filtered by display name. Header labels
 * come from GetDisplayName called through a newly constructed RecordDisplayItem, not from any
 * exported record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        #region Scouts

        public static void addScoutHeaders(CSVBuilder csv, List<RecordDisplayItem> records)
        {
            // A blank item is created here only so GetDisplayName can be called through it to
            // build header labels.
            RecordDisplayItem record = new RecordDisplayItem();
            // Column count is the largest scout count across all records, so every row gets the
            // same number of scout cells. Max throws on an empty list, so records must hold at
            // least one item.
            for (int i = 0; i < records.Max(r => r.ScoutNames.Count()); i++)
            {
                // Numbering starts at 1 because i is zero-based: if the longest scout list has
                // three entries, the headers are the ScoutNames display name followed by 1, 2 and
                // 3.
                csv.AddHeader(record.GetDisplayName(m => m.ScoutNames) + (i + 1).ToString());
            }
        }

        /// <summary>
        /// Needs the same records list that was given to addScoutHeaders, because the loop bound
        /// and so the number of cells must equal the header count.
        /// </summary>
        public static void addScoutData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record)
        {
            for (int i = 0; i < records.Max(r => r.ScoutNames.Count()); i++)
            {
                // Records with fewer scouts than the maximum get empty cells for the missing
                // positions; with a maximum of 3 and one scout, the cells are that name, "", "".
                if (i >= record.ScoutNames.Count)
                {
                    csv.AddData("");
                }
                else
                {
                    // Only each scout's Name is written, one scout per cell.
                    csv.AddData(record.ScoutNames[i].Name);
                }
            }
        }


       #endregion

        #region Crop Rotation

        public static void addCropRotationHeaders(CSVBuilder csv, List<RecordDisplayItem> records)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // Uses the same sizing as the scout columns: one header per position up to the longest
            // CropRotations list, and Max needs a non-empty records list.
            for (int i = 0; i < records.Max(r => r.CropRotations.Count()); i++)
            {
                csv.AddHeader(record.GetDisplayName(r => r.CropRotations) + (i + 1).ToString());
            }
        }

        /// <summary>
        /// The cell count comes from the whole records list, not from this record, so it matches
        /// the crop rotation headers.
        /// </summary>
        public static void addCropRotationData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record)
        {
            for (int i = 0; i < records.Max(r => r.CropRotations.Count()); i++)
            {
                 if (i >= record.CropRotations.Count())
                 {
                     csv.AddData("");
                 }
                 else
                 {
                     // Each rotation fills a single cell, with its Year and CropType joined by a
                     // colon.
                     csv.AddData(record.CropRotations[i].Year + ":" + record.CropRotations[i].CropType);
                 }
            }
        }

        #endregion
       
        #region PreWeed

        public static void addPreWeedHeaders(CSVBuilder csv, List<RecordDisplayItem> records)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // Column count is the longest PreWeeds list across all records.
            for (int i = 0; i < records.Max(r => r.PreWeeds.Count()); i++)
            {
                csv.AddHeader(record.GetDisplayName(r => r.PreWeeds) + (i + 1).ToString());
            }
        }

        public static void addPreWeedData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record)
        {

            for (int i = 0; i < records.Max(r => r.PreWeeds.Count()); i++)
            {
                if (i >= record.PreWeeds.Count())
                {
                    csv.AddData("");
                }
                else
                {
                    // Type and Frequency share one cell, joined by a colon, in the same format
                    // used for the weed cells below.
                    csv.AddData(record.PreWeeds[i].Type + ":" + record.PreWeeds[i].Frequency);
                }
            }
        }
        #endregion
       
        #region PostWeed

        public static void addWeedHeaders(CSVBuilder csv, List<RecordDisplayItem> records)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // Column count is the longest Weeds list, which addeWeedData must use as well.
            for (int i = 0; i < records.Max(r => r.Weeds.Count()); i++)
            {
                csv.AddHeader(record.GetDisplayName(r => r.Weeds) + (i + 1).ToString());
            }
        }

        /// <summary>
        /// This is the data counterpart to addWeedHeaders. It pads records that have fewer weeds
        /// with empty cells in the same way as the other list groups.
        /// </summary>
        public static void addeWeedData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record)
        {
             for (int i = 0; i < records.Max(r => r.Weeds.Count()); i++)
             {
                 if (i >= record.Weeds.Count())
                 {
                     csv.AddData("");
                 }
                 else
                 {
                     csv.AddData(record.Weeds[i].Type + ":" + record.Weeds[i].Frequency);
                 }
             }
        }
        #endregion

        #region Parent Line Trim Female

        public static void addParentLineTrimFemaleHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // The {0} placeholder takes each sub-field's display name, so every header reads as
            // the group's display name, a dash, then the field's name.
            string formatter = record.GetDisplayName(r => r.ParentLineTrimFemale) + " - {0}";
            // A null colsToShow includes all three columns. Otherwise a column is kept only when
            // its sub-field display name, without the group prefix, exactly matches an entry,
            // because Contains on a string array compares whole strings.
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.Date)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimFemale.GetDisplayName(r => r.Date)));
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.BaysPercent)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimFemale.GetDisplayName(r => r.BaysPercent)));
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.Intensity)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimFemale.GetDisplayName(r => r.Intensity)));
            }
        }

        /// <summary>
        /// Runs the same three checks as the header method, in the same order (Date, BaysPercent,
        /// Intensity). Changing the order or a condition in only one of the two methods would put
        /// values under the wrong headers.
        /// </summary>
        public static void addParentLineTrimFemaleData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.Date)))
            {
                csv.AddData(record.ParentLineTrimFemale.Date);
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.BaysPercent)))
            {
                csv.AddData(record.ParentLineTrimFemale.BaysPercent, "");
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimFemale.GetDisplayName(r => r.Intensity)))
            {
                csv.AddData(record.ParentLineTrimFemale.Intensity);
            }
        }

        #endregion

        #region Parent Line Trim Male

        /// <summary>
        /// Mirrors the female trim headers: the same three sub-columns, the same filter and the
        /// same label format, with the male group's display name.
        /// </summary>
        public static void addParentLineTrimMaleHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            string formatter = record.GetDisplayName(r => r.ParentLineTrimMale) + " - {0}";
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.Date)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimMale.GetDisplayName(r => r.Date)));
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.BaysPercent)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimMale.GetDisplayName(r => r.BaysPercent)));
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.Intensity)))
            {
                csv.AddHeader(string.Format(formatter, record.ParentLineTrimMale.GetDisplayName(r => r.Intensity)));
            }
        }

        /// <summary>
        /// The column order and filter here must match addParentLineTrimMaleHeaders for the same
        /// colsToShow.
        /// </summary>
        public static void addParentLineTrimMaleData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.Date)))
            {
                csv.AddData(record.ParentLineTrimMale.Date);
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.BaysPercent)))
            {
                csv.AddData(record.ParentLineTrimMale.BaysPercent, "");
            }
            if (colsToShow == null || colsToShow.Contains(record.ParentLineTrimMale.GetDisplayName(r => r.Intensity)))
            {
                csv.AddData(record.ParentLineTrimMale.Intensity);
            }
        }

        #endregion

        #region Leaf Cutter Pollinator

        public static void addLeafCutterHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // Headers get the literal prefix "Pollinator Placement - " before the group name,
            // giving labels of the form "Pollinator Placement - <leaf cutter name> - <field
            // name>".
            string formatter = "Pollinator Placement - " + record.GetDisplayName(r => r.LeafCutterPlacement) + " - {0}";
            // Filtering looks only at the sub-field display name, so a colsToShow entry is matched
            // against the Date or Total name alone, without the prefix.
            if (colsToShow == null || colsToShow.Contains(record.LeafCutterPlacement.GetDisplayName(p => p.Date)))
            {
                csv.AddHeader(string.Format(formatter, record.LeafCutterPlacement.GetDisplayName(r => r.Date)));
            }
            if (colsToShow == null || colsToShow.Contains(record.LeafCutterPlacement.GetDisplayName(p => p.Total)))
            {
                csv.AddHeader(string.Format(formatter, record.LeafCutterPlacement.GetDisplayName(r => r.Total)));
            }
        }

        /// <summary>
        /// Writes Date and then Total under the same conditions as addLeafCutterHeaders, so the
        /// cells fall under the right headers.
        /// </summary>
        public static void addLeafCutterData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.LeafCutterPlacement.GetDisplayName(p => p.Date)))
            {
                csv.AddData(record.LeafCutterPlacement.Date);
            }
            if (colsToShow == null || colsToShow.Contains(record.LeafCutterPlacement.GetDisplayName(p => p.Total)))
            {
                csv.AddData(record.LeafCutterPlacement.Total);
            }
        }

        #endregion

        #region Honey Pollinator

        public static void addHoneyPlacementHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            // Uses the same prefix and format as the leaf cutter headers. There are four
            // sub-columns here (first, second and third date, then total), and each one is
            // included on its own test against colsToShow.
            string formatter = "Pollinator Placement - " + record.GetDisplayName(r => r.HoneyPlacement) + " - {0}";
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.FirstDate)))
            {
                csv.AddHeader(string.Format(formatter, record.HoneyPlacement.GetDisplayName(r => r.FirstDate)));
            }
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.SecondDate)))
            {
                csv.AddHeader(string.Format(formatter, record.HoneyPlacement.GetDisplayName(r => r.SecondDate)));
            }
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.ThirdDate)))
            {
                csv.AddHeader(string.Format(formatter, record.HoneyPlacement.GetDisplayName(r => r.ThirdDate)));
            }
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.Total)))
            {
                csv.AddHeader(string.Format(formatter, record.HoneyPlacement.GetDisplayName(r => r.Total)));
            }
        }
        #endregion
    }
}
