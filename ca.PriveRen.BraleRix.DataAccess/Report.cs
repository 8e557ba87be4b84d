/*
 * Holds one field report for a seed lot: grower and farm details, parent line data, dates,
 * measurements and harvest figures, plus links to the records that describe it. Each single
 * related record is linked twice, once by a nullable key such as soil_Id and once by a reference
 * such as Soil. One-to-many details live in collections. The constructor fills each collection
 * with an empty set, but the List properties marked DataMember start as null until something
 * assigns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Report
    {
        /// <summary>
        /// The constructor sets none of these lists or HerbicideDrift, so code reading them must
        /// handle null. DataMember marks them for data contract serialization.
        /// </summary>
        [DataMember]
        public List<RogueingOT> RogueingOT { get; set; }
        [DataMember]
        public List<RogueingVolunteerCanola> RogueingVolunteerCanola { get; set; }
        [DataMember]
        public List<RogueingWeed> RogueingWeed { get; set; }
        [DataMember]
        public List<Tent> Tents { get; set; }
        [DataMember]
        public HerbicideDrift HerbicideDrift { get; set; }
        [DataMember]
        public List<Photo> Photos { get; set; }

        /// <summary>
        /// Each collection starts empty rather than null, so code can add details to a new report
        /// or loop over them without checks. A set keeps any object only once under its equality.
        /// </summary>
        public Report()
        {
            this.Diseases = new HashSet<Disease>();
            this.DrawingLines = new HashSet<DrawingLine>();
            this.Fertilizers = new HashSet<Fertilizer>();
            this.Insects = new HashSet<Insect>();
            this.Isolations = new HashSet<Isolation>();
            this.Pesticides = new HashSet<Pesticide>();
            this.Placemarks = new HashSet<Placemark>();
            this.PreWeeds = new HashSet<PreWeed>();
            this.Rotations = new HashSet<Rotation>();
            this.Scouts = new HashSet<Scout>();
            this.TrackLogs = new HashSet<TrackLog>();
            this.Weeds = new HashSet<Weed>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// createdDate is a DateTime and not nullable, unlike most dates here, so an unset value is
        /// DateTime.MinValue.
        /// </summary>
        public System.DateTime createdDate { get; set; }
        public string seedLot { get; set; }
        public string growerName { get; set; }
        public string farmName { get; set; }
        public string landLocation { get; set; }
        public string contractNumber { get; set; }
        public string variety { get; set; }
        public string fParentLineCode { get; set; }
        public string mParentLineCode { get; set; }
        public string fParentLotNum { get; set; }
        public string mParentLotNum { get; set; }
        /// <summary>
        /// Purity, position, weight and amount values are nullable. Null means nothing was entered,
        /// which is not the same as zero.
        /// </summary>
        public Nullable<double> fGeneticPurity { get; set; }
        public Nullable<double> mGeneticPurity { get; set; }
        public Nullable<double> latitude { get; set; }
        public Nullable<double> longitude { get; set; }
        /// <summary>
        /// Most dates from here on are plain strings. This class neither parses nor checks them, so
        /// any format is stored as given.
        /// </summary>
        public string seedDrillInspectionDate { get; set; }
        public string seedDate { get; set; }
        public string drillOpener { get; set; }
        public Nullable<double> fSeedDeliveredKG { get; set; }
        public Nullable<double> fSeedReturnedKG { get; set; }
        public Nullable<double> mSeedDeliveredKG { get; set; }
        public Nullable<double> mSeedReturnedKG { get; set; }
        public string actions { get; set; }
        public string comments { get; set; }
        public Nullable<double> mortalityRate { get; set; }
        public string emergenceDate { get; set; }
        public string firstWaterDate { get; set; }
        public string irrigationDate { get; set; }
        public Nullable<double> irrigationAmountMM { get; set; }
        public Nullable<double> significantRainCM { get; set; }
        public string fCropStage { get; set; }
        public string mCropStage { get; set; }
        /// <summary>
        /// The flower and bloom percents are whole numbers, while colorChangePercent and the
        /// harvest percents below are doubles.
        /// </summary>
        public Nullable<int> fFlowerPercent { get; set; }
        public Nullable<int> mFlowerPercent { get; set; }
        public Nullable<int> fBloomPercent { get; set; }
        public Nullable<int> mBloomPercent { get; set; }
        public string fFlower10Date { get; set; }
        public string mFlower10Date { get; set; }
        public string fUntrimmedFinalFlowerDate { get; set; }
        public string mUntrimmedFinalFlowerDate { get; set; }
        public string fTrimmedFinalFlowerDate { get; set; }
        public string mTrimmedFinalFlowerDate { get; set; }
        public string mRemovalDate { get; set; }
        public string desoccationSwathingDate { get; set; }
        public Nullable<double> colorChangePercent { get; set; }
        public string projectedHarvestDate { get; set; }
        public string equipmentInsepctionCombine { get; set; }
        public string equipmentInsepctionStorage { get; set; }
        public string equipmentInsepctionAuger { get; set; }
        public string equipmentInsepctionTruck { get; set; }
        public string harvestDate { get; set; }
        public Nullable<double> harvestMoisturePercent { get; set; }
        public Nullable<double> harvestGreenSeedPercent { get; set; }
        /// <summary>
        /// isArchived is a plain bool, so a new report starts as not archived.
        /// </summary>
        public bool isArchived { get; set; }
        /// <summary>
        /// Each nullable key from here on pairs with the reference of the matching name below. A
        /// null key means that link is not set.
        /// </summary>
        public Nullable<int> category_Id { get; set; }
        public Nullable<int> contact_Id { get; set; }
        public Nullable<int> hectar_Id { get; set; }
        public Nullable<int> lastCanolaCrop_Id { get; set; }
        public Nullable<int> soil_Id { get; set; }
        public Nullable<int> plantConfiguration_Id { get; set; }
        public Nullable<int> splitPlantDate_Id { get; set; }
        public Nullable<int> seedBedCondition_Id { get; set; }
        public Nullable<int> moistureCondition_Id { get; set; }
        public Nullable<int> stand_Id { get; set; }
        public Nullable<int> volunteerCount_Id { get; set; }
        public Nullable<int> fParentLineTrim_Id { get; set; }
        public Nullable<int> mParentLineTrim_Id { get; set; }
        public Nullable<int> rogueing_Id { get; set; }
        public Nullable<int> pollinatorPlacement_Id { get; set; }
        public Nullable<int> pollinatorRemoval_Id { get; set; }
        public Nullable<int> bin_Id { get; set; }
        public Nullable<int> grossSeedWeight_Id { get; set; }
        public Nullable<int> client_Id { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// seedLotId is a required Guid. parentSeedLotId may be null for a lot with no parent.
        /// </summary>
        public System.Guid seedLotId { get; set; }
        public Nullable<System.Guid> parentSeedLotId { get; set; }
        public string region { get; set; }
        public Nullable<double> grossYieldEstimate { get; set; }
        /// <summary>
        /// seedingDepthCM is stored as text, not as a number, unlike the other measurements.
        /// </summary>
        public string seedingDepthCM { get; set; }
        public string productionType { get; set; }
    
        /// <summary>
        /// These are references for the nullable keys above. Being virtual, a derived type can
        /// supply them when they are read.
        /// </summary>
        public virtual Bin Bin { get; set; }
        public virtual Category Category { get; set; }
        public virtual Client Client { get; set; }
        public virtual Contact Contact { get; set; }
        /// <summary>
        /// These are detail collections for this report. The constructor starts each one empty.
        /// </summary>
        public virtual ICollection<Disease> Diseases { get; set; }
        public virtual ICollection<DrawingLine> DrawingLines { get; set; }
        public virtual ICollection<Fertilizer> Fertilizers { get; set; }
        public virtual FParentLineTrim FParentLineTrim { get; set; }
        public virtual GrossSeedWeight GrossSeedWeight { get; set; }
        public virtual Hectar Hectar { get; set; }
        public virtual ICollection<Insect> Insects { get; set; }
        public virtual ICollection<Isolation> Isolations { get; set; }
        public virtual LastCanolaCrop LastCanolaCrop { get; set; }
        public virtual MoistureCondition MoistureCondition { get; set; }
        public virtual MParentLineTrim MParentLineTrim { get; set; }
        public virtual ICollection<Pesticide> Pesticides { get; set; }
        public virtual ICollection<Placemark> Placemarks { get; set; }
        public virtual PlantConfiguration PlantConfiguration { get; set; }
        public virtual PollinatorPlacement PollinatorPlacement { get; set; }
        public virtual PollinatorRemoval PollinatorRemoval { get; set; }
        public virtual ICollection<PreWeed> PreWeeds { get; set; }
        public virtual Rogueing Rogueing { get; set; }
        public virtual SeedBedCondition SeedBedCondition { get; set; }
        public virtual Soil Soil { get; set; }
        public virtual SplitPlantDate SplitPlantDate { get; set; }
        public virtual Stand Stand { get; set; }
        public virtual VolunteerCount VolunteerCount { get; set; }
        public virtual ICollection<Rotation> Rotations { get; set; }
        public virtual ICollection<Scout> Scouts { get; set; }
        public virtual ICollection<TrackLog> TrackLogs { get; set; }
        public virtual ICollection<Weed> Weeds { get; set; }
    }
}
