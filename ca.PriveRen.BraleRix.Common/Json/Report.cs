/*
 * Describes the whole seed-lot report as one object graph. Single facts are scalar fields, and
 * grouped data sits in nested section objects and lists, typed by ReportSections or by the Json
 * list-item classes. The class holds no logic, so outside code fills and reads every field.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.Common.Json
{
    // The report exchanged with the device. Names match DataAccess.Report apart from case, so a
    // serialized Report reads back as a DataAccess.Report.
    public class Report
    {
        /// <summary>
        /// Renaming any property here breaks the read-back as DataAccess.Report unless the matching
        /// DataAccess name changes with it.
        /// </summary>
        public string seedLot { get; set; }
        public Category category { get; set; }
        public Client client { get; set; }
        public List<Scout> scouts { get; set; }
        /// <summary>
        /// The only DateTime among the dates. Every other date in the report is text and is carried
        /// exactly as given, with no parsing or check.
        /// </summary>
        public DateTime createdDate { get; set; }
        public string createdBy { get; set; }
        public string growerName { get; set; }
        public string farmName { get; set; }
        public string landLocation { get; set; }
        public string contractNumber { get; set; }
        public string variety { get; set; }
        public string region { get; set; }
        public string fParentLineCode { get; set; }
        public string mParentLineCode { get; set; }
        public string fParentLotNum { get; set; }
        public string mParentLotNum { get; set; }
        /// <summary>
        /// Nullable numbers keep "not entered" (null) apart from a real 0, and this holds for every
        /// double? and int? in the class.
        /// </summary>
        public double? fGeneticPurity { get; set; }
        public double? mGeneticPurity { get; set; }
        public string productionType { get; set; }
        /// <summary>
        /// A single nested object that stays null until assigned, like every other section object
        /// here.
        /// </summary>
        public Contact contact { get; set; }
        public double? latitude { get; set; }
        public double? longitude { get; set; }
        public Hectars hectar { get; set; }
        /// <summary>
        /// Lists are null, not empty, until something assigns them, so readers must check before
        /// iterating.
        /// </summary>
        public List<Rotation> rotations { get; set; }
        public LastCanolaCrop lastCanolaCrop { get; set; }
        public List<Isolation> isolations { get; set; }
        public Soil soil { get; set; }
        public List<Fertilizer> fertilizers { get; set; }
        public List<Pesticide> pesticides { get; set; }
        public string seedDrillInspectionDate { get; set; }
        public string seedDate { get; set; }
        public PlantConfiguration plantConfiguration { get; set; }
        public string drillOpener { get; set; }
        public SplitPlantDate splitPlantDate { get; set; }
        /// <summary>
        /// Held as text even though the other measured amounts are numbers, so any entry passes
        /// through unconverted.
        /// </summary>
        public string seedingDepthCM { get; set; }
        public SeedBedConditions seedBedCondition { get; set; }
        public MoistureConditions moistureCondition { get; set; }
        public double? fSeedDeliveredKG { get; set; }
        public double? fSeedReturnedKG { get; set; }
        public double? mSeedDeliveredKG { get; set; }
        public double? mSeedReturnedKG { get; set; }
        public string actions { get; set; }
        public string comments { get; set; }
        public double? mortalityRate { get; set; }
        public string emergenceDate { get; set; }
        public Stand stand { get; set; }
        public string firstWaterDate { get; set; }
        public string irrigationDate { get; set; }
        public double? irrigationAmountMM { get; set; }
        public double? significantRainCM { get; set; }
        public string fCropStage { get; set; }
        public string mCropStage { get; set; }
        public List<PreWeed> preWeeds { get; set; }
        public List<Weed> weeds { get; set; }
        public List<Insect> insects { get; set; }
        public List<Disease> diseases { get; set; }
        public VolunteerCounts volunteerCount { get; set; }
        public int? fFlowerPercent { get; set; }
        public int? mFlowerPercent { get; set; }
        public int? fBloomPercent { get; set; }
        public int? mBloomPercent { get; set; }
        public string fFlower10Date { get; set; }
        public string mFlower10Date { get; set; }
        public FParentLineTrim fParentLineTrim { get; set; }
        public MParentLineTrim mParentLineTrim { get; set; }
        public string fUntrimmedFinalFlowerDate { get; set; }
        public string mUntrimmedFinalFlowerDate { get; set; }
        public string fTrimmedFinalFlowerDate { get; set; }
        public string mTrimmedFinalFlowerDate { get; set; }
        public Rogueing rogueing { get; set; }
        public List<RogueingOT> rogueingOT { get; set; }
        public List<RogueingVolunteerCanola> rogueingVolunteerCanola { get; set; }
        public List<RogueingWeed> rogueingWeed { get; set; }
        public List<Tent> tents { get; set; }
        /// <summary>
        /// Unlike tents and photos, herbicide drift is a single record rather than a list. It
        /// reuses the Json list-item class, which also carries Id, SeedLotId and HistoryDate.
        /// </summary>
        public HerbicideDrift herbicideDrift { get; set; }
        public List<Photo> photos { get; set; }
        public PollinatorPlacement pollinatorPlacement { get; set; }
        public PollinatorRemoval pollinatorRemoval { get; set; }
        public string mRemovalDate { get; set; }
        public string desoccationSwathingDate { get; set; }
        public double? colorChangePercent { get; set; }
        public string projectedHarvestDate { get; set; }
        public double? grossYieldEstimate { get; set; }
        public string equipmentInsepctionCombine { get; set; }
        public string equipmentInsepctionStorage { get; set; }
        public string equipmentInsepctionAuger { get; set; }
        public string equipmentInsepctionTruck { get; set; }
        public string harvestDate { get; set; }
        public double? harvestMoisturePercent { get; set; }
        public double? harvestGreenSeedPercent { get; set; }
        public Bin bin { get; set; }
        public GrossSeedWeight grossSeedWeight { get; set; }
        /// <summary>
        /// drawingLines, placemarks and trackLogs use the plain section types from ReportSections,
        /// not list-item classes with ids.
        /// </summary>
        public List<DrawingLine> drawingLines { get; set; }
        public List<Placemark> placemarks { get; set; }
        /// <summary>
        /// Defaults to false when never set.
        /// </summary>
        public bool isArchived { get; set; }
        /// <summary>
        /// A Guid, unlike the int ids of Category, Client and Scout, and Guid.Empty when never set.
        /// </summary>
        public Guid seedLotId { get; set; }
        /// <summary>
        /// Nullable, so a report with no parent seed lot carries null instead of Guid.Empty.
        /// </summary>
        public Guid? parentSeedLotId { get; set; }
        public List<TrackLog> trackLogs { get; set; }
    }
}
