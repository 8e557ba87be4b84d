/*
 * Builds a CSV export of display records in one pass. The first record triggers a header row, then
 * every record, including the first, appends one data row to a shared CSVBuilder, and the builder
 * is rendered with the optional column list. Two flags set the layout: isClient drops the internal
 * columns, and isReport appends four seed quantity columns near the end. Repeating groups such as
 * scouts, rotations, isolations, pesticides, weeds, insects and diseases get as many column groups
 * as the longest list across all records, and shorter records are padded with empty cells. Header
 * and data sections use the same conditions in the same order, so a column added to one must be
 * added to the other at the same position.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;
using System.Collections.Generic;
using System.Linq;
using System;
namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Neither records nor isClient is declared in this class; the base constructor receives them
    /// and buildReport reads them.
    /// </summary>
    public class CustomerReport : SelteZoDataReport
    {
        /// <summary>
        /// When true, buildReport appends the seed delivered and returned columns after the disease
        /// groups, in header and data alike, whatever isClient is.
        /// </summary>
        private bool isReport;
        /// <summary>
        /// Passed unchanged to csv.ToString at the end of buildReport; the short constructor leaves
        /// it null.
        /// </summary>
        private List<ColumnModel> Columns;
        /// <summary>
        /// Plain export: chains to the full constructor with isReport false and no column list.
        /// </summary>
        public CustomerReport(List<RecordDisplayItem> records, bool isClient) : this(records, isClient, false, null)
        {
        }
        /// <summary>
        /// records and isClient go to the base; isReport and columns are kept for buildReport only.
        /// </summary>
        public CustomerReport(List<RecordDisplayItem> records, bool isClient, bool isReport, List<ColumnModel> columns) : base(records, isClient)
        {
            this.isReport = isReport;
            this.Columns = columns;
        }


        #region implements SelteZoDataReport
        /// <summary>
        /// Walks records once. Headers are written inside the loop on the first record only,
        /// because many header labels are read through that record and its nested objects; data
        /// rows follow for every record. An empty list gives no header and no rows, and every
        /// records.Max call sits inside the loop, so none runs on an empty sequence.
        /// </summary>
        public override string buildReport()
        {
            // Single builder that receives every header and data cell; AddHeader and AddData
            // return it, which is why calls can be chained.
            var csv = new CSVBuilder();
            // Blank instance used only for the crop rotation header label; the other record-level
            // labels come from the first record r.
            RecordDisplayItem recordModelHelper = new RecordDisplayItem();
            // Counts processed records; only the value zero matters, to pick the pass that writes
            // headers.
            int recordCount = 0;
            // r is both the source of header labels on the first pass and the record whose data
            // row is written on each pass.
            foreach (var r in records)
            {
                // Header branch. Each AddHeader below has a matching AddData in the data part,
                // under the same isClient or isReport test and in the same order; moving or
                // removing one side shifts every later column out of line.
                if (recordCount == 0) //headers only
                {
                    // record header
                    csv.AddHeader(r.GetDisplayName(x => x.SeedLot));
                    csv.AddHeader(r.GetDisplayName(x => x.CreatedDate));
                    // Non-client exports add creator, category, region, the scout slots and the
                    // client, grower, farm and contract columns; the data part repeats this block
                    // in the same place.
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.CreatedBy));
                        csv.AddHeader(r.GetDisplayName(x => x.CategoryName));
                        csv.AddHeader(r.GetDisplayName(x => x.Region));

                        // scouts (maximum number of scouts of any record)
                        for (int i = 0; i < records.Max(rc => rc.ScoutNames.Count()); i++) //need to be on for loop as well to have same amount of Scout headers
                        {
                            // One scout column per slot, sized by the largest ScoutNames count
                            // over all records, with the index appended without a space; a maximum
                            // of 3 gives labels ending in 1, 2 and 3. The data loop uses the same
                            // bound and pads with empty cells.
                            csv.AddHeader(r.GetDisplayName(m => m.ScoutNames) + (i + 1).ToString());
                        }

                        csv.AddHeader(r.GetDisplayName(x => x.ClientName));
                        csv.AddHeader(r.GetDisplayName(x => x.GrowerName));
                        csv.AddHeader(r.GetDisplayName(x => x.FarmName));
                        csv.AddHeader(r.GetDisplayName(x => x.ContractNumber));
                    }

                    // location
                    csv.AddHeader(r.GetDisplayName(x => x.LandLocation));
                    //crop details
                    csv.AddHeader(r.GetDisplayName(x => x.Variety));
                    csv.AddHeader(r.GetDisplayName(x => x.ParentLineCodeFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.ParentLineCodeMale));
                    csv.AddHeader(r.GetDisplayName(x => x.ParentLotNumFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.ParentLotNumMale));
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.GeneticPurityFemale));
                        csv.AddHeader(r.GetDisplayName(x => x.GeneticPurityMale));
                        csv.AddHeader(r.GetDisplayName(x => x.TargetStand));
                        csv.AddHeader(r.GetDisplayName(x => x.ProductionType));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.Latitude));
                    csv.AddHeader(r.GetDisplayName(x => x.Longitude));
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.ContractedHectares));
                        csv.AddHeader(r.GetDisplayName(x => x.EstablishedHectares));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.PlantedHectares));

                    // rotations (maximum number of rotations of any record)
                    for (int i = 0; i < records.Max(rc => rc.CropRotations.Count()); i++)
                    {
                        // One rotation column per slot up to the longest CropRotations list,
                        // labelled with a space before the index; each data cell holds one whole
                        // rotation.
                        csv.AddHeader(recordModelHelper.GetDisplayName(m => m.CropRotations) + " " + (i + 1).ToString());
                    }

                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.LastCanolaCrop));
                    }

                    //isolations (maximum number of isolations of any record)

                    var isolation = new IsolationModel();

                    // Six columns per isolation slot, each label joining the isolation list label,
                    // the slot number and a field label taken from a blank IsolationModel, so
                    // labels exist even when the first record has no isolations. A maximum of 2
                    // isolations adds 12 headers.
                    for (int i = 0; i < records.Max(rc => rc.Isolations.Count()); i++)
                    {
                        csv.AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.Confirmed))
                            .AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.ProductionType))
                            .AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.CropType))
                            .AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.FieldSize))
                            .AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.Trait))
                            .AddHeader(r.GetDisplayName(m => m.Isolations) + (i + 1).ToString() + ": " + isolation.GetDisplayName(p => p.Distance));
                    }

                    if (!isClient)
                    {
                        // Pre weeds (maximum number of pre weeds of any record)
                        for (int i = 0; i < records.Max(r1 => r1.PreWeeds.Count()); i++)
                        {
                            // Pre weed slots exist only in non-client exports, one column per
                            // slot; the data side joins type and frequency into that single cell.
                            csv.AddHeader(r.GetDisplayName(m => m.PreWeeds) + (i + 1).ToString());
                        }

                        csv.AddHeader(r.GetDisplayName(x => x.SeedDrillInspectionDate));
                    }

                    csv.AddHeader(r.GetDisplayName(x => x.SeedingDate));

                    // Composite format: the planting configuration label, its type label, then a
                    // placeholder filled with each sub-field label below.
                    string format = r.GetDisplayName(x => x.PlantingConfiguration) + " " + r.GetDisplayName(x => x.PlantingConfiguration.Type) + " - {0}";

                    csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.RowSpacing)));

                    if (!isClient)
                    {
                        // The five row count and hectare percent columns follow the row spacing
                        // column in non-client exports only.
                        csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.RowCountBlank)));
                        csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.RowCountFemale)));
                        csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.RowCountMale)));
                        csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.HectarePercentFemale)));
                        csv.AddHeader(string.Format(format, r.PlantingConfiguration.GetDisplayName(p => p.HectarePercentMale)));
                    }

                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.SeedbedConditions));
                        // Two seedbed columns, the condition and its comments; the data side
                        // writes SeedbedConditions.Type then Comments.
                        csv.AddHeader(r.GetDisplayName(x => x.SeedbedConditions) + " - " + r.SeedbedConditions.GetDisplayName(s => s.Comments));
                    }

                    // Literal labels; the data side fills them from FemalePlantDate and
                    // MalePlantDate.
                    csv.AddHeader("Split Plant Date Female");
                    csv.AddHeader("Split Plant Date Male");

                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.MoistureConditions));
                        csv.AddHeader(r.GetDisplayName(x => x.MoistureConditions) + " - " + r.MoistureConditions.GetDisplayName(s => s.Comments));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedingDepth));
                        csv.AddHeader(r.GetDisplayName(x => x.DrillOpener));
                        // In non-client exports the seed delivered and returned columns appear
                        // here, and again near the end when isReport is set.
                        csv.AddHeader(r.GetDisplayName(x => x.SeedDeliveredMale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedReturnedMale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedDeliveredFemale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedReturnedFemale));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.EmergenceDate));

                    if (!isClient) //stand count is in seperate footer for field party display, flag needed to make sure header and data is Displayed for CSV
                    {
                        csv.AddHeader("Female Stand Count");
                        csv.AddHeader("Male Stand Count");
                    }

                    // Average plant columns are present in every export; their data cells carry
                    // the planting configuration unit.
                    csv.AddHeader(r.GetDisplayName(x => x.AverageFemalePlants));
                    csv.AddHeader(r.GetDisplayName(x => x.AverageMalePlants));
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.TotalFemalePlants));
                        csv.AddHeader(r.GetDisplayName(x => x.TotalMalePlants));
                    }

                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.FirstWaterDate));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.CropStageFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.CropStageMale));

                    if (!isClient)
                    {
                        // The volunteer count group takes labels from three sources:
                        // VolunteerCounts sub-fields, the planting configuration blank row width
                        // and the record's TotalVolunteers.
                        csv.AddHeader(r.GetDisplayName(x => x.VolunteerCounts) + " - " + r.VolunteerCounts.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader(r.GetDisplayName(x => x.VolunteerCounts) + " - " + r.VolunteerCounts.GetDisplayName(r1 => r1.Distance));
                        csv.AddHeader(r.GetDisplayName(x => x.VolunteerCounts) + " - " + r.VolunteerCounts.GetDisplayName(r1 => r1.NumberCounted));
                        csv.AddHeader(r.GetDisplayName(x => x.VolunteerCounts) + " - " + r.PlantingConfiguration.GetDisplayName(r1 => r1.BlankRowWidth));
                        csv.AddHeader(r.GetDisplayName(x => x.VolunteerCounts) + " - " + r.GetDisplayName(r1 => r1.TotalVolunteers));
                    }

                    csv.AddHeader(r.GetDisplayName(x => x.Flower10DateFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.Flower10DateMale));
                    if (!isClient)
                    {
                        // Non-client exports get date, bays percent and intensity for each parent
                        // line trim; client exports get only the two dates in the else branch, and
                        // the data part mirrors both branches.
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimFemale) + " - " + r.ParentLineTrimFemale.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimFemale) + " - " + r.ParentLineTrimFemale.GetDisplayName(r1 => r1.BaysPercent));
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimFemale) + " - " + r.ParentLineTrimFemale.GetDisplayName(r1 => r1.Intensity));

                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimMale) + " - " + r.ParentLineTrimMale.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimMale) + " - " + r.ParentLineTrimMale.GetDisplayName(r1 => r1.BaysPercent));
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimMale) + " - " + r.ParentLineTrimMale.GetDisplayName(r1 => r1.Intensity));
                    }
                    else
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimFemale) + " - " + r.ParentLineTrimFemale.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader(r.GetDisplayName(x => x.ParentLineTrimMale) + " - " + r.ParentLineTrimMale.GetDisplayName(r1 => r1.Date));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.UntrimmedFinalFlowerDateFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.UntrimmedFinalFlowerDateMale));
                    csv.AddHeader(r.GetDisplayName(x => x.TrimmedFinalFlowerDateFemale));
                    csv.AddHeader(r.GetDisplayName(x => x.TrimmedFinalFlowerDateMale));

                    if (!isClient)
                    {
                        // Rogueing group: three Rogueing sub-fields, then the female row width
                        // from the planting configuration and the record's per hectare off-type
                        // count.
                        csv.AddHeader(r.GetDisplayName(x => x.Rogueing) + " - " + r.Rogueing.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader(r.GetDisplayName(x => x.Rogueing) + " - " + r.Rogueing.GetDisplayName(r1 => r1.Distance));
                        csv.AddHeader(r.GetDisplayName(x => x.Rogueing) + " - " + r.Rogueing.GetDisplayName(r1 => r1.OTRemovedCount));
                        csv.AddHeader(r.GetDisplayName(x => x.Rogueing) + " - " + r.GetDisplayName(r1 => r1.PlantingConfiguration.FemaleRowWidth));
                        csv.AddHeader(r.GetDisplayName(x => x.Rogueing) + " - " + r.GetDisplayName(r1 => r1.NumberOfOTRemovedPerHA));

                        // Pollinator columns carry a literal prefix: two leaf cutter placement
                        // columns, four honey placement columns and three honey removal columns, 9
                        // in all, matched one to one in the data part.
                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.LeafCutterPlacement) + " - " + r.LeafCutterPlacement.GetDisplayName(r1 => r1.Date));
                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.LeafCutterPlacement) + " - " + r.LeafCutterPlacement.GetDisplayName(r1 => r1.Total));

                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.HoneyPlacement) + " - " + r.HoneyPlacement.GetDisplayName(r1 => r1.FirstDate));
                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.HoneyPlacement) + " - " + r.HoneyPlacement.GetDisplayName(r1 => r1.SecondDate));
                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.HoneyPlacement) + " - " + r.HoneyPlacement.GetDisplayName(r1 => r1.ThirdDate));
                        csv.AddHeader("Pollinator Placement - " + r.GetDisplayName(x => x.HoneyPlacement) + " - " + r.HoneyPlacement.GetDisplayName(r1 => r1.Total));

                        csv.AddHeader("Pollinator Removal - " + r.GetDisplayName(x => x.HoneyRemoval) + " - " + r.HoneyRemoval.GetDisplayName(r1 => r1.FirstDate));
                        csv.AddHeader("Pollinator Removal - " + r.GetDisplayName(x => x.HoneyRemoval) + " - " + r.HoneyRemoval.GetDisplayName(r1 => r1.SecondDate));
                        csv.AddHeader("Pollinator Removal - " + r.GetDisplayName(x => x.HoneyRemoval) + " - " + r.HoneyRemoval.GetDisplayName(r1 => r1.ThirdDate));
                    }

                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.RemovalDateMale));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.DesiccationSwathingDate));
                    csv.AddHeader(r.GetDisplayName(x => x.ColorChangePercent));
                    csv.AddHeader(r.GetDisplayName(x => x.ProjectedHarvestDate));
                    csv.AddHeader(r.GetDisplayName(x => x.GrossYieldEstimate));
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.EI_Combine));
                        csv.AddHeader(r.GetDisplayName(x => x.EI_Storage));
                        csv.AddHeader(r.GetDisplayName(x => x.EI_Auger));
                        csv.AddHeader(r.GetDisplayName(x => x.EI_Truck));
                    }
                    csv.AddHeader(r.GetDisplayName(x => x.HarvestDate));
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.HarvestMoisturePercent));
                        csv.AddHeader(r.GetDisplayName(x => x.HarvestGreenSeedPercent));
                        // Bin labelled, latitude and longitude take three columns after the
                        // harvest percentages.
                        csv.AddHeader(r.GetDisplayName(x => x.Bin) + " - " + r.Bin.GetDisplayName(r1 => r1.Labelled));
                        csv.AddHeader(r.GetDisplayName(x => x.Bin) + " - " + r.Bin.GetDisplayName(r1 => r1.Latitude));
                        csv.AddHeader(r.GetDisplayName(x => x.Bin) + " - " + r.Bin.GetDisplayName(r1 => r1.Longitude));
                    }
                    // Gross seed weight labels come straight from the nested object with no
                    // record-level prefix and appear in every export.
                    csv.AddHeader(r.GrossSeedWeight.GetDisplayName(p => p.Scale));
                    csv.AddHeader(r.GrossSeedWeight.GetDisplayName(p => p.Measurement));
                    csv.AddHeader(r.GrossSeedWeight.GetDisplayName(p => p.Estimate));

                    if (!isClient)
                    {
                        // Tent columns come from the helper, which is given the whole record list;
                        // addTentData is called at the matching place in the data part, so the two
                        // must stay in step.
                        ExportObjectToCSVHelper.addTentHeaders(csv, records);

                        // Blank model supplying track log field labels; each slot up to the
                        // longest TrackLogs list gets a date and a scout column.
                        var trackLog = new TrackLogModel();

                        for (int i = 0; i < records.Max(rc => rc.TrackLogs.Count()); i++)
                        {
                            csv.AddHeader(r.GetDisplayName(m => m.TrackLogs) + (i + 1).ToString() + " - " + trackLog.GetDisplayName(tl => tl.Date));
                            csv.AddHeader(r.GetDisplayName(m => m.TrackLogs) + (i + 1).ToString() + " - " + trackLog.GetDisplayName(tl => tl.Scout));
                        }

                        // Fertilizer slots take three columns each, labelled with a space before
                        // the slot number and sized by the longest Fertilizers list.
                        var fert = new FertilizerModel();
                        for (int i = 0; i < records.Max(rc => rc.Fertilizers.Count()); i++)
                        {
                            csv.AddHeader(r.GetDisplayName(m => m.Fertilizers) + " " + (i + 1).ToString() + " - " + fert.GetDisplayName(f => f.ApplicationDate));
                            csv.AddHeader(r.GetDisplayName(m => m.Fertilizers) + " " + (i + 1).ToString() + " - " + fert.GetDisplayName(f => f.Method));
                            csv.AddHeader(r.GetDisplayName(m => m.Fertilizers) + " " + (i + 1).ToString() + " - " + fert.GetDisplayName(f => f.NPKSB));
                        }

                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " " + r.SoilTestResults.GetDisplayName(r1 => r1.Nitrogen));
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " " + r.SoilTestResults.GetDisplayName(r1 => r1.Phosphorus));
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " " + r.SoilTestResults.GetDisplayName(r1 => r1.Potassium));
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " " + r.SoilTestResults.GetDisplayName(r1 => r1.Sulphur));
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " " + r.SoilTestResults.GetDisplayName(r1 => r1.Boron));
                        // The Other type and value labels are joined to " Other" with no
                        // separating space.
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " Other" + r.SoilTestResults.GetDisplayName(r1 => r1.Other.Type));
                        csv.AddHeader(r.GetDisplayName(x => x.SoilTestResults) + " Other" + r.SoilTestResults.GetDisplayName(r1 => r1.Other.Value));
                    }

                    // Pesticide columns are counted per product, not per pesticide: the bound is
                    // the largest product total over all pesticides of one record. A record whose
                    // pesticides hold 1 and 2 products needs 3 groups. Each group has date, type
                    // and name, plus rate, water rate and delivery in non-client exports.
                    string pesticideFormat = r.GetDisplayName(m => m.Pesticides) + " {0} - {1}";
                    PesticideModel pesticideModel = new PesticideModel();
                    ProductModel productModel = new ProductModel();
                    // Slot number shown in the label; it starts at 1 and rises with i, so it
                    // always equals i + 1.
                    int p1 = 1;
                    for (int i = 0; i < records.Select(r1 => r1.Pesticides.Sum(p => p.Products.Count())).Max(); i++)
                    {
                        csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), pesticideModel.GetDisplayName(p => p.Date)));
                        csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), productModel.GetDisplayName(p => p.Type)));
                        csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), productModel.GetDisplayName(p => p.Name)));
                        if (!isClient)
                        {
                            csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), productModel.GetDisplayName(p => p.ApplicationRate)));
                            csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), pesticideModel.GetDisplayName(p => p.WaterRate)));
                            csv.AddHeader(string.Format(pesticideFormat, p1.ToString(), pesticideModel.GetDisplayName(p => p.Delivery)));
                        }

                        p1++;
                    }

                    //for metadata
                    if (!isClient)
                    {
                        // Herbicide drift columns come from the helper after the pesticide groups;
                        // addHerbicideDriftData writes the matching cells at the same point of
                        // each row.
                        ExportObjectToCSVHelper.addHerbicideDriftHeaders(csv, records);
                    }

                    // Weed slots use the two literal sub-labels Type and Frequency.
                    string weedFormat = r.GetDisplayName(m => m.Weeds) + " {0} - {1}";
                    for (int i = 0; i < records.Max(rc => rc.Weeds.Count()); i++)
                    {
                        csv.AddHeader(string.Format(weedFormat, (i + 1).ToString(), "Type"))
                            .AddHeader(string.Format(weedFormat, (i + 1).ToString(), "Frequency"));
                    }

                    string insectFormat = r.GetDisplayName(m => m.Insects) + " {0} - {1}";
                    // Blank InsectModel supplies the labels for the three insect columns per slot.
                    InsectModel insect = new InsectModel();
                    for (int i = 0; i < records.Max(rc => rc.Insects.Count()); i++)
                    {
                        csv.AddHeader(string.Format(insectFormat, (i + 1).ToString(), insect.GetDisplayName(p => p.Type)))
                            .AddHeader(string.Format(insectFormat, (i + 1).ToString(), insect.GetDisplayName(p => p.Unit)))
                            .AddHeader(string.Format(insectFormat, (i + 1).ToString(), insect.GetDisplayName(p => p.Value)));
                    }

                    // Disease slots hold 4 columns in client exports (type, frequency, sclerotinia
                    // percent, clubroot) and 12 in non-client exports, which add counts, four
                    // checks after the percent column and three canopy and threshold columns at
                    // the end.
                    string diseaseFormat = r.GetDisplayName(m => m.Diseases) + " {0} - {1}";
                    for (int i = 0; i < records.Max(rc => rc.Diseases.Count()); i++)
                    {
                        csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Type"))
                            .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Frequency"));

                        if (!isClient)
                        {
                            csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Counts"));
                        }
                        csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "% Sclerotinia Affected Plants"));
                        if (!isClient)
                        {
                            csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Date Checked"))
                                .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Low Drainage"))
                                .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Machinery Area"))
                                .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Male Bays Walked"));
                        }
                        csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Clubroot Observed"));

                        if (!isClient)
                        {
                            csv.AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Observed in Canopy in Field"))
                                .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Observed in Canopy outside"))
                                .AddHeader(string.Format(diseaseFormat, (i + 1).ToString(), "Over Threshold"));
                        }
                    }

                    if (isReport)
                    {
                        // The isReport columns come after the diseases and before actions and
                        // comments, whatever isClient is.
                        csv.AddHeader(r.GetDisplayName(x => x.SeedDeliveredMale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedReturnedMale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedDeliveredFemale));
                        csv.AddHeader(r.GetDisplayName(x => x.SeedReturnedFemale));
                    }
                    if (!isClient)
                    {
                        csv.AddHeader(r.GetDisplayName(x => x.Actions));
                    }

                    // Comments is the last column in every layout.
                    csv.AddHeader(r.GetDisplayName(x => x.Comments));
                }

                // record header
                csv.AddData(r.SeedLot).AddData(r.CreatedDate.ToShortDateString());
                // The data row opens with the seed lot and the creation date from
                // ToShortDateString, which follows the current culture's short date pattern.
                // Non-client rows then add creator, category, region, the scout slots and the
                // client block, as the header did.
                if (!isClient)
                {
                    csv.AddData(r.CreatedBy).AddData(r.CategoryName).AddData(r.Region);

                    //scouts name
                    for (int i = 0; i < records.Max(rc => rc.ScoutNames.Count()); i++) //need to be on for loop aswell to have same amount of Scout data
                    {
                        // Same bound as the header loop; a record with fewer scouts writes an
                        // empty cell for each missing slot. With a maximum of 3 and a record
                        // holding 1 scout, the row gets the name, then two empty cells.
                        if (i >= r.ScoutNames.Count)
                        {
                            csv.AddData(""); //scoutnames are nullable, so data will not line up if null scouts not displayed.
                        }
                        else
                        {
                            csv.AddData(r.ScoutNames[i].Name);
                        }
                    }
                    csv.AddData(r.ClientName).AddData(r.GrowerName).AddData(r.FarmName).AddData(r.ContractNumber);
                }

                // location
                csv.AddData(r.LandLocation);

                // crop details
                csv.AddData(r.Variety)
                    .AddData(r.ParentLineCodeFemale)
                    .AddData(r.ParentLineCodeMale)
                    .AddData(r.ParentLotNumFemale)
                    .AddData(r.ParentLotNumMale);
                // The optional crop detail columns follow the header's order: genetic purity,
                // target stand and production type, for non-client rows.
                if (!isClient)
                {
                    csv.AddData(r.GeneticPurityFemale)
                        .AddData(r.GeneticPurityMale)
                        .AddData(r.TargetStand)
                        .AddData(r.ProductionType);
                }
                csv.AddData(r.Latitude)
                .AddData(r.Longitude);
                if (!isClient)
                {
                    csv.AddData(r.ContractedHectares)
                    .AddData(r.EstablishedHectares);
                }
                csv.AddData(r.PlantedHectares);

                //rotations
                for (int i = 0; i < records.Max(rc => rc.CropRotations.Count()); i++)
                {
                    // Missing rotation slots are padded; present rotations are written as the
                    // year, " : " and the crop type in one cell.
                    if (i >= r.CropRotations.Count())
                    {
                        csv.AddData(""); //  if index out of range display white space instead.
                    }
                    else
                    {
                        csv.AddData(r.CropRotations[i].Year + " : " + r.CropRotations[i].CropType);
                    }
                }

                if (!isClient)
                {
                    // Last canola crop is one cell of crop type, a colon and the year, with
                    // nothing after the colon when Year is null. LastCanolaCrop must be non-null
                    // on each non-client record, since its members are read directly.
                    csv.AddData(r.LastCanolaCrop.CropType + ":" + (r.LastCanolaCrop.Year != null ? r.LastCanolaCrop.Year.ToString() : ""));
                }

                //isolations
                for (int i = 0; i < records.Max(rc => rc.Isolations.Count()); i++)
                {
                    // A missing isolation slot writes six empty cells to match the six headers per
                    // slot; a present one writes Confirmed as text and its five other fields.
                    if (i >= r.Isolations.Count())
                    {
                        csv.AddData("").AddData("").AddData("").AddData("").AddData("").AddData("");
                    }
                    else
                    {
                        csv.AddData(r.Isolations[i].Confirmed.ToString())
                            .AddData(r.Isolations[i].ProductionType)
                            .AddData(r.Isolations[i].CropType)
                            .AddData(r.Isolations[i].FieldSize)
                            .AddData(r.Isolations[i].Trait)
                            .AddData(r.Isolations[i].Distance);
                    }
                }

                if (!isClient)
                {
                    //add preweeds (maximum number of preweeds of any record)
                    for (int i = 0; i < records.Max(rc => rc.PreWeeds.Count()); i++)
                    {
                        // Missing pre weed slots get one empty cell; present ones are type and
                        // frequency joined by a colon.
                        if (i >= r.PreWeeds.Count())
                        {
                            csv.AddData("");
                        }
                        else
                        {
                            csv.AddData(r.PreWeeds[i].Type + ":" + r.PreWeeds[i].Frequency);
                        }
                    }
                    csv.AddData(r.SeedDrillInspectionDate);
                }

                csv.AddData(r.SeedingDate);

                // PlantingConfiguration is dereferenced for every record, so it must be non-null
                // on each one; non-client rows add five more of its values.
                csv.AddData(r.PlantingConfiguration.RowSpacing);
                if (!isClient)
                {
                    csv.AddData(r.PlantingConfiguration.RowCountBlank);
                    csv.AddData(r.PlantingConfiguration.RowCountFemale);
                    csv.AddData(r.PlantingConfiguration.RowCountMale);
                    csv.AddData(r.PlantingConfiguration.HectarePercentFemale);
                    csv.AddData(r.PlantingConfiguration.HectarePercentMale);
                }

                if (!isClient)
                {
                    // Seedbed and moisture conditions are written as their Type and Comments,
                    // under the condition and condition comments headers.
                    csv.AddData(r.SeedbedConditions.Type);
                    csv.AddData(r.SeedbedConditions.Comments);
                }

                // split planting dates
                csv.AddData(r.FemalePlantDate);
                // The split plant dates fill the two literal headers.
                csv.AddData(r.MalePlantDate);

                if (!isClient)
                {
                    csv.AddData(r.MoistureConditions.Type);
                    csv.AddData(r.MoistureConditions.Comments);
                    csv.AddData(r.SeedingDepth);
                    csv.AddData(r.DrillOpener);
                    // Seed quantities use FORMAT_3DECIMAL here and in the isReport block.
                    csv.AddData(r.SeedDeliveredMale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedReturnedMale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedDeliveredFemale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedReturnedFemale, FORMAT_3DECIMAL);
                }
                csv.AddData(r.EmergenceDate);

                if (!isClient)
                {
                    // Stand counts are strings: null or empty gives an empty cell, otherwise the
                    // value, a space and the planting configuration unit, so "12" becomes "12 "
                    // followed by the unit.
                    if (string.IsNullOrEmpty(r.StandCountPerM2Female))
                    {
                        csv.AddData("");
                    }
                    else
                    {
                        csv.AddData(r.StandCountPerM2Female + " " + r.PlantingConfiguration.Unit);
                    }

                    if (string.IsNullOrEmpty(r.StandCountPerM2Male))
                    {
                        csv.AddData("");
                    }
                    else
                    {
                        csv.AddData(r.StandCountPerM2Male + " " + r.PlantingConfiguration.Unit);
                    }

                }
                // Average plant values are tested against null rather than empty, and otherwise
                // get the same unit suffix as stand counts.
                if (r.AverageFemalePlants == null)
                {
                    csv.AddData("");
                }
                else
                {
                    csv.AddData(r.AverageFemalePlants + " " + r.PlantingConfiguration.Unit);
                }
                if (r.AverageMalePlants == null)
                {
                    csv.AddData("");
                }
                else
                {
                    csv.AddData(r.AverageMalePlants + " " + r.PlantingConfiguration.Unit);
                }
                if (!isClient)
                {
                    csv.AddData(r.TotalFemalePlants);
                    csv.AddData(r.TotalMalePlants);
                }

                if (!isClient)
                {
                    csv.AddData(r.FirstWaterDate);
                }
                csv.AddData(r.CropStageFemale);
                csv.AddData(r.CropStageMale);

                if (!isClient)
                {
                    // Five volunteer cells in the header's order; the fourth comes from the
                    // planting configuration.
                    csv.AddData(r.VolunteerCounts.Date);
                    csv.AddData(r.VolunteerCounts.Distance);
                    csv.AddData(r.VolunteerCounts.NumberCounted);
                    csv.AddData(r.PlantingConfiguration.BlankRowWidth);
                    csv.AddData(r.TotalVolunteers);
                }

                csv.AddData(r.Flower10DateFemale);
                csv.AddData(r.Flower10DateMale);
                if (!isClient)
                {
                    // Trim cells mirror the header's two branches: three per parent line for
                    // non-client rows, only the dates for client rows.
                    csv.AddData(r.ParentLineTrimFemale.Date);
                    csv.AddData(r.ParentLineTrimFemale.BaysPercent);
                    csv.AddData(r.ParentLineTrimFemale.Intensity);

                    csv.AddData(r.ParentLineTrimMale.Date);
                    csv.AddData(r.ParentLineTrimMale.BaysPercent);
                    csv.AddData(r.ParentLineTrimMale.Intensity);
                }
                else
                {
                    csv.AddData(r.ParentLineTrimFemale.Date);
                    csv.AddData(r.ParentLineTrimMale.Date);
                }

                csv.AddData(r.UntrimmedFinalFlowerDateFemale);
                csv.AddData(r.UntrimmedFinalFlowerDateMale);
                csv.AddData(r.TrimmedFinalFlowerDateFemale);
                csv.AddData(r.TrimmedFinalFlowerDateMale);

                if (!isClient)
                {
                    // Rogueing, leaf cutter, honey placement and honey removal values fill the 14
                    // columns that the non-client header blocks declare for these groups, in the
                    // same order.
                    csv.AddData(r.Rogueing.Date);
                    csv.AddData(r.Rogueing.Distance);
                    csv.AddData(r.Rogueing.OTRemovedCount);
                    csv.AddData(r.PlantingConfiguration.FemaleRowWidth);
                    csv.AddData(r.NumberOfOTRemovedPerHA);
                    csv.AddData(r.LeafCutterPlacement.Date);
                    csv.AddData(r.LeafCutterPlacement.Total);
                    csv.AddData(r.HoneyPlacement.FirstDate);
                    csv.AddData(r.HoneyPlacement.SecondDate);
                    csv.AddData(r.HoneyPlacement.ThirdDate);
                    csv.AddData(r.HoneyPlacement.Total);
                    csv.AddData(r.HoneyRemoval.FirstDate);
                    csv.AddData(r.HoneyRemoval.SecondDate);
                    csv.AddData(r.HoneyRemoval.ThirdDate);
                }

                if (!isClient)
                {
                    csv.AddData(r.RemovalDateMale);
                }
                csv.AddData(r.DesiccationSwathingDate);
                csv.AddData(r.ColorChangePercent);
                csv.AddData(r.ProjectedHarvestDate);
                // Among these harvest values, only the gross yield estimate uses FORMAT_3DECIMAL.
                csv.AddData(r.GrossYieldEstimate, FORMAT_3DECIMAL);
                if (!isClient)
                {
                    csv.AddData(r.EI_Combine);
                    csv.AddData(r.EI_Storage);
                    csv.AddData(r.EI_Auger);
                    csv.AddData(r.EI_Truck);
                }
                csv.AddData(r.HarvestDate);
                if (!isClient)
                {
                    csv.AddData(r.HarvestMoisturePercent);
                    csv.AddData(r.HarvestGreenSeedPercent);
                    csv.AddData(r.Bin.Labelled);
                    csv.AddData(r.Bin.Latitude);
                    csv.AddData(r.Bin.Longitude);
                }
                // Gross seed weight values all use FORMAT_3DECIMAL and are written for client and
                // non-client rows alike.
                csv.AddData(r.GrossSeedWeight.Scale, FORMAT_3DECIMAL);
                csv.AddData(r.GrossSeedWeight.Measurement, FORMAT_3DECIMAL);
                csv.AddData(r.GrossSeedWeight.Estimate, FORMAT_3DECIMAL);

                if (!isClient)
                {
                    // Tent cells come from the helper, at the place where addTentHeaders put its
                    // headers.
                    ExportObjectToCSVHelper.addTentData(csv, records, r);

                    for (int i = 0; i < records.Max(rc => rc.TrackLogs.Count()); i++)
                    {
                        // Missing track log slots get two empty cells so that later columns stay
                        // aligned.
                        if (i >= r.TrackLogs.Count)
                        {
                            csv.AddData("").AddData(""); //trackLogs are nullable, so data will not line up if null trackLogs not displayed.
                        }
                        else
                        {
                            csv.AddData(r.TrackLogs[i].Date);
                            csv.AddData(r.TrackLogs[i].Scout);
                        }
                    }

                    for (int i = 0; i < records.Max(rc => rc.Fertilizers.Count()); i++)
                    {
                        // Missing fertilizer slots get three empty cells, matching the date,
                        // method and NPKSB columns.
                        if (i >= r.Fertilizers.Count())
                        {
                            csv.AddData("").AddData("").AddData("");
                        }
                        else
                        {
                            csv.AddData(r.Fertilizers[i].ApplicationDate)
                                .AddData(r.Fertilizers[i].Method)
                                .AddData(r.Fertilizers[i].NPKSB);
                        }
                    }
                    // Soil test values, including the nested Other type and value, need
                    // SoilTestResults and its Other member to be non-null on non-client records.
                    csv.AddData(r.SoilTestResults.Nitrogen);
                    csv.AddData(r.SoilTestResults.Phosphorus);
                    csv.AddData(r.SoilTestResults.Potassium);
                    csv.AddData(r.SoilTestResults.Sulphur);
                    csv.AddData(r.SoilTestResults.Boron);
                    csv.AddData(r.SoilTestResults.Other.Type);
                    csv.AddData(r.SoilTestResults.Other.Value);
                }

                // Counts the product groups this record writes, so the padding loop below can fill
                // the rest up to the shared maximum.
                int pestCount = 0;
                // Each product of each pesticide becomes one group; the pesticide's date, water
                // rate and delivery repeat in every group of its products. A pesticide with no
                // products writes nothing.
                for (int i = 0; i < r.Pesticides.Count(); i++)
                {
                    for (int j = 0; j < r.Pesticides[i].Products.Count(); j++)
                    {
                        csv.AddData(r.Pesticides[i].Date);
                        csv.AddData(r.Pesticides[i].Products[j].Type);
                        csv.AddData(r.Pesticides[i].Products[j].Name);
                        if (!isClient)
                        {
                            csv.AddData(r.Pesticides[i].Products[j].ApplicationRate);
                            csv.AddData(r.Pesticides[i].WaterRate);
                            csv.AddData(r.Pesticides[i].Delivery);
                        }
                        pestCount++;
                    }
                }

                // Pads from this record's group count up to the maximum, with 3 empty cells per
                // group for client rows and 6 otherwise. If the maximum is 3 and this record wrote
                // 1, two groups are padded.
                for (int i = pestCount; i < records.Select(r1 => r1.Pesticides.Sum(p => p.Products.Count())).Max(); i++)
                {
                    csv.AddData("").AddData("").AddData("");
                    if (!isClient)
                    {
                        csv.AddData("").AddData("").AddData("");
                    }
                }

                //add metadata csv data
                if (!isClient)
                {
                    // Drift cells follow the pesticides, at the place of addHerbicideDriftHeaders.
                    ExportObjectToCSVHelper.addHerbicideDriftData(csv, records, r);
                }

                for (int i = 0; i < records.Max(rc => rc.Weeds.Count()); i++)
                {
                    // Weed, insect and disease slots use the same pad-or-write scheme as the other
                    // repeating groups, sized by the same maxima as their headers.
                    if (i >= r.Weeds.Count)
                    {
                        csv.AddData("").AddData(""); //Weeds are nullable, so data will not line up if null Weeds not displayed.
                    }
                    else
                    {
                        csv.AddData(r.Weeds[i].Type);
                        csv.AddData(r.Weeds[i].Frequency);
                    }
                }

                for (int i = 0; i < records.Max(rc => rc.Insects.Count()); i++)
                {
                    if (i >= r.Insects.Count)
                    {
                        csv.AddData("").AddData("").AddData("");
                    }
                    else
                    {
                        csv.AddData(r.Insects[i].Type)
                        .AddData(r.Insects[i].Unit)
                        .AddData(r.Insects[i].Value);
                    }
                }

                for (int i = 0; i < records.Max(rc => rc.Diseases.Count()); i++)
                {
                    // An empty disease slot writes 4 cells for client rows plus 8 more for
                    // non-client rows; the 12 match the non-client header set.
                    if (i >= r.Diseases.Count())
                    {
                        csv.AddData("").AddData("").AddData("").AddData("");
                        if (!isClient)
                        {
                            csv.AddData("").AddData("").AddData("").AddData("").AddData("").AddData("").AddData("").AddData("");
                        }
                    }
                    else
                    {
                        // A present disease slot writes in header order, with the Observed value
                        // under the Clubroot Observed header.
                        csv.AddData(r.Diseases[i].Type);
                        csv.AddData(r.Diseases[i].Frequency);
                        if (!isClient)
                        {
                            csv.AddData(r.Diseases[i].Counts);
                        }
                        csv.AddData(r.Diseases[i].PercentSclerotiniaAffected);
                        if (!isClient)
                        {
                            csv.AddData(r.Diseases[i].DateChecked)
                            .AddData(r.Diseases[i].LowDrainage)
                            .AddData(r.Diseases[i].MachineryArea)
                            .AddData(r.Diseases[i].MaleBaysWalked);
                        }

                        csv.AddData(r.Diseases[i].Observed);

                        if (!isClient) {
                            csv.AddData(r.Diseases[i].ObservedInCanopyInField)
                            .AddData(r.Diseases[i].ObservedInCanopyOutside)
                            .AddData(r.Diseases[i].OverThreshold);
                        }
                    }
                }

                if (isReport)
                {
                    // The same four seed values as the earlier non-client block, in the same
                    // format, placed under the isReport headers.
                    csv.AddData(r.SeedDeliveredMale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedReturnedMale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedDeliveredFemale, FORMAT_3DECIMAL);
                    csv.AddData(r.SeedReturnedFemale, FORMAT_3DECIMAL);
                }
                if (!isClient)
                {
                    csv.AddData(r.Actions);
                }
                // Comments closes the row, as it closes the header.
                csv.AddData(r.Comments);

                // Called once per record, after its last cell, to close that record's row in the
                // builder.
                csv.NewData();

                // After the first pass this is nonzero, so headers are never written again.
                recordCount++;
            }

            // Renders headers and rows with the column list given to the constructor; for an empty
            // record list nothing was added to the builder.
            return csv.ToString(Columns);
        }
        #endregion
    }
}
