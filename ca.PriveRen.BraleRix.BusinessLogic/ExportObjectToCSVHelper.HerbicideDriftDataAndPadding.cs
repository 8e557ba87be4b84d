/*
 * Writes one record's herbicide drift values into the current CSV row, limited to the columns
 * named in colsToShow, or all six when it is null. When the record has no drift data, it writes as
 * many blanks as shownColumns counts for the same six names, so the row keeps the same width
 * either way. fillBlanks and blankColumns pad rows with empty cells, a fixed number of blank
 * groups at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        public static void addHerbicideDriftData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            // hd is an empty instance used only so GetDisplayName can read each column's name from
            // its properties.
            HerbicideDriftListItem hd = new HerbicideDriftListItem();
            if (record.HerbicideDrift == null)
            {
                // With colsToShow null this writes six blanks, matching the six values the other
                // branch would write.
                blankColumns(csv, shownColumns(colsToShow, hd.GetDisplayName(p => p.ApplicationDate), hd.GetDisplayName(p => p.HerbicideName), hd.GetDisplayName(p => p.MaleAffected),
                    hd.GetDisplayName(p => p.FemaleAffected), hd.GetDisplayName(p => p.TotalBaysAffected), hd.GetDisplayName(p => p.MoralityAffectedAreas)));
            }
            else
            {
                // Each column is written only if colsToShow is null or names it, and the order
                // here must match the order of names counted in the blank branch.
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.ApplicationDate))) csv.AddData(record.HerbicideDrift.ApplicationDate);
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.HerbicideName))) csv.AddData(record.HerbicideDrift.HerbicideName);
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.MaleAffected))) csv.AddData(record.HerbicideDrift.MaleAffected);
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.FemaleAffected))) csv.AddData(record.HerbicideDrift.FemaleAffected);
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.TotalBaysAffected))) csv.AddData(record.HerbicideDrift.TotalBaysAffected, "");
                if (colsToShow == null || colsToShow.Contains(hd.GetDisplayName(p => p.MoralityAffectedAreas))) csv.AddData(record.HerbicideDrift.MoralityAffectedAreas, "");
            }
        }

        /// <summary>
        /// Pads from count up to maxCount groups of colCount blanks; for example count 2, maxCount
        /// 5 and colCount 3 write 9 blanks, and count at or above maxCount writes nothing.
        /// </summary>
        private static void fillBlanks(CSVBuilder csv, int count, int maxCount, int colCount)
        {
            for (int c = count; c < maxCount; c++)
            {
                blankColumns(csv, colCount);
            }
        }

        /// <summary>
        /// How many of a group's columns colsToShow shows, all of them when it is null, so a blank
        /// group is as wide as a written one whatever other names colsToShow holds.
        /// </summary>
        private static int shownColumns(string[] colsToShow, params string[] columns)
        {
            // For example, a colsToShow holding one of these names plus names of other groups
            // gives 1.
            return colsToShow == null ? columns.Length : columns.Count(colsToShow.Contains);
        }

        private static void blankColumns(CSVBuilder csv, int numOfBlanks)
        {
            // A count of zero or less writes nothing.
            for (int c = 0; c < numOfBlanks; c++)
            {
                csv.AddData("");
            }
        }
    }
}
