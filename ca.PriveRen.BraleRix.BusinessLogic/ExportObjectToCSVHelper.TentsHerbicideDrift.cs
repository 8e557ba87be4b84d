/*
 * Writes the tent and herbicide-drift sections of a CSV export through a CSVBuilder. Each record
 * can hold a different number of tents, so addTentHeaders repeats every tent field once per tent
 * index, up to the largest tent count among the records. addTentData then fills one record's cells
 * in the same field order and pads missing tents with blanks, so every row has the same width.
 * Both tent methods must get the same records list and the same colsToShow, or rows drift out of
 * line with the headers. Herbicide-drift headers are a single fixed set of up to six columns.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {

        /// <summary>
        /// Adds one block of tent headers per tent index. The field order of the checks below must
        /// match the AddData order in addTentData field for field, or values land under the wrong
        /// headers.
        /// </summary>
        public static void addTentHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            // These instances only serve as the first argument to GetDisplayName, whose results
            // become the header text and the names matched against colsToShow.
            RecordDisplayItem recordDisplayItem = new RecordDisplayItem();
            TentListItem t = new TentListItem();

            // Format slot {0} takes the 1-based tent number and {1} takes the field's display
            // name. If the Tents display name were "Tents", the second tent's Variety column would
            // read "Tents 2 - " followed by the Variety display name.
            string headerString = BraleRixHelpers.GetDisplayName(recordDisplayItem, r => r.Tents) + " {0} - {1}";
            // Max on an empty list throws InvalidOperationException, so at least one record is
            // required. If every record has zero tents, the max is 0 and no tent headers are
            // added.
            int maxNumOfTents = records.Max(r => r.Tents.Count());
            for (int i = 0; i < maxNumOfTents; i++)
            {
                // A null filter shows every field. Otherwise a field is shown only when colsToShow
                // holds its bare display name, without the tent prefix. Because of that, one entry
                // keeps or drops that field for every tent index alike.
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Variety)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.Variety)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Coordinates)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.Coordinates)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.LotNumber)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.LotNumber)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.FemaleLineCode)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.FemaleLineCode)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.MaleLineCode)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.MaleLineCode)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.FemaleLotNumber)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.FemaleLotNumber)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.MaleLotNumber)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.MaleLotNumber)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.CropStageFemale)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.CropStageFemale)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.CropStageMale)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.CropStageMale)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.GrossHarvestWeight)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.GrossHarvestWeight)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.TentErectionDate)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.TentErectionDate)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.TentRemovalDate)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.TentRemovalDate)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.SwathingDate)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.SwathingDate)));
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.HarvestDate)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.HarvestDate)));
                // With no filter, each tent block ends here at 15 columns. With three tents that
                // gives 45 tent headers.
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Comments)))
                    csv.AddHeader(string.Format(headerString, (i + 1).ToString(), BraleRixHelpers.GetDisplayName(t, p => p.Comments)));
            }
        }

        /// <summary>
        /// Writes one record's tent cells. records is the whole export and is used only to size the
        /// row, so it must be the same list that was passed to addTentHeaders.
        /// </summary>
        public static void addTentData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            // Used only as a source of display names for the filter checks. No tent data comes
            // from this instance.
            TentListItem t = new TentListItem();

            // Recomputed from the same list so this row gets as many tent blocks as there are
            // header blocks. For example, tent counts of 2, 0 and 3 give 3 blocks for every row.
            int maxNumOfTents = records.Max(r => r.Tents.Count());
            for (int i = 0; i < maxNumOfTents; i++)
            {
                // With the counts above, the record with 2 tents writes its two tents and then
                // reaches this branch once, at i = 2. The record with 0 tents takes this branch
                // for all three indexes.
                if (i >= record.Tents.Count)
                {
                    // A record with fewer tents than the widest record gets blank cells so later
                    // columns stay aligned with the headers: one per tent field below that is
                    // shown, 15 with no filter.
                    blankColumns(csv, shownColumns(colsToShow, BraleRixHelpers.GetDisplayName(t, p => p.Variety), BraleRixHelpers.GetDisplayName(t, p => p.Coordinates),
                        BraleRixHelpers.GetDisplayName(t, p => p.LotNumber), BraleRixHelpers.GetDisplayName(t, p => p.FemaleLineCode), BraleRixHelpers.GetDisplayName(t, p => p.MaleLineCode),
                        BraleRixHelpers.GetDisplayName(t, p => p.FemaleLotNumber), BraleRixHelpers.GetDisplayName(t, p => p.MaleLotNumber), BraleRixHelpers.GetDisplayName(t, p => p.CropStageFemale),
                        BraleRixHelpers.GetDisplayName(t, p => p.CropStageMale), BraleRixHelpers.GetDisplayName(t, p => p.GrossHarvestWeight), BraleRixHelpers.GetDisplayName(t, p => p.TentErectionDate),
                        BraleRixHelpers.GetDisplayName(t, p => p.TentRemovalDate), BraleRixHelpers.GetDisplayName(t, p => p.SwathingDate), BraleRixHelpers.GetDisplayName(t, p => p.HarvestDate),
                        BraleRixHelpers.GetDisplayName(t, p => p.Comments)));
                }
                else
                {
                    // Each condition repeats the header check for the same field, so a column is
                    // written here exactly when its header was added.
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Variety)))
                        csv.AddData(record.Tents[i].Variety);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Coordinates)))
                        csv.AddData(record.Tents[i].Coordinates);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.LotNumber)))
                        csv.AddData(record.Tents[i].LotNumber);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.FemaleLineCode)))
                        csv.AddData(record.Tents[i].FemaleLineCode);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.MaleLineCode)))
                        csv.AddData(record.Tents[i].MaleLineCode);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.FemaleLotNumber)))
                        csv.AddData(record.Tents[i].FemaleLotNumber);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.MaleLotNumber)))
                        csv.AddData(record.Tents[i].MaleLotNumber);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.CropStageFemale)))
                        csv.AddData(record.Tents[i].CropStageFemale);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.CropStageMale)))
                        csv.AddData(record.Tents[i].CropStageMale);
                    // GrossHarvestWeight is the only tent field written through the two-argument
                    // AddData overload, with an empty string as the extra argument. The
                    // blank-padding list still counts it in this same position.
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.GrossHarvestWeight)))
                        csv.AddData(record.Tents[i].GrossHarvestWeight, "");
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.TentErectionDate)))
                        csv.AddData(record.Tents[i].TentErectionDate);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.TentRemovalDate)))
                        csv.AddData(record.Tents[i].TentRemovalDate);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.SwathingDate)))
                        csv.AddData(record.Tents[i].SwathingDate);
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.HarvestDate)))
                        csv.AddData(record.Tents[i].HarvestDate);
                    // Comments closes the block, matching the last header in addTentHeaders. A new
                    // field has to be added at the same place in the header method, in this branch
                    // and in the blank-padding list.
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(t, p => p.Comments)))
                        csv.AddData(record.Tents[i].Comments);
                }
            }
        }

        /// <summary>
        /// Adds the herbicide-drift headers once per export, not once per index as for tents. There
        /// are up to six columns, filtered by colsToShow with the same bare-display-name rule.
        /// </summary>
        public static void addHerbicideDriftHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            // Both instances only supply display names: the HerbicideDrift label for the prefix
            // and the field names for each column.
            RecordDisplayItem recordDisplayItem = new RecordDisplayItem();
            HerbicideDriftListItem hid = new HerbicideDriftListItem();

            // There is only one format slot because drift columns carry no index. Each header is
            // the HerbicideDrift display name, a space, then the field's display name.
            string headerString = BraleRixHelpers.GetDisplayName(recordDisplayItem, r => r.HerbicideDrift) + " {0}";

            // A null colsToShow shows all six columns. Otherwise a field's display name must
            // appear in colsToShow exactly for its column to be added.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.ApplicationDate)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.ApplicationDate)));
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.HerbicideName)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.HerbicideName)));
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.MaleAffected)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.MaleAffected)));
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.FemaleAffected)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.FemaleAffected)));
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.TotalBaysAffected)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.TotalBaysAffected)));
            // This is the last drift column. Any data writer for this section has to follow the
            // same six-field order and the same filter checks.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName(hid, p => p.MoralityAffectedAreas)))
                csv.AddHeader(string.Format(headerString, BraleRixHelpers.GetDisplayName(hid, p => p.MoralityAffectedAreas)));
        }

    }
}
