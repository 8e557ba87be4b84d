/*
 * Writes the planting configuration, volunteer count, fertilizer and soil test columns of a CSV
 * export through a shared CSVBuilder. Header methods build column titles from display names read
 * off newly constructed models. Data methods write one record's values. Every column is written
 * only when colsToShow is null or contains that field's display name, so callers choosing columns
 * pass display names rather than property names. For the paired volunteer and fertilizer methods,
 * the header and data sides run the same tests in the same order, which keeps each value under its
 * title. Fertilizer columns repeat once per slot, up to the longest fertilizer list among all
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Resources;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class ExportObjectToCSVHelper
    {
        /// <summary>
        /// Writes up to six planting values for one record in a fixed order: row spacing, the
        /// blank, female and male row counts, then the female and male hectare percentages. The
        /// records list is accepted but not read here. The double values use the AddData overload
        /// that takes a second argument, and the int values use the single-argument form.
        /// </summary>
        public static void addPlantingConfigurationData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, String[] colsToShow = null)
        {
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double>(record.PlantingConfiguration, p => p.RowSpacing)))
            {
                csv.AddData(record.PlantingConfiguration.RowSpacing, "");
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, int>(record.PlantingConfiguration, p => p.RowCountBlank)))
            {
                csv.AddData(record.PlantingConfiguration.RowCountBlank);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, int>(record.PlantingConfiguration, p => p.RowCountFemale)))
            {
                csv.AddData(record.PlantingConfiguration.RowCountFemale);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, int>(record.PlantingConfiguration, p => p.RowCountMale)))
            {
                csv.AddData(record.PlantingConfiguration.RowCountMale);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double>(record.PlantingConfiguration, p => p.HectarePercentFemale)))
            {
                csv.AddData(record.PlantingConfiguration.HectarePercentFemale, "");
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double>(record.PlantingConfiguration, p => p.HectarePercentMale)))
            {
                csv.AddData(record.PlantingConfiguration.HectarePercentMale, "");
            }
        }

        public static void addVolunteerCountHeaders(CSVBuilder csv, List<RecordDisplayItem> records, String[] colsToShow = null)
        {
            // This empty item serves only as a source of display names, so the headers never
            // depend on the contents of records.
            RecordDisplayItem record = new RecordDisplayItem();
            // Each volunteer header is the VolunteerCounts display name, then " - ", then the
            // field's display name. For example, with display names V and Date, the header is "V -
            // Date".
            String columnHeaderFormat = BraleRixHelpers.GetDisplayName<RecordDisplayItem, VolunteerModel>(record, r => r.VolunteerCounts) + " - {0}";
            
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, String>(record.VolunteerCounts, r => r.Date)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<VolunteerModel, String>(record.VolunteerCounts, r => r.Date)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.Distance)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.Distance)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.NumberCounted)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.NumberCounted)));
            }
            // BlankRowWidth comes from PlantingConfiguration and TotalVolunteers comes from the
            // record itself, yet both still take the volunteer prefix and sit in this group.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double?>(record.PlantingConfiguration, r => r.BlankRowWidth)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double?>(record.PlantingConfiguration, r => r.BlankRowWidth)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<RecordDisplayItem, double?>(record, r => r.TotalVolunteers)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<RecordDisplayItem, double?>(record, r => r.TotalVolunteers)));
            }
        }

        /// <summary>
        /// Writes one record's volunteer values using the same five tests, in the same order, as
        /// addVolunteerCountHeaders. If the two sequences diverged, every later value in the row
        /// would shift under the wrong header.
        /// </summary>
        public static void addVolunteerCountData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, String[] colsToShow = null)
        {
            
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, String>(record.VolunteerCounts, r => r.Date)))
            {
                csv.AddData(record.VolunteerCounts.Date);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.Distance)))
            {
                csv.AddData(record.VolunteerCounts.Distance);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<VolunteerModel, int>(record.VolunteerCounts, r => r.NumberCounted)))
            {
                csv.AddData(record.VolunteerCounts.NumberCounted);
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<PlantConfigurationModel, double?>(record.PlantingConfiguration, r => r.BlankRowWidth)))
            {
                // The two nullable doubles use the two-argument AddData overload, as the doubles
                // in the planting data do.
                csv.AddData(record.PlantingConfiguration.BlankRowWidth, "");
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<RecordDisplayItem, double?>(record, r => r.TotalVolunteers)))
            {
                csv.AddData(record.TotalVolunteers, "");
            }
        }

        /// <summary>
        /// Emits up to three headers per fertilizer slot, with slots numbered from 1, for as many
        /// slots as the longest Fertilizers list in records. For example, if records hold 2 and 3
        /// fertilizers and all columns are shown, there are three slots and nine headers.
        /// Enumerable.Max throws InvalidOperationException when records is empty.
        /// </summary>
        public static void addFertilizerHeaders(CSVBuilder csv, List<RecordDisplayItem> records, string[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            FertilizerModel fertilizer = new FertilizerModel();
            // {0} takes the slot number and {1} takes the field's display name, giving headers
            // such as "F 2 - Method" when Fertilizers displays as F.
            String columnHeaderFormat = BraleRixHelpers.GetDisplayName<RecordDisplayItem, List<FertilizerModel>>(record, r => r.Fertilizers) + " {0} - {1}";

            // addFertilizerData computes this same maximum, so the header row and every data row
            // contain the same number of fertilizer slots.
            int maxFertilizerCount = records.Max(r => r.Fertilizers.Count());
            for (int i = 0; i < maxFertilizerCount; i++)
            {
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.ApplicationDate)))
                {
                    // The slot number is i + 1, so the first slot is labelled 1 even though the
                    // loop index starts at 0.
                    csv.AddHeader(String.Format(columnHeaderFormat, (i + 1).ToString(), BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.ApplicationDate)));
                }
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.Method)))
                {
                    csv.AddHeader(String.Format(columnHeaderFormat, (i + 1).ToString(), BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.Method)));
                }
                if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.NPKSB)))
                {
                    csv.AddHeader(String.Format(columnHeaderFormat, (i + 1).ToString(), BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.NPKSB)));
                }
            }
        }

        /// <summary>
        /// Writes one record's fertilizer values slot by slot, up to the maximum across all
        /// records. For example, a record with one fertilizer when the maximum is 3 writes its
        /// entry in slot 0, and slots 1 and 2 take the blank branch. This keeps its row as wide as
        /// the header row.
        /// </summary>
        public static void addFertilizerData(CSVBuilder csv, List<RecordDisplayItem> records, RecordDisplayItem record, string[] colsToShow = null)
        {
            FertilizerModel fertilizer = new FertilizerModel();
            // The maximum is recomputed for every record from the whole list rather than from this
            // record, because the column count has to match the headers. This costs one pass over
            // records for each row written.
            int maxFertilizerCount = records.Max(r => r.Fertilizers.Count());
            
            for (int i = 0; i < maxFertilizerCount; i++)
            {
                // A record with fewer fertilizer entries than the longest list gets blanks for
                // each missing slot instead of indexing past its list, one per fertilizer column
                // shown.
                if (i >= record.Fertilizers.Count())
                {
                    // The three display names passed here are the same ones tested in the else
                    // branch, so blank slots are filtered by colsToShow just as filled ones are.
                    blankColumns(csv, shownColumns(colsToShow, BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.ApplicationDate),
                        BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.Method), BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.NPKSB)));
                } else
                {
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.ApplicationDate)))
                    {
                        // This branch is reached only when i is less than the record's fertilizer
                        // count, so the index is within the list.
                        csv.AddData(record.Fertilizers[i].ApplicationDate);
                    }
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.Method)))
                    {
                        csv.AddData(record.Fertilizers[i].Method);
                    }
                    if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<FertilizerModel, String>(fertilizer, f => f.NPKSB)))
                    {
                        csv.AddData(record.Fertilizers[i].NPKSB);
                    }
                }
            }
        }

        /// <summary>
        /// Emits up to seven soil headers, each formed as the SoilTestResults display name, a
        /// space, and the field's display name. It has no slot numbering, because there is one set
        /// of soil results per record.
        /// </summary>
        public static void addSoilHeaders(CSVBuilder csv, List<RecordDisplayItem> records, String[] colsToShow = null)
        {
            RecordDisplayItem record = new RecordDisplayItem();
            SoilModel soil = new SoilModel();
            String columnHeaderFormat = BraleRixHelpers.GetDisplayName<RecordDisplayItem, SoilModel>(record, r => r.SoilTestResults) + " {0}";
            // For the five nutrient columns, the name tested against colsToShow is the same text
            // that is placed in the header.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Nitrogen)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Nitrogen)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Phosphorus)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Phosphorus)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Potassium)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Potassium)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Sulphur)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Sulphur)));
            }
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Boron)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Boron)));
            }
            // The filter tests only the display name of Other.Type. The header text, however,
            // joins Other's display name and Type's display name directly with no separator, so
            // colsToShow must contain the inner name rather than the header text.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, String>(soil, s => s.Other.Type)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, OtherModel>(soil, s => s.Other) + BraleRixHelpers.GetDisplayName<SoilModel, string>(soil, s => s.Other.Type)));
            }
            // Other.Value follows the same pattern: the inner name is tested, and the two display
            // names are joined without a separator.
            if (colsToShow == null || colsToShow.Contains(BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Other.Value)))
            {
                csv.AddHeader(String.Format(columnHeaderFormat, BraleRixHelpers.GetDisplayName<SoilModel, OtherModel>(soil, s => s.Other) + BraleRixHelpers.GetDisplayName<SoilModel, double?>(soil, s => s.Other.Value)));
            }
        }
    }
}
