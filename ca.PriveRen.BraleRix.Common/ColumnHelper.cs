/*
 * Builds the selectable column list for the Customer Report and applies a saved selection to it.
 * buildColumns turns the fixed header array into fresh ColumnModel objects that are all checked.
 * selectColumns then rewrites each Checked flag from a list of positions, so the two methods agree
 * only through the column order.
 */
using System.Collections.Generic;
using System.Linq;

namespace ca.PriveRen.BraleRix.Common
{
    public class ColumnModel
    {
        /// <summary>
        /// Set true for every column by buildColumns and overwritten by selectColumns whenever a
        /// selection list is given.
        /// </summary>
        public bool Checked { get; set; }
        // Header prefix to match; when "" the DisplayName is matched instead.
        public string ControlName { get; set; }
        /// <summary>
        /// For columns from buildColumns, exactly one entry of the report's header array, such as
        /// "Seed Lot".
        /// </summary>
        public string DisplayName { get; set; }
    }

    public static class ColumnHelper
    {
        // One entry per header group of the Customer Report, named as the report's headers begin.
        private static readonly string[] CustomerReportColumns =
        {
            "Seed Lot", "Created Date", "Created By", "Category", "Region", "Scout Names", "Client", "Grower Name",
            "Farm Name", "Contract Number", "Land Location", "Variety", "Parent Line Code", "Parent Lot Number",
            "Genetic Purity", "Target Stand", "Production Type", "Latitude", "Longitude", "Contracted Hectares",
            "Established Hectares", "Planted Hectares", "Crop Rotations", "Last Canola Crop", "Isolation",
            "Pre-Season Weeds", "Seed Drill Inspection Date", "Seeding Date", "Planting Configuration",
            "Seedbed Conditions", "Split Plant Date", "Moisture Conditions", "Seeding Depth", "Drill Opener",
            "Seed Delivered", "Seed Returned", "Emergence Date", "Female Stand Count", "Male Stand Count",
            "Average Plants", "Total Plants", "First Water Date", "Crop Stage", "Volunteer Counts", "10% Flower Date",
            "Parent Line Trim", "Untrimmed Final Flower Date", "Trimmed Final Flower Date", "Rogueing",
            "Pollinator Placement", "Pollinator Removal", "Removal Date Male", "Desiccation/Swathing Date",
            "Color Change %", "Projected Harvest Date", "Gross Yield Estimate", "Equipment Inspection", "Harvest Date",
            "Harvest Moisture %", "Harvest Green Seed %", "Bin", "Gross Seed Weight", "Tent", "Track Log", "Fertilizer",
            "Soil Test", "Pesticide", "Herbicide Drift", "Weed", "Insect", "Disease", "Actions", "Comments"
        };

        // Every Customer Report column, all checked.
        public static List<ColumnModel> buildColumns()
        {
            // Each call makes new ColumnModel objects, so changing Checked in one returned list
            // never affects another.
            return CustomerReportColumns.Select(c => new ColumnModel { Checked = true, ControlName = "", DisplayName = c }).ToList();
        }

        // Checks the columns whose index is in selectedList; a null list leaves every column checked.
        public static void selectColumns(List<ColumnModel> columns, List<int> selectedList)
        {
            if (selectedList == null)
            {
                return;
            }
            // Index i is the column's position in the list, so a selection matches the right
            // headers only while the list keeps the order buildColumns produced.
            for (int i = 0; i < columns.Count; i++)
            {
                // Example: selectedList {0, 2} checks "Seed Lot" and "Created By" and unchecks the
                // rest. An empty list unchecks every column, out-of-range indexes match nothing,
                // and repeated indexes change nothing.
                columns[i].Checked = selectedList.Contains(i);
            }
        }
    }
}
