/*
 * Writes each record's planting layout as a row of a text table built with CSVBuilder and returns
 * the builder's text. Header names are read from the first record through GetDisplayName. Every
 * record then adds twelve cells: five identity fields, six planting configuration values and the
 * drill opener. No helper adds further columns, so the twelve listed here are the whole set. An
 * empty list adds nothing.
 */
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class PlantingConfigurationReport : SelteZoDataReport
    {
        public PlantingConfigurationReport(List<RecordDisplayItem> records, bool isClient) : base(records, isClient)
        {
        }

        public override string buildReport()
        {
            var builder = new CSVBuilder();
            var idx = 0;
            foreach (var rec in records)
            {
                // Headers come only from the first record and must stay in step with the twelve
                // AddData calls below. Adding a column means adding it in both places, at the same
                // position.
                if (idx == 0)
                {
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.Variety));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.SeedLot));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.GrowerName));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeFemale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.ParentLineCodeMale));
                    // These expressions reach through rec.PlantingConfiguration, so the display
                    // names are resolved for properties of that nested object.
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.Type));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.RowSpacing));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.RowCountFemale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.RowCountMale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.HectarePercentFemale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.PlantingConfiguration.HectarePercentMale));
                    builder.AddHeader(BraleRixHelpers.GetDisplayName(rec, r => r.DrillOpener));
                }
                builder.AddData(rec.Variety);
                builder.AddData(rec.SeedLot);
                builder.AddData(rec.GrowerName);
                builder.AddData(rec.ParentLineCodeFemale);
                builder.AddData(rec.ParentLineCodeMale);
                // Every record must carry a PlantingConfiguration, since it is dereferenced here
                // for six cells in a row.
                builder.AddData(rec.PlantingConfiguration.Type);
                // The values are never null here, so the empty-string argument on the double
                // columns never takes effect.
                builder.AddData(rec.PlantingConfiguration.RowSpacing, "");
                builder.AddData(rec.PlantingConfiguration.RowCountFemale);
                builder.AddData(rec.PlantingConfiguration.RowCountMale);
                builder.AddData(rec.PlantingConfiguration.HectarePercentFemale, "");
                builder.AddData(rec.PlantingConfiguration.HectarePercentMale, "");
                builder.AddData(rec.DrillOpener);
                // Called once per record, after all twelve of its cells, so each record's cells
                // stay grouped together.
                builder.NewData();
                idx++;
            }
            return builder.ToString();
        }
    }
}
