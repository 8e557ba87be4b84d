/*
 * Builds a flowering-season CSV export with one row per record display item, all written through a
 * single CSVBuilder. The header row is written while handling the first record, using display
 * names read from that record and its nested objects plus some fixed labels. Every row after it
 * must emit its cells in the same order. Fertilizer and isolation data vary in length per record,
 * so both groups are sized to the longest list across all records, and shorter records are padded
 * with empty cells. The finished builder is returned as one string.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Report over the records list that this class reads but does not declare, so it comes from
    /// the SelteZoDataReport base; buildReport is the only member overridden here.
    /// </summary>
    public class FloweringReport : SelteZoDataReport
    {
        /// <summary>
        /// Passes both arguments straight to the base constructor and keeps no extra state of its
        /// own.
        /// </summary>
        public FloweringReport(List<RecordDisplayItem> records, bool isClient) : base(records, isClient) { }

        public override string buildReport()
        {
            var csv = new CSVBuilder();
            // firstRecord gates the header block so the header row is written once, just before
            // the first data row; with an empty list the loop never runs and the result is
            // whatever an empty CSVBuilder produces.
            var firstRecord = true;
            foreach (var record in records)
            {
                if (firstRecord)
                {
                    // Header labels are taken from the first record's display names; the order of
                    // these AddHeader calls must match the AddData calls below one for one, or
                    // every later column shifts.
                    csv.AddHeader(record.GetDisplayName(r => r.SeedLot));
                    csv.AddHeader(record.GetDisplayName(r => r.GrowerName));
                    csv.AddHeader(record.GetDisplayName(r => r.LandLocation));
                    csv.AddHeader(record.GetDisplayName(r => r.ContractNumber));
                    csv.AddHeader(record.GetDisplayName(r => r.Region));
                    csv.AddHeader("Scout(s)");
                    csv.AddHeader(record.GetDisplayName(r => r.Variety));
                    csv.AddHeader(record.GetDisplayName(r => r.ParentLineCodeFemale));
                    csv.AddHeader(record.GetDisplayName(r => r.ParentLineCodeMale));
                    csv.AddHeader(record.GetDisplayName(r => r.ParentLotNumFemale));
                    csv.AddHeader(record.GetDisplayName(r => r.ParentLotNumMale));
                    // These bay width labels head the cells filled from
                    // PlantingConfiguration.FemaleRowWidth and MaleRowWidth further down.
                    csv.AddHeader("Female Bay Width");
                    csv.AddHeader("Male Bay Width");
                    csv.AddHeader("Female % Hectares");
                    csv.AddHeader("Male % Hectares");

                    // build header for fertilizer group
                    var maxFertilizers = records.Max(r => r.Fertilizers.Count());
                    // The column count is the longest fertilizer list over all records, not this
                    // record's, so every row has the same width; for example, lists of 3, 1 and 0
                    // fertilizers give three headers numbered 1 to 3.
                    for (var i = 0; i < maxFertilizers; i++)
                    {
                        csv.AddHeader(new FertilizerModel().GetDisplayName(r => r.NPKSB) + " " + (i + 1));
                    }
                    // build header for npk group
                    csv.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Nitrogen));
                    csv.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Phosphorus));
                    csv.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Potassium));
                    csv.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Sulphur));
                    csv.AddHeader("Total - " + record.SoilNutrientTotals.GetDisplayName(r => r.Boron));

                    // build header for soil test
                    csv.AddHeader("Soil Test - " + record.SoilTestResults.GetDisplayName(r => r.Nitrogen));
                    csv.AddHeader("Soil Test - " + record.SoilTestResults.GetDisplayName(r => r.Phosphorus));
                    csv.AddHeader("Soil Test - " + record.SoilTestResults.GetDisplayName(r => r.Potassium));
                    csv.AddHeader("Soil Test - " + record.SoilTestResults.GetDisplayName(r => r.Sulphur));
                    csv.AddHeader("Soil Test - " + record.SoilTestResults.GetDisplayName(r => r.Boron));

                    // build hectares, seeding
                    csv.AddHeader(record.GetDisplayName(r => r.ContractedHectares));
                    csv.AddHeader(record.GetDisplayName(r => r.PlantedHectares));
                    csv.AddHeader(record.GetDisplayName(r => r.EstablishedHectares));
                    csv.AddHeader(record.GetDisplayName(r => r.SeedingDate));
                    csv.AddHeader(record.GetDisplayName(r => r.SeedingDepth));
                    // Fixed labels for the two computed seeding rate columns, which have no single
                    // property to take a display name from.
                    csv.AddHeader("Female Seeding Rate");
                    csv.AddHeader("Male Seeding Rate");
                    csv.AddHeader(record.GetDisplayName(r => r.TargetStand));

                    // build emergence, water
                    csv.AddHeader(record.GetDisplayName(r => r.EmergenceDate));
                    csv.AddHeader(record.GetDisplayName(r => r.AverageFemalePlants));
                    csv.AddHeader(record.GetDisplayName(r => r.AverageMalePlants));
                    csv.AddHeader(record.GetDisplayName(r => r.FirstWaterDate));

                    // build header for volunteer group
                    csv.AddHeader(record.GetDisplayName(r => r.VolunteerCounts) + " - " + record.VolunteerCounts.GetDisplayName(r => r.Date));
                    // Volunteer headers join the VolunteerCounts display name with its member
                    // names; the fourth column's cell comes from
                    // PlantingConfiguration.BlankRowWidth rather than from VolunteerCounts.
                    csv.AddHeader(record.GetDisplayName(r => r.VolunteerCounts) + " - " + record.VolunteerCounts.GetDisplayName(r => r.Distance));
                    csv.AddHeader(record.GetDisplayName(r => r.VolunteerCounts) + " - " + record.VolunteerCounts.GetDisplayName(r => r.NumberCounted));
                    csv.AddHeader(record.GetDisplayName(r => r.VolunteerCounts) + " - Width of Blank (cm)");

                    csv.AddHeader(record.GetDisplayName(r => r.TotalVolunteers));
                    csv.AddHeader(record.GetDisplayName(r => r.Flower10DateFemale));
                    csv.AddHeader(record.GetDisplayName(r => r.Flower10DateMale));
                    csv.AddHeader(record.GetDisplayName(r => r.UntrimmedFinalFlowerDateFemale));
                    csv.AddHeader(record.GetDisplayName(r => r.UntrimmedFinalFlowerDateMale));
                    csv.AddHeader(record.GetDisplayName(r => r.TrimmedFinalFlowerDateFemale));
                    csv.AddHeader(record.GetDisplayName(r => r.TrimmedFinalFlowerDateMale));

                    // Pollinator placement exports only the leaf cutter Date and the honey
                    // FirstDate.
                    csv.AddHeader("Pollinator Placement - " + record.GetDisplayName(r => r.LeafCutterPlacement) + " - " + record.LeafCutterPlacement.GetDisplayName(r => r.Date));
                    csv.AddHeader("Pollinator Placement - " + record.GetDisplayName(r => r.HoneyPlacement) + " - " + record.HoneyPlacement.GetDisplayName(r => r.FirstDate));

                    // One column holds the counts of the first disease entry whose type is
                    // Sclerotinia.
                    csv.AddHeader("Sclerotinia Count(s)");

                    // build header for isolation group
                    var maxIsolations = records.Max(r => r.Isolations.Count());
                    // Sized like the fertilizer group, with one numbered column per slot in the
                    // longest isolation list across all records.
                    for (var i = 0; i < maxIsolations; i++)
                    {
                        csv.AddHeader("Isolation Distance " + (i + 1));
                    }
                }

                // Data cells for this record start here, in the same order as the headers above.
                csv.AddData(record.SeedLot);
                csv.AddData(record.GrowerName);
                csv.AddData(record.LandLocation);
                csv.AddData(record.ContractNumber);
                csv.AddData(record.Region);
                // Scout names are joined with "; " into one cell; an empty scout list yields an
                // empty string.
                csv.AddData(String.Join("; ", record.ScoutNames.Select(s => s.Name)));
                csv.AddData(record.Variety);
                csv.AddData(record.ParentLineCodeFemale);
                csv.AddData(record.ParentLineCodeMale);
                csv.AddData(record.ParentLotNumFemale);
                csv.AddData(record.ParentLotNumMale);
                csv.AddData(record.PlantingConfiguration.FemaleRowWidth);
                csv.AddData(record.PlantingConfiguration.MaleRowWidth);
                csv.AddData(record.PlantingConfiguration.HectarePercentFemale);
                csv.AddData(record.PlantingConfiguration.HectarePercentMale);

                // output fertlizer group
                var maxFertilizer = records.Max(r => r.Fertilizers.Count());
                // maxFertilizer is recomputed for each record but equals maxFertilizers, since
                // both take the maximum over the whole list; continuing the 3, 1, 0 example, the
                // record with one fertilizer writes its NPKSB then two empty cells, and the record
                // with none writes three empty cells.
                for (var i = 0; i < maxFertilizer; i++)
                {
                    if (i >= record.Fertilizers.Count())
                        csv.AddData("");
                    else
                        csv.AddData(record.Fertilizers[i].NPKSB);
                }
                // output npk group
                csv.AddData(record.SoilNutrientTotals.Nitrogen);
                csv.AddData(record.SoilNutrientTotals.Phosphorus);
                csv.AddData(record.SoilNutrientTotals.Potassium);
                csv.AddData(record.SoilNutrientTotals.Sulphur);
                csv.AddData(record.SoilNutrientTotals.Boron);

                // output soil test results
                csv.AddData(record.SoilTestResults.Nitrogen);
                csv.AddData(record.SoilTestResults.Phosphorus);
                csv.AddData(record.SoilTestResults.Potassium);
                csv.AddData(record.SoilTestResults.Sulphur);
                csv.AddData(record.SoilTestResults.Boron);

                // output hectares and seeding
                csv.AddData(record.ContractedHectares);
                csv.AddData(record.PlantedHectares);
                csv.AddData(record.EstablishedHectares);
                csv.AddData(record.SeedingDate);
                csv.AddData(record.SeedingDepth);
                // seeding rate of each parent: seed delivered less returned, per planted hectare
                csv.AddData(record.PlantedHectares > 0 ? (record.SeedDeliveredFemale - record.SeedReturnedFemale) / record.PlantedHectares : null, FORMAT_3DECIMAL);
                csv.AddData(record.PlantedHectares > 0 ? (record.SeedDeliveredMale - record.SeedReturnedMale) / record.PlantedHectares : null, FORMAT_3DECIMAL);
                csv.AddData(record.TargetStand);

                // output emergence, water
                csv.AddData(record.EmergenceDate);
                csv.AddData(record.AverageFemalePlants);
                csv.AddData(record.AverageMalePlants);
                csv.AddData(record.FirstWaterDate);

                // output volunteer group
                csv.AddData(record.VolunteerCounts.Date);
                csv.AddData(record.VolunteerCounts.Distance);
                csv.AddData(record.VolunteerCounts.NumberCounted);
                // Fills the Width of Blank column of the volunteer group.
                csv.AddData(record.PlantingConfiguration.BlankRowWidth);

                csv.AddData(record.TotalVolunteers);
                csv.AddData(record.Flower10DateFemale);
                csv.AddData(record.Flower10DateMale);
                csv.AddData(record.UntrimmedFinalFlowerDateFemale);
                csv.AddData(record.UntrimmedFinalFlowerDateMale);
                csv.AddData(record.TrimmedFinalFlowerDateFemale);
                csv.AddData(record.TrimmedFinalFlowerDateMale);
                csv.AddData(record.LeafCutterPlacement.Date);
                csv.AddData(record.HoneyPlacement.FirstDate);
                // Where keeps the Sclerotinia entries and FirstOrDefault takes the first one's
                // Counts, or the default value of Counts when the record has none.
                csv.AddData(record.Diseases.Where(d => d.Type == "Sclerotinia").Select(d => d.Counts).FirstOrDefault());

                // output isolation group
                var maxIsolation = records.Max(r => r.Isolations.Count());
                // A slot beyond this record's own isolations gets an empty cell, while an existing
                // isolation with a null Distance is written as 0, so the two cases look different
                // in the output.
                for (var i = 0; i < maxIsolation; i++)
                {
                    if (i >= record.Isolations.Count())
                        csv.AddData("");
                    else
                        csv.AddData(record.Isolations[i].Distance ?? 0);
                }

                // NewData closes the current row; firstRecord is then cleared so later iterations
                // skip the header block.
                csv.NewData();
                firstRecord = false;
            }
            // Returns the whole CSV text, header row first, then one row per record in list order.
            return csv.ToString();
        }
    }
}
