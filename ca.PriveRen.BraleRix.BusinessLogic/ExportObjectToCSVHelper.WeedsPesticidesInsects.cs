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
        /// Writes one numbered group of rogueing weed headers for each slot, using the same
        /// location filter and column order as addRogueingWeedData so headers and data line up.
        /// </summary>
        public static void addRogueingWeedHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string location, string[] colsToShow = null)
        {
            //This only applies to rogueing weed objects in fields and isolations
            if (!(location.Equals("In Field") || location.Equals("In Isolation"))) return;
            // Fills in as location, 1-based slot number, then field display name, for example
            // "Rogueing Weed In Field 2 - Weed Stage".
            string locHeader = "Rogueing Weed {0} {1} - {2}";
            RogueingWeedListItem protoRw = new RogueingWeedListItem();
            // Each record carries as many column groups as the record with the most weeds at this
            // location, so every row has the same width. Max() throws on an empty records list.
            for (int i = 0; i < records.Select(r => r.RogueingWeedList.Where(rw => rw.Location.Equals(location)).Count()).Max(); i++)
            {
                // Raw names are matched against colsToShow here, while the pesticide and insect
                // columns match on display names.
                if (colsToShow == null || colsToShow.Contains("Date Observed")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.DateObserved))); }
                if (colsToShow == null || colsToShow.Contains("Weed Observed")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.WeedObserved))); }
                if (colsToShow == null || colsToShow.Contains("Frequency")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.Frequency))); }
                if (colsToShow == null || colsToShow.Contains("Weed Stage")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.WeedStage))); }
                if (colsToShow == null || colsToShow.Contains("Crop Stage")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.CropStage))); }
                if (colsToShow == null || colsToShow.Contains("Removal Complete Date")) { csv.AddHeader(string.Format(locHeader, location, (i + 1).ToString(), protoRw.GetDisplayName(rw => rw.RemovalCompleteDate))); }
            }
        }

        /// <summary>
        /// Writes one row's rogueing weeds for one location, then pads with blank groups up to the
        /// maximum over all records.
        /// </summary>
        public static void addRogueingWeedData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string location, string[] colsToShow = null)
        {
            //Rogueing weeds are only recorded for In Field and In Isolation records, exit immediately if this is neither location
            if (!(location.Equals("In Field") || location.Equals("In Isolation"))) return;
            //Determine the maximum number of rogueing weeds at this location for all of the records we are exporting
            int maxRWperLoc = records.Select(r => r.RogueingWeedList.Where(rw => rw.Location.Equals(location)).Count()).Max();
            //Create a subset list of the rogueing weeds for this location
            List<RogueingWeedListItem> rogueingWeeds = record.RogueingWeedList.Where(rw => rw.Location.Equals(location)).ToList();
            //Cycle through adding each rogueing weed or a blank range of columns
            for (int i = 0; i < maxRWperLoc; i++)
            {
                if (i >= rogueingWeeds.Count)
                {
                    // One blank per rogueing weed column shown, six when nothing is filtered.
                    blankColumns(csv, shownColumns(colsToShow, "Date Observed", "Weed Observed", "Frequency", "Weed Stage", "Crop Stage", "Removal Complete Date"));
                } else
                {
                    // The order of these checks has to match the header order in
                    // addRogueingWeedHeaders.
                    if (colsToShow == null || colsToShow.Contains("Date Observed")) { csv.AddData(rogueingWeeds[i].DateObserved); }
                    if (colsToShow == null || colsToShow.Contains("Weed Observed")) { csv.AddData(rogueingWeeds[i].WeedObserved); }
                    if (colsToShow == null || colsToShow.Contains("Frequency")) { csv.AddData(rogueingWeeds[i].Frequency); }
                    if (colsToShow == null || colsToShow.Contains("Weed Stage")) { csv.AddData(rogueingWeeds[i].WeedStage); }
                    if (colsToShow == null || colsToShow.Contains("Crop Stage")) { csv.AddData(rogueingWeeds[i].CropStage); }
                    if (colsToShow == null || colsToShow.Contains("Removal Complete Date")) { csv.AddData(rogueingWeeds[i].RemovalCompleteDate); }
                }
            }
        }

        /// <summary>
        /// Builds one header group per product slot. Date, WaterRate and Delivery come from the
        /// pesticide, and the other columns come from the product.
        /// </summary>
        public static void addPesticideHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            // These prototype instances exist only to read display names and hold no data.
            RecordDisplayItem protoRecord = new RecordDisplayItem();
            //Build the title to display over the range of columns - need to interpolate in the index counter later
            string pestHeader = protoRecord.GetDisplayName(r => r.Pesticides) + " {0} - {1}";
            PesticideModel protoPest = new PesticideModel();
            ProductModel protoProduct = new ProductModel();
            // The number of column groups is the largest total product count over all pesticides
            // in any record, not the number of pesticides. A record with 2 pesticides of 3
            // products each needs 6 groups.
            for (int i = 0; i < records.Select(r => r.Pesticides.Sum(p => p.Products.Count())).Max(); i++)
            {
                // colsToShow is matched against display names, so the column picker has to supply
                // those exact strings.
                if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.Date))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoPest.GetDisplayName(p => p.Date))); }
                if (colsToShow == null || colsToShow.Contains(protoProduct.GetDisplayName(p => p.Name))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoProduct.GetDisplayName(p => p.Name))); }
                if (colsToShow == null || colsToShow.Contains(protoProduct.GetDisplayName(p => p.ApplicationRate))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoProduct.GetDisplayName(p => p.ApplicationRate))); }
                if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.WaterRate))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoPest.GetDisplayName(p => p.WaterRate))); }
                if (colsToShow == null || colsToShow.Contains(protoProduct.GetDisplayName(p => p.Type))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoProduct.GetDisplayName(p => p.Type))); }
                if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.Delivery))) { csv.AddHeader(string.Format(pestHeader, (i + 1).ToString(), protoPest.GetDisplayName(p => p.Delivery))); }
            }
        }

        public static void addPesticideData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            PesticideModel protoPest = new PesticideModel();
            ProductModel protoProd = new ProductModel();
            //Keep track of how many spot fills we do so we can correctly position the blanks later
            int totalColumnsOutput = 0;
            //Cycle through the pesticides in the record
            for (int i = 0; i < record.Pesticides.Count(); i++)
            {
                //Cycle through the products in this pesticide
                for (int j = 0; j < record.Pesticides[i].Products.Count(); j++, totalColumnsOutput++)
                {
                    if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.Date))) { csv.AddData(record.Pesticides[i].Date); }
                    if (colsToShow == null || colsToShow.Contains(protoProd.GetDisplayName(p => p.Name))) { csv.AddData(record.Pesticides[i].Products[j].Name); }
                    // The second argument is passed along with the rate to CSVBuilder.AddData. The
                    // Date, Name, Type and Delivery columns use the one-argument form.
                    if (colsToShow == null || colsToShow.Contains(protoProd.GetDisplayName(p => p.ApplicationRate))) { csv.AddData(record.Pesticides[i].Products[j].ApplicationRate, ""); }
                    if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.WaterRate))) { csv.AddData(record.Pesticides[i].WaterRate, ""); }
                    if (colsToShow == null || colsToShow.Contains(protoProd.GetDisplayName(p => p.Type))) { csv.AddData(record.Pesticides[i].Products[j].Type); }
                    if (colsToShow == null || colsToShow.Contains(protoPest.GetDisplayName(p => p.Delivery))) { csv.AddData(record.Pesticides[i].Delivery); }
                }
            }
            //Fill in the rest of the columns with blanks, if any
            fillBlanks(csv, totalColumnsOutput, records.Select(r => r.Pesticides.Sum(p => p.Products.Count())).Max(), shownColumns(colsToShow, protoPest.GetDisplayName(p => p.Date),
                protoProd.GetDisplayName(p => p.Name), protoProd.GetDisplayName(p => p.ApplicationRate), protoPest.GetDisplayName(p => p.WaterRate), protoProd.GetDisplayName(p => p.Type), protoPest.GetDisplayName(p => p.Delivery)));
        }

        /// <summary>
        /// Writes up to three columns per insect slot in the order Type, Unit, Value, and
        /// addInsectData writes them in the same order.
        /// </summary>
        public static void addInsectHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem protoRecord = new RecordDisplayItem();
            //The title for the columns to show - need to interpolate the index of it later
            string titleFormat = protoRecord.GetDisplayName(r => r.Insects) + " {0} - {1}";
            InsectModel protoInsect = new InsectModel();
            // The group count matches the record with the most insects. addInsectData loops over
            // the same bound, so both methods must keep using it.
            for (int i = 0; i < records.Max(r => r.Insects.Count()); i++)
            {
                if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Type))) { csv.AddHeader(string.Format(titleFormat, (i + 1).ToString(), protoInsect.GetDisplayName(p => p.Type))); }
                if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Unit))) { csv.AddHeader(string.Format(titleFormat, (i + 1).ToString(), protoInsect.GetDisplayName(p => p.Unit))); }
                if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Value))) { csv.AddHeader(string.Format(titleFormat, (i + 1).ToString(), protoInsect.GetDisplayName(p => p.Value))); }
            }
        }

        public static void addInsectData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            InsectModel protoInsect = new InsectModel();
            //Cycle through the insects in the record
            for (int i = 0; i < records.Max(r => r.Insects.Count()); i++)
            {
                //If the record for this row does not have an insect to use, then pad the row with empty strings
                if (i >= record.Insects.Count())
                {
                    // One blank per insect column shown, so short rows stay in line with the
                    // headers.
                    blankColumns(csv, shownColumns(colsToShow, protoInsect.GetDisplayName(p => p.Type), protoInsect.GetDisplayName(p => p.Unit), protoInsect.GetDisplayName(p => p.Value)));
                } else
                {
                    // The order here has to match the header order in addInsectHeaders.
                    if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Type))) { csv.AddData(record.Insects[i].Type); }
                    if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Unit))) { csv.AddData(record.Insects[i].Unit); }
                    if (colsToShow == null || colsToShow.Contains(protoInsect.GetDisplayName(p => p.Value))) { csv.AddData(record.Insects[i].Value); }
                }
            }
        }
    }
}
