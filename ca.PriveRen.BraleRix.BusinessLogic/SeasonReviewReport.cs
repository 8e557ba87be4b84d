/*
 * Builds a CSV season-review report with one data row per record. The first record also drives the
 * header row, whose labels are display names read from that record and its nested objects.
 * Isolation distances and pesticide products vary in number per record, so their column counts are
 * set by the largest count across all records, and shorter records are padded with blank cells.
 * Header and data sections are written in the same column order, so adding, removing or moving a
 * column means changing both places in step.
 */
using System;
using System.Collections.Generic;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Linq;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Report subclass whose only behaviour is its buildReport override; the records list and
    /// FORMAT_3DECIMAL used below are not declared here and come from the base class.
    /// </summary>
    public class SeasonReviewReport : SelteZoDataReport
    {
        /// <summary>
        /// Hands the records and the isClient flag straight to the base; isClient is not read
        /// anywhere in this file.
        /// </summary>
        public SeasonReviewReport(List<RecordDisplayItem> records, bool isClient)
            : base(records, isClient)
        {

        }

        /// <summary>
        /// Makes one pass over the records, using index so the header row is written only once,
        /// just before the first record's data row.
        /// </summary>
        public override string buildReport()
        {
            var builder = new CSVBuilder();
            var index = 0;
            foreach (RecordDisplayItem record in records)
            {
                if (index == 0)
                {
                    builder.AddHeader(record.GetDisplayName(r => r.SeedLot));
                    builder.AddHeader(record.GetDisplayName(r => r.GrowerName));
                    builder.AddHeader(record.GetDisplayName(r => r.Variety));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineCodeFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.EstablishedHectares));
                    // The header count is the largest Isolations count over all records; e.g.
                    // records with 1, 3 and 2 isolations give three headers, "Isolation Distance
                    // 1" to "Isolation Distance 3". Max is re-evaluated on each loop test.
                    for (var i = 0; i < records.Max(r => r.Isolations.Count()); i++)
                    {
                        builder.AddHeader("Isolation Distance " + (i + 1));
                    }
                    // Each nutrient total header is "Total - " followed by that field's display
                    // name on the first record's SoilNutrientTotals.
                    builder.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Nitrogen));
                    builder.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Phosphorus));
                    builder.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Potassium));
                    builder.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Sulphur));
                    builder.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Boron));
                    builder.AddHeader(record.GetDisplayName(r => r.SeedingDate));
                    // These two headers are fixed text; their data columns are FemalePlantDate and
                    // MalePlantDate.
                    builder.AddHeader("Split Plant Date Female");
                    builder.AddHeader("Split Plant Date Male");
                    var pestProdFormatString = "Pesticide {0} - {1}";
                    // A fresh model instance is used only to read display names for the header
                    // text, not any record values.
                    var product = new ProductModel();
                    // One-based label for each product pair, always equal to i + 1 inside the
                    // loop.
                    int number = 1;
                    // Counts products, not pesticides: for each record the products of all its
                    // pesticides are summed, then the largest sum is taken. E.g. a record with two
                    // pesticides holding 2 and 3 products counts 5, giving Pesticide 1 to
                    // Pesticide 5, each with a type column and a name column.
                    for (var i = 0; i < records.Max(r => r.Pesticides.Sum(p => p.Products.Count())); i++)
                    {
                        builder.AddHeader(string.Format(pestProdFormatString, number.ToString(), product.GetDisplayName(p => p.Type)));
                        builder.AddHeader(string.Format(pestProdFormatString, number.ToString(), product.GetDisplayName(p => p.Name)));
                        number++;
                    }
                    builder.AddHeader(record.GetDisplayName(r => r.EmergenceDate));
                    builder.AddHeader(record.GetDisplayName(r => r.FirstWaterDate));
                    builder.AddHeader(record.GetDisplayName(r => r.FlowerPercentFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.FlowerPercentMale));
                    builder.AddHeader(record.GetDisplayName(r => r.BloomPercentFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.BloomPercentMale));
                    builder.AddHeader(record.GetDisplayName(r => r.Flower10DateFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.Flower10DateMale));
                    // Trim headers join the parent property's display name and the nested field's
                    // display name with " - ", three per parent line.
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimFemale) + " - " + record.ParentLineTrimFemale.GetDisplayName(r => r.Date));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimFemale) + " - " + record.ParentLineTrimFemale.GetDisplayName(r => r.BaysPercent));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimFemale) + " - " + record.ParentLineTrimFemale.GetDisplayName(r => r.Intensity));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimMale) + " - " + record.ParentLineTrimMale.GetDisplayName(r => r.Date));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimMale) + " - " + record.ParentLineTrimMale.GetDisplayName(r => r.BaysPercent));
                    builder.AddHeader(record.GetDisplayName(r => r.ParentLineTrimMale) + " - " + record.ParentLineTrimMale.GetDisplayName(r => r.Intensity));
                    builder.AddHeader(record.GetDisplayName(r => r.UntrimmedFinalFlowerDateFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.UntrimmedFinalFlowerDateMale));
                    builder.AddHeader(record.GetDisplayName(r => r.TrimmedFinalFlowerDateFemale));
                    builder.AddHeader(record.GetDisplayName(r => r.TrimmedFinalFlowerDateMale));
                    // Pollinator headers carry a three-part label; the data columns read
                    // LeafCutterPlacement.Date and HoneyPlacement.FirstDate.
                    builder.AddHeader("Pollinator Placement - " + record.GetDisplayName(r => r.LeafCutterPlacement) + " - " + record.LeafCutterPlacement.GetDisplayName(r => r.Date));
                    builder.AddHeader("Pollinator Placement - " + record.GetDisplayName(r => r.HoneyPlacement) + " - " + record.HoneyPlacement.GetDisplayName(r => r.FirstDate));
                    builder.AddHeader(record.GetDisplayName(r => r.RemovalDateMale));
                    builder.AddHeader(record.GetDisplayName(r => r.DesiccationSwathingDate));
                    builder.AddHeader(record.GetDisplayName(r => r.ColorChangePercent));
                    builder.AddHeader(record.GetDisplayName(r => r.ProjectedHarvestDate));
                    builder.AddHeader(record.GetDisplayName(r => r.GrossYieldEstimate));
                    builder.AddHeader(record.GetDisplayName(r => r.HarvestMoisturePercent));
                    builder.AddHeader(record.GetDisplayName(r => r.HarvestGreenSeedPercent));
                    builder.AddHeader(record.GetDisplayName(r => r.HarvestDate));
                    // Gross seed weight headers use only the nested display names, with no parent
                    // prefix.
                    builder.AddHeader(record.GrossSeedWeight.GetDisplayName(r => r.Scale));
                    builder.AddHeader(record.GrossSeedWeight.GetDisplayName(r => r.Measurement));
                    builder.AddHeader(record.GrossSeedWeight.GetDisplayName(r => r.Estimate));
                }
                // Data cells start here, in exactly the order of the headers written above.
                builder.AddData(record.SeedLot);
                builder.AddData(record.GrowerName);
                builder.AddData(record.Variety);
                builder.AddData(record.ParentLineCodeFemale);
                builder.AddData(record.EstablishedHectares);
                for (var i = 0; i < records.Max(r => r.Isolations.Count()); i++)
                {
                    // A record with fewer isolations than the maximum gets empty strings in the
                    // remaining slots. An isolation that exists but has no Distance is written as
                    // 0, not blank. E.g. maximum 3, record has 1: one value, then two blanks.
                    if (i < record.Isolations.Count)
                    {
                        builder.AddData(record.Isolations[i].Distance ?? 0);
                    }
                    else
                    {
                        builder.AddData("");
                    }

                }
                builder.AddData(record.SoilNutrientTotals.Nitrogen);
                builder.AddData(record.SoilNutrientTotals.Phosphorus);
                builder.AddData(record.SoilNutrientTotals.Potassium);
                builder.AddData(record.SoilNutrientTotals.Sulphur);
                builder.AddData(record.SoilNutrientTotals.Boron);
                builder.AddData(record.SeedingDate);
                builder.AddData(record.FemalePlantDate);
                builder.AddData(record.MalePlantDate);
                // productCount counts the products written for this record so the padding loop
                // below knows where to start.
                var productCount = 0;
                // Products are flattened pesticide by pesticide, then product by product, writing
                // Type then Name, so each pair falls under one "Pesticide n" header pair.
                for (var i = 0; i < record.Pesticides.Count(); i++)
                {
                    for (var k = 0; k < record.Pesticides[i].Products.Count(); k++)
                    {
                        builder.AddData(record.Pesticides[i].Products[k].Type);
                        builder.AddData(record.Pesticides[i].Products[k].Name);
                        productCount++;
                    }
                }
                // Pads every record to the widest pesticide-product count so later columns stay
                // aligned under their headers. Example: if the widest record has 5 products and
                // this one has 2, productCount ends at 2 and three pairs of blanks are added.
                for (var i = productCount; i < records.Max(r => r.Pesticides.Sum(p => p.Products.Count())); i++)
                {
                    // Two blanks per missing product, one for the type column and one for the name
                    // column.
                    builder.AddData("").AddData("");
                }
                builder.AddData(record.EmergenceDate);
                builder.AddData(record.FirstWaterDate);
                builder.AddData(record.FlowerPercentFemale);
                builder.AddData(record.FlowerPercentMale);
                builder.AddData(record.BloomPercentFemale);
                builder.AddData(record.BloomPercentMale);
                builder.AddData(record.Flower10DateFemale);
                builder.AddData(record.Flower10DateMale);
                builder.AddData(record.ParentLineTrimFemale.Date);
                builder.AddData(record.ParentLineTrimFemale.BaysPercent);
                builder.AddData(record.ParentLineTrimFemale.Intensity);
                builder.AddData(record.ParentLineTrimMale.Date);
                builder.AddData(record.ParentLineTrimMale.BaysPercent);
                builder.AddData(record.ParentLineTrimMale.Intensity);
                builder.AddData(record.UntrimmedFinalFlowerDateFemale);
                builder.AddData(record.UntrimmedFinalFlowerDateMale);
                builder.AddData(record.TrimmedFinalFlowerDateFemale);
                builder.AddData(record.TrimmedFinalFlowerDateMale);
                builder.AddData(record.LeafCutterPlacement.Date);
                builder.AddData(record.HoneyPlacement.FirstDate);
                builder.AddData(record.RemovalDateMale);
                builder.AddData(record.DesiccationSwathingDate);
                builder.AddData(record.ColorChangePercent);
                builder.AddData(record.ProjectedHarvestDate);
                // FORMAT_3DECIMAL is passed for the yield estimate and the three gross seed weight
                // values; every other value uses the builder's default formatting.
                builder.AddData(record.GrossYieldEstimate, FORMAT_3DECIMAL);
                builder.AddData(record.HarvestMoisturePercent);
                builder.AddData(record.HarvestGreenSeedPercent);
                builder.AddData(record.HarvestDate);
                builder.AddData(record.GrossSeedWeight.Scale, FORMAT_3DECIMAL);
                builder.AddData(record.GrossSeedWeight.Measurement, FORMAT_3DECIMAL);
                builder.AddData(record.GrossSeedWeight.Estimate, FORMAT_3DECIMAL);
                // Ends the current row; index is then bumped so the header block is skipped for
                // every later record.
                builder.NewData();
                index++;
            }

            // With an empty record list, no header or data calls are made before this string is
            // returned.
            return builder.ToString();
        }
    }
}
