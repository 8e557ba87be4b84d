/*
 * Models a seed-lot record in three layers: RecordCreateModel holds the fields entered at
 * creation, RecordHeaderModel adds keys and names, and RecordDisplayItem adds the season's
 * observations plus read-only figures computed on each read. The figures chain: stand-count
 * strings go through NumberList.Parse into averages, averages times planted hectares give field
 * totals, and the planting configuration's bay widths turn walked distances into sampled areas.
 * RogueingOTModel reads a filled RecordDisplayItem to total the off-type visits for one parent and
 * estimate genetic purity. The computed getters dereference their section models, so
 * VolunteerCounts, PlantingConfiguration and Rogueing must be set before they are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ca.PriveRen.BraleRix.Common
{
    public class RecordCreateModel
    {
        [Display(Name = "Seed Lot")]
        public string SeedLot { get; set; }
        public int CategoryId { get; set; }
        public int ClientId { get; set; }
        [Display(Name = "Region")]
        public string Region { get; set; }
        [Display(Name = "Grower Name")]
        public string GrowerName { get; set; }
        [Display(Name = "Farm Name")]
        public string FarmName { get; set; }
        [Display(Name = "Contract Number")]
        public string ContractNumber { get; set; }
        [Display(Name = "Land Location")]
        public string LandLocation { get; set; }
        [Display(Name = "Variety")]
        public string Variety { get; set; }
        [Display(Name = "Parent Line Code Female")]
        public string ParentLineCodeFemale { get; set; }
        [Display(Name = "Parent Line Code Male")]
        public string ParentLineCodeMale { get; set; }
        [Display(Name = "Parent Lot Number Female")]
        public string ParentLotNumFemale { get; set; }
        [Display(Name = "Parent Lot Number Male")]
        public string ParentLotNumMale { get; set; }
        /// <summary>
        /// Entered purity figures; RogueingOTModel computes its own GeneticPurity from rogueing
        /// visits and does not read these.
        /// </summary>
        [Display(Name = "Genetic Purity Female")]
        public double? GeneticPurityFemale { get; set; }
        [Display(Name = "Genetic Purity Male")]
        public double? GeneticPurityMale { get; set; }
        /// <summary>
        /// Contracted area only; the plant and volunteer totals use PlantedHectares instead.
        /// </summary>
        [Display(Name = "Contracted Hectares")]
        public double ContractedHectares { get; set; }
        [Display(Name = "Target Stand")]
        public string TargetStand { get; set; }
        [Display(Name = "Production Type")]
        public string ProductionType { get; set; }
        /// <summary>
        /// Selected scout ids; ScoutNames carries matching items for display, and nothing here
        /// keeps the two lists in step.
        /// </summary>
        public List<int> ScoutIdList { get; set; }
        [Display(Name = "Scout Names")]
        public List<ScoutListItem> ScoutNames { get; set; }
    }

    /// <summary>
    /// Adds the seed-lot keys and the category and client names to the creation fields;
    /// RecordEditModel and HistoryModel use it as the record header.
    /// </summary>
    public class RecordHeaderModel : RecordCreateModel
    {
        public Guid SeedLotId { get; set; }
        public Guid? ParentSeedLotId { get; set; }
        [Display(Name = "Category")]
        public string CategoryName { get; set; }
        [Display(Name = "Client")]
        public string ClientName { get; set; }
    }

    /// <summary>
    /// Full record: the entered header plus every season observation, with read-only figures
    /// recomputed from its own fields on each read and nothing cached.
    /// </summary>
    public class RecordDisplayItem : RecordHeaderModel
    {
        public int RecordId { get; set; }
        public bool IsArchived { get; set; }
        [Display(Name = "Created Date")]
        public DateTime CreatedDate { get; set; }
        [Display(Name = "Created By")]
        public string CreatedBy { get; set; }
        /// <summary>
        /// Field area the plant and volunteer totals scale by; at 0 those totals come out 0, not
        /// null.
        /// </summary>
        [Display(Name = "Planted Hectares")]
        public double PlantedHectares { get; set; }
        [Display(Name = "Established Hectares")]
        public double EstablishedHectares { get; set; }
        /// <summary>
        /// Comma-separated plants/m2 counts such as "12,15,9", averaged by Average; parts that are
        /// not numbers are dropped rather than failing.
        /// </summary>
        public string StandCountPerM2Female { get; set; }
        public string StandCountPerM2Male { get; set; }
        [Display(Name = "Latitude")]
        public double Latitude { get; set; }
        [Display(Name = "Longitude")]
        public double Longitude { get; set; }
        public ContactModel ContactInfo { get; set; }
        [Display(Name = "Last Canola Crop")]
        public RotationModel LastCanolaCrop { get; set; }
        [Display(Name = "Crop Rotations")]
        public List<RotationModel> CropRotations { get; set; }
        [Display(Name = "Isolation")]
        public List<IsolationModel> Isolations { get; set; }
        [Display(Name = "Pre-Season Weeds")]
        public List<WeedModel> PreWeeds { get; set; }
        [Display(Name = "Weed")]
        public List<WeedModel> Weeds { get; set; }
        [Display(Name = "Seed Drill Inspection Date")]
        public string SeedDrillInspectionDate { get; set; }
        [Display(Name = "Seeding Date")]
        public string SeedingDate { get; set; }
        /// <summary>
        /// Its bay widths feed TotalVolunteers, NumberOfOTRemovedPerHA and RogueingOTModel, so it
        /// must be non-null before those are read.
        /// </summary>
        [Display(Name = "Planting Configuration")]
        public PlantConfigurationModel PlantingConfiguration { get; set; }
        [Display(Name = "Seedbed Conditions")]
        public ConditionsModel SeedbedConditions { get; set; }
        [Display(Name = "Moisture Conditions")]
        public ConditionsModel MoistureConditions { get; set; }
        [Display(Name = "Female Plant Date")]
        public string FemalePlantDate { get; set; }
        [Display(Name = "Male Plant Date")]
        public string MalePlantDate { get; set; }
        [Display(Name = "Seeding Depth (cm)")]
        public string SeedingDepth { get; set; }
        [Display(Name = "Drill Opener")]
        public string DrillOpener { get; set; }
        [Display(Name = "Seed Delivered Female (kg)")]
        public double? SeedDeliveredFemale { get; set; }
        [Display(Name = "Seed Delivered Male (kg)")]
        public double? SeedDeliveredMale { get; set; }
        [Display(Name = "Seed Returned Female (kg)")]
        public double? SeedReturnedFemale { get; set; }
        [Display(Name = "Seed Returned Male (kg)")]
        public double? SeedReturnedMale { get; set; }
        [Display(Name = "Emergence Date")]
        public string EmergenceDate { get; set; }
        [Display(Name = "Mortality Rate")]
        public double? MortalityRate { get; set; }
        [Display(Name = "First Water Date")]
        public string FirstWaterDate { get; set; }
        [Display(Name = "Crop Stage Female")]
        public string CropStageFemale { get; set; }
        [Display(Name = "Crop Stage Male")]
        public string CropStageMale { get; set; }
        /// <summary>
        /// Read by TotalVolunteers together with PlantingConfiguration; must be set before that
        /// property is read.
        /// </summary>
        [Display(Name = "Volunteer Counts")]
        public VolunteerModel VolunteerCounts { get; set; }
        [Display(Name = "Flower % Female")]
        public int FlowerPercentFemale { get; set; }
        [Display(Name = "Flower % Male")]
        public int FlowerPercentMale { get; set; }
        [Display(Name = "Bloom % Female")]
        public int BloomPercentFemale { get; set; }
        [Display(Name = "Bloom % Male")]
        public int BloomPercentMale { get; set; }
        [Display(Name = "10% Flower Date Female")]
        public string Flower10DateFemale { get; set; }
        [Display(Name = "10% Flower Date Male")]
        public string Flower10DateMale { get; set; }
        [Display(Name = "Parent Line Trim Female")]
        public ParentLineTrimModel ParentLineTrimFemale { get; set; }
        [Display(Name = "Parent Line Trim Male")]
        public ParentLineTrimModel ParentLineTrimMale { get; set; }
        [Display(Name = "Untrimmed Final Flower Date Female")]
        public string UntrimmedFinalFlowerDateFemale { get; set; }
        [Display(Name = "Untrimmed Final Flower Date Male")]
        public string UntrimmedFinalFlowerDateMale { get; set; }
        [Display(Name = "Trimmed Final Flower Date Female")]
        public string TrimmedFinalFlowerDateFemale { get; set; }
        [Display(Name = "Trimmed Final Flower Date Male")]
        public string TrimmedFinalFlowerDateMale { get; set; }
        /// <summary>
        /// Read by NumberOfOTRemovedPerHA; must be set before that property is read.
        /// </summary>
        [Display(Name = "Rogueing")]
        public RogueingModel Rogueing { get; set; }
        [Display(Name = "Honey Bees")]
        public HoneyModel HoneyPlacement { get; set; }
        [Display(Name = "Honey Bees")]
        public HoneyModel HoneyRemoval { get; set; }
        [Display(Name = "Leafcutter Bees")]
        public LeafCutterModel LeafCutterPlacement { get; set; }
        [Display(Name = "Removal Date Male")]
        public string RemovalDateMale { get; set; }
        [Display(Name = "Desiccation/Swathing Date")]
        public string DesiccationSwathingDate { get; set; }
        [Display(Name = "Color Change %")]
        public double? ColorChangePercent { get; set; }
        [Display(Name = "Projected Harvest Date")]
        public string ProjectedHarvestDate { get; set; }
        [Display(Name = "Gross Yield Estimate")]
        public double? GrossYieldEstimate { get; set; }
        [Display(Name = "Equipment Inspection Auger")]
        public string EI_Auger { get; set; }
        [Display(Name = "Equipment Inspection Combine")]
        public string EI_Combine { get; set; }
        [Display(Name = "Equipment Inspection Storage")]
        public string EI_Storage { get; set; }
        [Display(Name = "Equipment Inspection Truck")]
        public string EI_Truck { get; set; }
        [Display(Name = "Harvest Date")]
        public string HarvestDate { get; set; }
        [Display(Name = "Harvest Moisture %")]
        public double? HarvestMoisturePercent { get; set; }
        [Display(Name = "Harvest Green Seed %")]
        public double? HarvestGreenSeedPercent { get; set; }
        [Display(Name = "Bin")]
        public BinModel Bin { get; set; }
        public GrossSeedWeightModel GrossSeedWeight { get; set; }
        [Display(Name = "Fertilizer")]
        public List<FertilizerModel> Fertilizers { get; set; }
        [Display(Name = "Soil Test")]
        public SoilModel SoilTestResults { get; set; }
        public SoilModel SoilNutrientTotals { get; set; }
        [Display(Name = "Pesticide")]
        public List<PesticideModel> Pesticides { get; set; }
        [Display(Name = "Insect")]
        public List<InsectModel> Insects { get; set; }
        [Display(Name = "Disease")]
        public List<DiseaseModel> Diseases { get; set; }
        [Display(Name = "Track Log")]
        public List<TrackLogModel> TrackLogs { get; set; }
        [Display(Name = "Actions")]
        public string Actions { get; set; }
        [Display(Name = "Comments")]
        public string Comments { get; set; }
        /// <summary>
        /// Per-visit off-type rows that RogueingOTModel filters by ParentType and totals.
        /// </summary>
        public List<RogueingOTListItem> RogueingOTList { get; set; }
        public List<RogueingVolunteerCanolaListItem> RogueingVolunteerCanolaList { get; set; }
        public List<RogueingWeedListItem> RogueingWeedList { get; set; }
        [Display(Name = "Tent")]
        public List<TentListItem> Tents { get; set; }
        public List<PhotoListItem> Photos { get; set; }
        [Display(Name = "Herbicide Drift")]
        public HerbicideDriftListItem HerbicideDrift { get; set; }

        // Mean of the comma-separated female stand counts (plants/m2); null when there are none.
        [Display(Name = "Average Plants Female")]
        public double? AverageFemalePlants { get { return Average(StandCountPerM2Female); } }

        // Mean of the comma-separated male stand counts (plants/m2); null when there are none.
        [Display(Name = "Average Plants Male")]
        public double? AverageMalePlants { get { return Average(StandCountPerM2Male); } }

        // Female plants in the field: average plants/m2 × planted hectares × 10000 m2/ha.
        [Display(Name = "Total Plants Female")]
        public double? TotalFemalePlants { get { return FieldTotal(AverageFemalePlants); } }

        // Male plants in the field: average plants/m2 × planted hectares × 10000 m2/ha.
        [Display(Name = "Total Plants Male")]
        public double? TotalMalePlants { get { return FieldTotal(AverageMalePlants); } }

        // Volunteers in the field: count / sampled m2 (distance m × blank width cm / 100) × planted hectares × 10000.
        [Display(Name = "Total Volunteers")]
        public double? TotalVolunteers
        {
            get
            {
                // Example: 50 m counted across a blank strip of 2 rows at 20 cm (40 cm) samples 50
                // × 40 / 100 = 20 m2.
                double sampled = VolunteerCounts.Distance * PlantingConfiguration.BlankRowWidth / 100;
                // With 6 volunteers on 20 m2 and 40 planted ha: 6 / 20 = 0.3 per m2 × 40 × 10000 =
                // 120000. No blank rows or no distance gives 0 m2 and null rather than a division
                // by zero.
                return sampled > 0 ? Math.Round(VolunteerCounts.NumberCounted / sampled * PlantedHectares * 10000) : (double?)null;
            }
        }

        // Off-types removed per hectare rogued: count / (distance m × female bay width cm / 100 / 10000).
        [Display(Name = "OT Removed per Hectare")]
        public double? NumberOfOTRemovedPerHA
        {
            get
            {
                // Example: 200 m along a female bay of 4 rows at 20 cm (80 cm) covers 200 × 80 /
                // 100 = 160 m2, or 0.016 ha.
                double hectares = Rogueing.Distance * PlantingConfiguration.FemaleRowWidth / 100 / 10000;
                // With 3 off-types removed: 3 / 0.016 = 187.5 per ha, rounded to two decimals;
                // zero area gives null.
                return hectares > 0 ? Math.Round(Rogueing.OTRemovedCount / hectares, 2) : (double?)null;
            }
        }

        /// <summary>
        /// A null plants/m2 stays null so a missing stand count shows blank instead of 0; e.g. 12.5
        /// plants/m2 on 40 ha gives 12.5 × 40 × 10000 = 5000000, rounded to a whole plant.
        /// </summary>
        private double? FieldTotal(double? plantsPerM2)
        {
            return plantsPerM2 == null ? (double?)null : Math.Round(plantsPerM2.Value * PlantedHectares * 10000);
        }

        /// <summary>
        /// Parses the counts with NumberList.Parse on every read: "12,15,9" averages 12, and
        /// "12,x,10" averages 11 with the x dropped; null or text with no numbers gives null.
        /// </summary>
        private static double? Average(string counts)
        {
            List<double> numbers = NumberList.Parse(counts);
            return numbers.Count == 0 ? (double?)null : Math.Round(numbers.Average(), 2);
        }
    }

    public class RogueingOTModel
    {
        /// <summary>
        /// PlantCount and GeneticPurity are get-only, so after this constructor both stay null;
        /// only the other constructor sets them.
        /// </summary>
        public RogueingOTModel()
        {
        }

        // Totals the record's off-type visits for one parent type ("Male" or "Female").
        public RogueingOTModel(string type, RecordDisplayItem record)
        {
            // ParentType must equal type exactly, case included, so "male" matches no visits;
            // record.RogueingOTList and record.PlantingConfiguration must be non-null.
            List<RogueingOTListItem> visits = record.RogueingOTList.Where(ot => ot.ParentType == type).ToList();
            // Any type other than exactly "Male" takes the female average.
            double? plantsPerM2 = type == "Male" ? record.AverageMalePlants : record.AverageFemalePlants;
            // inspected m2: rows observed × distance (m) × row spacing (cm) / 100
            double inspected = visits.Sum(v => v.RowsObserved * v.Distance) * record.PlantingConfiguration.RowSpacing / 100;
            // Example: visits of 2 rows × 100 m and 3 rows × 50 m give 350 row-metres; at 20 cm
            // spacing that is 350 × 20 / 100 = 70 m2, and at 12 plants/m2 PlantCount is 840. A
            // missing average gives null; no matching visits give 0.
            PlantCount = plantsPerM2 == null ? (double?)null : Math.Round(inspected * plantsPerM2.Value);
            // Counts all four off-type kinds together, fertile or not.
            int offTypes = visits.Sum(v => v.FertileOT + v.PartiallyFertileOT + v.SterileOT + v.OtherOT);
            // With 840 plants and 4 off-types: 100 − 4 × 100.0 / 840 = 99.524 at three decimals;
            // the 100.0 keeps the int count out of integer division. A PlantCount of 0 or null
            // fails the > 0 test and gives null instead of dividing by zero.
            GeneticPurity = PlantCount > 0 ? Math.Round(100 - offTypes * 100.0 / PlantCount.Value, 3) : (double?)null;
        }

        // Plants inspected on the visits: inspected m2 × the parent's average plants/m2.
        [Display(Name = "Plant Count")]
        public double? PlantCount { get; }

        // Percent of inspected plants that were true to type: 100 − off-types / plant count × 100.
        [Display(Name = "Genetic Purity %")]
        public double? GeneticPurity { get; }
    }
}
