/*
 * Writes CSV header and data cells for several groups of a record's fields: honey placement and
 * removal dates, bin label and coordinates, gross seed weight, field-walk track logs and planting
 * configuration. Each group's header and data methods append columns to the shared CSVBuilder in a
 * fixed order, so the caller must run them in matching sequence for cells to line up under their
 * headers. colsToShow filters columns by the bare display name of each property; null writes every
 * column. Header text comes from display names on fresh model instances, never from record values.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        #region HoneyPlacement

        /// <summary>
        /// Appends FirstDate, SecondDate, ThirdDate and Total in that order, each only when its
        /// display name passes the filter.
        /// </summary>
        public static void addHoneyPlacementData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record,
            string[] colsToShow = null)
        {
            // Contains is an exact match on the display name, so an empty colsToShow array writes
            // no cells at all, unlike null, which writes them all.
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.FirstDate)))
                csv.AddData(record.HoneyPlacement.FirstDate);
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.SecondDate)))
                csv.AddData(record.HoneyPlacement.SecondDate);
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.ThirdDate)))
                csv.AddData(record.HoneyPlacement.ThirdDate);
            if (colsToShow == null || colsToShow.Contains(record.HoneyPlacement.GetDisplayName(p => p.Total)))
                csv.AddData(record.HoneyPlacement.Total);
        }

        #endregion

        #region HoneyRemoval

        /// <summary>
        /// Each header reads "Pollinator Removal - &lt;HoneyRemoval name&gt; - &lt;field name&gt;",
        /// but the filter still checks only the bare field name, so colsToShow entries never
        /// include the prefix.
        /// </summary>
        public static void addHoneyRemovalHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            // A fresh RecordDisplayItem supplies display names only, so the header row is the same
            // whatever records are passed.
            RecordDisplayItem item = new RecordDisplayItem();
            string formatter = "Pollinator Removal - " + item.GetDisplayName(r => r.HoneyRemoval) + " - " + "{0}";
            if (colsToShow == null || colsToShow.Contains(item.HoneyRemoval.GetDisplayName(p => p.FirstDate)))
                csv.AddHeader(string.Format(formatter, item.HoneyRemoval.GetDisplayName(r => r.FirstDate)));
            if (colsToShow == null || colsToShow.Contains(item.HoneyRemoval.GetDisplayName(p => p.SecondDate)))
                csv.AddHeader(string.Format(formatter, item.HoneyRemoval.GetDisplayName(r => r.SecondDate)));
            if (colsToShow == null || colsToShow.Contains(item.HoneyRemoval.GetDisplayName(p => p.ThirdDate)))
                csv.AddHeader(string.Format(formatter, item.HoneyRemoval.GetDisplayName(r => r.ThirdDate)));
        }

        /// <summary>
        /// The checks run in the same order as addHoneyRemovalHeaders; any change to one method's
        /// order or filter must be made in the other, or dates shift under the wrong headers.
        /// </summary>
        public static void addHoneyRemovalData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record,
            string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.HoneyRemoval.GetDisplayName(p => p.FirstDate)))
                csv.AddData(record.HoneyRemoval.FirstDate);
            if (colsToShow == null || colsToShow.Contains(record.HoneyRemoval.GetDisplayName(p => p.SecondDate)))
                csv.AddData(record.HoneyRemoval.SecondDate);
            if (colsToShow == null || colsToShow.Contains(record.HoneyRemoval.GetDisplayName(p => p.ThirdDate)))
                csv.AddData(record.HoneyRemoval.ThirdDate);
        }

        #endregion



        #region Bins

        /// <summary>
        /// Headers take the form "&lt;Bin name&gt; - &lt;field name&gt;", covering Labelled,
        /// Latitude and Longitude.
        /// </summary>
        public static void addBinHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem item = new RecordDisplayItem();
            string formatter = item.GetDisplayName(r => r.Bin) + " - " + "{0}";
            if (colsToShow == null || colsToShow.Contains(item.Bin.GetDisplayName(p => p.Labelled)))
                csv.AddHeader(string.Format(formatter, item.Bin.GetDisplayName(p => p.Labelled)));
            if (colsToShow == null || colsToShow.Contains(item.Bin.GetDisplayName(p => p.Latitude)))
                csv.AddHeader(string.Format(formatter, item.Bin.GetDisplayName(r => r.Latitude)));
            if (colsToShow == null || colsToShow.Contains(item.Bin.GetDisplayName(p => p.Longitude)))
                csv.AddHeader(string.Format(formatter, item.Bin.GetDisplayName(r => r.Longitude)));
        }

        /// <summary>
        /// Writes Labelled, Latitude and Longitude in the order addBinHeaders emits their headers,
        /// under the same filter.
        /// </summary>
        public static void addBinData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record,
            string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.Bin.GetDisplayName(p => p.Labelled)))
                csv.AddData(record.Bin.Labelled);
            if (colsToShow == null || colsToShow.Contains(record.Bin.GetDisplayName(p => p.Latitude)))
                csv.AddData(record.Bin.Latitude, "");
            if (colsToShow == null || colsToShow.Contains(record.Bin.GetDisplayName(p => p.Longitude)))
                csv.AddData(record.Bin.Longitude, "");
        }

        #endregion


        #region GrossSeedWeight

        /// <summary>
        /// Unlike the other groups, these headers carry no group prefix, so each header text is the
        /// same bare display name that colsToShow is matched against.
        /// </summary>
        public static void addGrossSeedWeightHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem item = new RecordDisplayItem();
            if (colsToShow == null || colsToShow.Contains(item.GrossSeedWeight.GetDisplayName(r => r.Scale)))
                csv.AddHeader(item.GrossSeedWeight.GetDisplayName(r => r.Scale));
            if (colsToShow == null || colsToShow.Contains(item.GrossSeedWeight.GetDisplayName(r => r.Measurement)))
                csv.AddHeader(item.GrossSeedWeight.GetDisplayName(r => r.Measurement));
            if (colsToShow == null || colsToShow.Contains(item.GrossSeedWeight.GetDisplayName(r => r.Estimate)))
                csv.AddHeader(item.GrossSeedWeight.GetDisplayName(r => r.Estimate));
        }

        /// <summary>
        /// Scale, Measurement and Estimate follow the header order of addGrossSeedWeightHeaders,
        /// each passed with an empty string as the second AddData argument, as the bin coordinates
        /// are.
        /// </summary>
        public static void addGrossSeedWeightData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record,
            string[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(record.GrossSeedWeight.GetDisplayName(r => r.Scale)))
                csv.AddData(record.GrossSeedWeight.Scale, "");
            if (colsToShow == null || colsToShow.Contains(record.GrossSeedWeight.GetDisplayName(r => r.Measurement)))
                csv.AddData(record.GrossSeedWeight.Measurement, "");
            if (colsToShow == null || colsToShow.Contains(record.GrossSeedWeight.GetDisplayName(r => r.Estimate)))
                csv.AddData(record.GrossSeedWeight.Estimate, "");
        }

        #endregion

        #region FieldWalk

        /// <summary>
        /// Emits one Date/Scout header pair per track-log slot, numbered from 1, with the slot
        /// count taken as the largest TrackLogs count across all records. For records holding 1, 3
        /// and 2 logs this gives three pairs, "&lt;TrackLogs name&gt; 1 - &lt;Date name&gt;"
        /// through "&lt;TrackLogs name&gt; 3 - &lt;Scout name&gt;". Max on an empty records list
        /// throws, so records must hold at least one item.
        /// </summary>
        public static void addFieldWalkHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem item = new RecordDisplayItem();
            TrackLogModel model = new TrackLogModel();
            string formatter = item.GetDisplayName(r => r.TrackLogs) + " {0} - {1}";
            for (int c = 0; c < records.Max(r => r.TrackLogs.Count()); c++)
            {
                // The filter is applied per field inside the loop, so hiding Scout drops it from
                // every slot while keeping each Date.
                if (colsToShow == null || colsToShow.Contains(model.GetDisplayName(tl => tl.Date)))
                    csv.AddHeader(string.Format(formatter, c + 1, model.GetDisplayName(tl => tl.Date)));
                if (colsToShow == null || colsToShow.Contains(model.GetDisplayName(tl => tl.Scout)))
                    csv.AddHeader(string.Format(formatter, c + 1, model.GetDisplayName(tl => tl.Scout)));
            }
        }

        /// <summary>
        /// Walks the same number of slots as addFieldWalkHeaders, so every record's row spans all
        /// the track-log columns even when it has fewer logs than the largest.
        /// </summary>
        public static void addFieldWalkData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record,
            string[] colsToShow = null)
        {
            TrackLogModel model = new TrackLogModel();
            // The bound must come from the same records list the headers were built from; a
            // different list would give a different slot count and misalign every later column.
            for (int c = 0; c < records.Max(r => r.TrackLogs.Count()); c++)
            {
                // For slots past this record's own logs, for example slots 2 and 3 of a record
                // holding one log when the maximum is 3, it fills through blankColumns instead of
                // indexing TrackLogs past its Count.
                if (c >= record.TrackLogs.Count)
                {
                    // The Date and Scout names go through shownColumns with colsToShow, the same
                    // filter the filled slots use below.
                    blankColumns(csv, shownColumns(colsToShow, model.GetDisplayName(tl => tl.Date), model.GetDisplayName(tl => tl.Scout)));
                }
                else
                {

                    // Date is written before Scout to match the header order, each only where
                    // its header is shown.
                    if (colsToShow == null || colsToShow.Contains(model.GetDisplayName(tl => tl.Date)))
                        csv.AddData(record.TrackLogs[c].Date);
                    if (colsToShow == null || colsToShow.Contains(model.GetDisplayName(tl => tl.Scout)))
                        csv.AddData(record.TrackLogs[c].Scout);
                }
            }
        }

        #endregion


        #region PlantingConfiguration

        /// <summary>
        /// Headers read "&lt;PlantingConfiguration name&gt; &lt;Type name&gt; - &lt;field
        /// name&gt;", using the display name of the Type property rather than any record's type
        /// value. Six columns follow in order: RowSpacing, the blank, female and male row counts,
        /// and the female and male hectare percentages.
        /// </summary>
        public static void addPlantingConfigurationHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem item = new RecordDisplayItem();
            string formatter = item.GetDisplayName(r => r.PlantingConfiguration) + " " + item.GetDisplayName(r => r.PlantingConfiguration.Type) + " - " + "{0}";
            // Each column is kept or dropped by its bare display name, as in the other groups, so
            // the shared prefix plays no part in filtering.
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.RowSpacing)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.RowSpacing)));
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.RowCountBlank)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.RowCountBlank)));
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.RowCountFemale)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.RowCountFemale)));
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.RowCountMale)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.RowCountMale)));
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.HectarePercentFemale)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.HectarePercentFemale)));
            if (colsToShow == null || colsToShow.Contains(item.PlantingConfiguration.GetDisplayName(p => p.HectarePercentMale)))
                csv.AddHeader(string.Format(formatter, item.PlantingConfiguration.GetDisplayName(p => p.HectarePercentMale)));
        }

        #endregion
    }
}
