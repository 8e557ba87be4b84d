/*
 * Reads and writes field-inspection records for the view and edit screens of the partial
 * RecordFactory. GetRecord wraps the shared record loader with the caller's Admin and Client
 * roles. FillLists uses GetRecord to copy a record's child lists onto a display item, while
 * GetRecordEdit reads the report row directly and lists every report with the same seed lot. Scout
 * assignments are stored per seed lot, not per record id, so the edit read, the id-to-name lookup
 * and the save all act on the set a lot shares. SaveRecordEditHistory copies a posted display item
 * onto the stored report and its child objects inside a new transaction, then rebuilds the lot's
 * active scout links.
 */
using System;
using System.Linq;
using System.Transactions;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Json;
using System.Security.Principal;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class RecordFactory : BaseFactory
    {
        /// <summary>
        /// Returns a wrapper rather than the record alone so views also get the caller's role
        /// flags; when no report matches the id, Record is null but the wrapper is still returned.
        /// </summary>
        public static RecordDisplayModel GetRecord(int recordId, IPrincipal user = null)
        {
            var retval = new RecordDisplayModel();

            // The two role checks are independent: a user in both roles gets both flags, and a
            // null user leaves both false.
            if (user != null && user.IsInRole("Admin")) { retval.IsAdmin = true; }
            if (user != null && user.IsInRole("Client")) { retval.IsClient = true; }

            // The single id goes through the same list loader used for many records, and the
            // Client flag is passed along so that loader can shape what a client sees;
            // FirstOrDefault yields null when the id matches nothing.
            retval.Record = GetRecordsForIdList(new System.Collections.Generic.List<int> { recordId }, retval.IsClient).FirstOrDefault();

            return retval;
        }

        /// <summary>
        /// Builds the edit model: the record's header plus every record that shares its seed lot.
        /// The record must exist; with no category or client the header gets id 0 and an empty
        /// name, as the record list does.
        /// </summary>
        public static RecordEditModel GetRecordEdit(int recordId, IPrincipal user = null)
        {
            var retval = new RecordEditModel();

            // The id is set from the argument before any lookup, so it is filled even though the
            // row itself is read afterwards.
            retval.RecordId = recordId;

            if (user != null && user.IsInRole("Admin")) { retval.IsAdmin = true; }
            if (user != null && user.IsInRole("Client")) { retval.IsClient = true; }

            RecordFactory fact = new RecordFactory();

            // Client and Category are eagerly included so the header can read the user name and
            // category name from this one query.
            var dbRec = fact.DB.Reports.Include("Client").Include("Category").Where(r => r.Id == recordId).FirstOrDefault();

            // Optional parts fall back to defaults: no Hectar row or a null contractedHA gives 0
            // hectares, and no Stand gives an empty target. ScoutNames is matched on the seed lot,
            // not the record id, and leaves out inactive scouts, so every record in a lot shows
            // the same active scouts.
            retval.Record = new RecordHeaderModel
            {
                SeedLotId = dbRec.seedLotId,
                ParentSeedLotId = dbRec.parentSeedLotId,
                CategoryId = dbRec.category_Id ?? 0,
                CategoryName = dbRec.Category == null ? "" : dbRec.Category.name,
                ClientId = dbRec.client_Id ?? 0,
                ClientName = dbRec.Client == null ? "" : dbRec.Client.UserName,
                Region = dbRec.region,
                SeedLot = dbRec.seedLot,
                GrowerName = dbRec.growerName,
                FarmName = dbRec.farmName,
                ContractNumber = dbRec.contractNumber,
                LandLocation = dbRec.landLocation,
                Variety = dbRec.variety,
                ParentLineCodeFemale = dbRec.fParentLineCode,
                ParentLineCodeMale = dbRec.mParentLineCode,
                ParentLotNumFemale = dbRec.fParentLotNum,
                ParentLotNumMale = dbRec.mParentLotNum,
                GeneticPurityFemale = dbRec.fGeneticPurity,
                GeneticPurityMale = dbRec.mGeneticPurity,
                ContractedHectares = (dbRec.Hectar == null ? 0 : dbRec.Hectar.contractedHA ?? 0),
                TargetStand = (dbRec.Stand == null ? "" : dbRec.Stand.target),
                ProductionType = dbRec.productionType == null ? "" : dbRec.productionType,
                ScoutNames = fact.DB.RecordScouts.Where(rs => rs.SeedLotId == dbRec.seedLotId && !rs.Scout.isInactive).Select(rs => new ScoutListItem
                {
                    Id = rs.Scout.Id,
                    DeviceId = rs.Scout.deviceId,
                    Name = rs.Scout.name
                }).ToList()
            };
                

            // Includes the requested record itself, newest first by created date; for a lot with
            // reports made on three different days, the latest comes first and the requested one
            // appears wherever its date falls.
            retval.RecordList = fact.DB.Reports.Where(r => r.seedLotId == dbRec.seedLotId).OrderByDescending(r => r.createdDate).Select(r => new RecordListItem
            {
                SeedLotId = r.seedLotId,
                ParentSeedLotId = r.parentSeedLotId,
                SeedLot = r.seedLot,
                CategoryName = r.Category == null ? "" : r.Category.name,
                ClientName = r.Client == null ? "" : r.Client.UserName,
                Variety = r.variety,
                RecordId = r.Id,
                IsArchived = r.isArchived,
                CreatedDate = r.createdDate,
                CreatedBy = r.createdBy
            }).ToList();

            return retval;
        }

        /// <summary>
        /// Fills the child lists of a posted display item from the stored record, for example so a
        /// form can be shown again with lists it did not post back.
        /// </summary>
        public static void FillLists(ref RecordDisplayItem model)
        {
            // No user is passed, so both role flags are false and the loader is asked for the
            // non-client view. If the id matches no report, Record is null and the first copy
            // below throws.
            var record = GetRecord(model.RecordId);

            // Each list is taken from the stored record as a whole, replacing whatever the model
            // held; the fourteen assignments cover crop rotation through tents.
            model.CropRotations = record.Record.CropRotations;
            model.Isolations = record.Record.Isolations;
            model.PreWeeds = record.Record.PreWeeds;
            model.Fertilizers = record.Record.Fertilizers;
            model.Pesticides = record.Record.Pesticides;
            model.Weeds = record.Record.Weeds;
            model.Insects = record.Record.Insects;
            model.Diseases = record.Record.Diseases;
            model.SoilNutrientTotals = record.Record.SoilNutrientTotals;
            model.TrackLogs = record.Record.TrackLogs;
            model.RogueingOTList = record.Record.RogueingOTList;
            model.RogueingVolunteerCanolaList = record.Record.RogueingVolunteerCanolaList;
            model.RogueingWeedList = record.Record.RogueingWeedList;
            model.Tents = record.Record.Tents;
        }

        /// <summary>
        /// A ref argument must be a variable of exactly the parameter's type, so the display item
        /// is passed through a RecordCreateModel local. The overload below only sets ScoutNames on
        /// that object and never reassigns the reference.
        /// </summary>
        public static void FillScoutListItemFromIdList(ref RecordDisplayItem model)
        {
            RecordCreateModel temp = model;
            FillScoutListItemFromIdList(ref temp);
        }

        /// <summary>
        /// Turns the posted scout ids into id, device id and name items by reading the Scouts table
        /// directly; inactive scouts are not filtered here, unlike the edit read.
        /// </summary>
        public static void FillScoutListItemFromIdList(ref RecordCreateModel model)
        {
            RecordFactory fact = new RecordFactory();
            // The context is disposed when the block ends, so the query is fully run by ToList
            // before leaving it.
            using(fact.DB)
            {
                // The list is taken into a local so the query captures a plain list; Contains over
                // it becomes a set-membership filter. Ids with no matching scout are dropped, and
                // an empty list gives an empty result.
                var idList = model.ScoutIdList;
                model.ScoutNames = (fact.DB.Scouts.Where(s => idList.Contains(s.Id)).Select(s => new ScoutListItem()
                {
                    Id = s.Id,
                    DeviceId = s.deviceId,
                    Name = s.name
                }).ToList());
            }
        }

        /// <summary>
        /// Writes an edited display item back onto the stored report and its child objects. Returns
        /// 0 when no report has the given id; otherwise it returns the value of the final save.
        /// </summary>
        public static int SaveRecordEditHistory(RecordDisplayItem model)
        {
            int retval = 0;
            RecordFactory fact = new RecordFactory(false);
            using (fact.DB)
            {
                // A new transaction is started regardless of any ambient one. Complete is reached
                // only after the final save, so if anything throws first, disposing the scope
                // without Complete rolls back work enlisted in it.
                using (var ts = new TransactionScope(TransactionScopeOption.RequiresNew, new System.TimeSpan(0)))
                {
                    var rec = fact.GetDBRecord(model.RecordId, true);
                    // A missing record skips all writes and Complete, leaving the return value at
                    // 0.
                    if (rec != null)
                    {
                        // Scalar fields are overwritten as posted, so a null or empty value from
                        // the form replaces what was stored.
                        rec.seedLot = model.SeedLot;
                        rec.growerName = model.GrowerName;
                        rec.farmName = model.FarmName;
                        rec.landLocation = model.LandLocation;
                        rec.contractNumber = model.ContractNumber;
                        rec.variety = model.Variety;
                        rec.region = model.Region;
                        rec.fParentLineCode = model.ParentLineCodeFemale;
                        rec.mParentLineCode = model.ParentLineCodeMale;
                        rec.fParentLotNum = model.ParentLotNumFemale;
                        rec.mParentLotNum = model.ParentLotNumMale;
                        rec.fGeneticPurity = model.GeneticPurityFemale;
                        rec.mGeneticPurity = model.GeneticPurityMale;
                        rec.productionType = model.ProductionType;
                        rec.client_Id = model.ClientId;
                        rec.category_Id = model.CategoryId;
                        rec.latitude = model.Latitude;
                        rec.longitude = model.Longitude;
                        rec.seedDrillInspectionDate = model.SeedDrillInspectionDate;
                        rec.seedDate = model.SeedingDate;
						rec.drillOpener = model.DrillOpener;
                        rec.seedingDepthCM = model.SeedingDepth;
                        rec.fSeedDeliveredKG = model.SeedDeliveredFemale;
                        rec.mSeedDeliveredKG = model.SeedDeliveredMale;
                        rec.fSeedReturnedKG = model.SeedReturnedFemale;
                        rec.mSeedReturnedKG = model.SeedReturnedMale;
                        rec.emergenceDate = model.EmergenceDate;
                        rec.mortalityRate = model.MortalityRate;
                        rec.firstWaterDate = model.FirstWaterDate;
                        rec.fCropStage = model.CropStageFemale;
                        rec.mCropStage = model.CropStageMale;
                        rec.fFlowerPercent = model.FlowerPercentFemale;
                        rec.fBloomPercent = model.BloomPercentFemale;
                        rec.fFlower10Date = model.Flower10DateFemale;
                        rec.mFlowerPercent = model.FlowerPercentMale;
                        rec.mBloomPercent = model.BloomPercentMale;
                        rec.mFlower10Date = model.Flower10DateMale;
                        rec.fUntrimmedFinalFlowerDate = model.UntrimmedFinalFlowerDateFemale;
                        rec.fTrimmedFinalFlowerDate = model.TrimmedFinalFlowerDateFemale;
                        rec.mUntrimmedFinalFlowerDate = model.UntrimmedFinalFlowerDateMale;
                        rec.mTrimmedFinalFlowerDate = model.TrimmedFinalFlowerDateMale;
                        rec.mRemovalDate = model.RemovalDateMale;
                        rec.desoccationSwathingDate = model.DesiccationSwathingDate;
                        rec.colorChangePercent = model.ColorChangePercent;
                        rec.projectedHarvestDate = model.ProjectedHarvestDate;
                        rec.grossYieldEstimate = model.GrossYieldEstimate;
                        rec.equipmentInsepctionCombine = model.EI_Combine;
                        rec.equipmentInsepctionStorage = model.EI_Storage;
                        rec.equipmentInsepctionAuger = model.EI_Auger;
                        rec.equipmentInsepctionTruck = model.EI_Truck;
                        rec.harvestDate = model.HarvestDate;
                        rec.harvestMoisturePercent = model.HarvestMoisturePercent;
                        rec.harvestGreenSeedPercent = model.HarvestGreenSeedPercent;
                        rec.actions = model.Actions;
                        rec.comments = model.Comments;
                        // Each child object is created only when the report has none yet, then its
                        // fields are overwritten; this pattern repeats for every nested section
                        // below.
                        if (rec.Stand == null) { rec.Stand = new DataAccess.Stand(); }
                        rec.Stand.target = model.TargetStand;
                        // Stand counts are stored with all spaces and newline sequences stripped,
                        // and null becomes an empty string: a posted "12, 14" and "15" on separate
                        // lines is stored as "12,14" followed directly by "15". Only the
                        // platform's newline sequence is removed, so a bare line feed on a
                        // platform that uses carriage return plus line feed stays in the value.
                        rec.Stand.fCountPerM2 = (model.StandCountPerM2Female == null ? "" : model.StandCountPerM2Female.Replace(System.Environment.NewLine, "").Replace(" ", ""));
                        rec.Stand.mCountPerM2 = (model.StandCountPerM2Male == null ? "" : model.StandCountPerM2Male.Replace(System.Environment.NewLine, "").Replace(" ", ""));
                        if (rec.Hectar == null) { rec.Hectar = new DataAccess.Hectar(); }
                        rec.Hectar.contractedHA = model.ContractedHectares;
                        rec.Hectar.plantedHA = model.PlantedHectares;
                        rec.Hectar.establishedHA = model.EstablishedHectares;
                        if (rec.Contact == null) { rec.Contact = new DataAccess.Contact(); }
                        // ContactInfo and its two address objects are read without null checks, so
                        // the posted model must carry all three.
                        rec.Contact.email = model.ContactInfo.Email;
                        rec.Contact.bbpin = model.ContactInfo.BBPin;
                        rec.Contact.mobile = model.ContactInfo.Cell;
                        rec.Contact.phone = model.ContactInfo.Phone;
                        if (rec.Contact.Address == null) { rec.Contact.Address = new DataAccess.Address(); }
                        if (rec.Contact.Address.Physical == null) { rec.Contact.Address.Physical = new DataAccess.Physical(); }
                        rec.Contact.Address.Physical.street = model.ContactInfo.PhysicalAddress.Street;
                        rec.Contact.Address.Physical.city = model.ContactInfo.PhysicalAddress.City;
                        rec.Contact.Address.Physical.province = model.ContactInfo.PhysicalAddress.Province;
                        rec.Contact.Address.Physical.postal = model.ContactInfo.PhysicalAddress.Postal;
                        if (rec.Contact.Address == null) { rec.Contact.Address = new DataAccess.Address(); }
                        // Mailing is created on demand like Physical, and both hang off the same
                        // Address object.
                        if (rec.Contact.Address.Mailing == null) { rec.Contact.Address.Mailing = new DataAccess.Mailing(); }
                        rec.Contact.Address.Mailing.street = model.ContactInfo.MailingAddress.Street;
                        rec.Contact.Address.Mailing.city = model.ContactInfo.MailingAddress.City;
                        rec.Contact.Address.Mailing.province = model.ContactInfo.MailingAddress.Province;
                        rec.Contact.Address.Mailing.postal = model.ContactInfo.MailingAddress.Postal;
                        if (rec.LastCanolaCrop == null) { rec.LastCanolaCrop = new DataAccess.LastCanolaCrop(); }
                        // LastCanolaCrop, PlantingConfiguration, the condition sections, counts,
                        // trims, rogueing, pollinator, bin, seed weight and soil sections of the
                        // model are dereferenced directly, so each must be non-null when posted.
                        rec.LastCanolaCrop.year = model.LastCanolaCrop.Year;
                        rec.LastCanolaCrop.trait = model.LastCanolaCrop.CropType;
                        if (rec.PlantConfiguration == null) { rec.PlantConfiguration = new DataAccess.PlantConfiguration(); }
                        rec.PlantConfiguration.fRowCount = model.PlantingConfiguration.RowCountFemale;
                        rec.PlantConfiguration.mRowCount = model.PlantingConfiguration.RowCountMale;
                        rec.PlantConfiguration.type = model.PlantingConfiguration.Type;
                        rec.PlantConfiguration.rowSpacingCM = model.PlantingConfiguration.RowSpacing;
                        rec.PlantConfiguration.bRowCount = model.PlantingConfiguration.RowCountBlank;
                        if (rec.SeedBedCondition == null) { rec.SeedBedCondition = new DataAccess.SeedBedCondition(); }
                        rec.SeedBedCondition.type = model.SeedbedConditions.Type;
                        rec.SeedBedCondition.comments = model.SeedbedConditions.Comments;
                        if (rec.SplitPlantDate == null) { rec.SplitPlantDate = new DataAccess.SplitPlantDate(); }
                        rec.SplitPlantDate.f = model.FemalePlantDate;
                        rec.SplitPlantDate.m = model.MalePlantDate;
                        if (rec.MoistureCondition == null) { rec.MoistureCondition = new DataAccess.MoistureCondition(); }
                        rec.MoistureCondition.type = model.MoistureConditions.Type;
                        rec.MoistureCondition.comments = model.MoistureConditions.Comments;
                        if (rec.VolunteerCount == null) { rec.VolunteerCount = new DataAccess.VolunteerCount(); }
                        rec.VolunteerCount.date = model.VolunteerCounts.Date;
                        rec.VolunteerCount.distanceM = model.VolunteerCounts.Distance;
                        rec.VolunteerCount.count = model.VolunteerCounts.NumberCounted;
                        if (rec.FParentLineTrim == null) { rec.FParentLineTrim = new DataAccess.FParentLineTrim(); }
                        rec.FParentLineTrim.date = model.ParentLineTrimFemale.Date;
                        rec.FParentLineTrim.baysPercent = model.ParentLineTrimFemale.BaysPercent;
                        rec.FParentLineTrim.intensity = model.ParentLineTrimFemale.Intensity;
                        if (rec.MParentLineTrim == null) { rec.MParentLineTrim = new DataAccess.MParentLineTrim(); }
                        rec.MParentLineTrim.date = model.ParentLineTrimMale.Date;
                        rec.MParentLineTrim.baysPercent = model.ParentLineTrimMale.BaysPercent;
                        rec.MParentLineTrim.intensity = model.ParentLineTrimMale.Intensity;
                        if (rec.Rogueing == null) { rec.Rogueing = new DataAccess.Rogueing(); }
                        rec.Rogueing.date = model.Rogueing.Date;
                        rec.Rogueing.distanceM = model.Rogueing.Distance;
                        rec.Rogueing.otRemovedCount = model.Rogueing.OTRemovedCount;
                        if (rec.PollinatorPlacement == null) { rec.PollinatorPlacement = new DataAccess.PollinatorPlacement(); }
                        // Honey and Leafcutter placement are separate children of one placement
                        // object and each is created independently when absent.
                        if (rec.PollinatorPlacement.Honey == null) { rec.PollinatorPlacement.Honey = new DataAccess.Honey(); }
                        if (rec.PollinatorPlacement.Leafcutter == null) { rec.PollinatorPlacement.Leafcutter = new DataAccess.Leafcutter(); }
                        rec.PollinatorPlacement.Honey.firstDate = model.HoneyPlacement.FirstDate;
                        rec.PollinatorPlacement.Honey.secondDate = model.HoneyPlacement.SecondDate;
                        rec.PollinatorPlacement.Honey.thirdDate = model.HoneyPlacement.ThirdDate;
                        rec.PollinatorPlacement.Honey.total = model.HoneyPlacement.Total;
                        rec.PollinatorPlacement.Leafcutter.date = model.LeafCutterPlacement.Date;
                        rec.PollinatorPlacement.Leafcutter.total = model.LeafCutterPlacement.Total;
                        if (rec.PollinatorRemoval == null) { rec.PollinatorRemoval = new DataAccess.PollinatorRemoval(); }
                        // Removal keeps only a honey section; there is no leafcutter removal to
                        // fill.
                        if (rec.PollinatorRemoval.Honey == null) { rec.PollinatorRemoval.Honey = new DataAccess.Honey(); }
                        rec.PollinatorRemoval.Honey.firstDate = model.HoneyRemoval.FirstDate;
                        rec.PollinatorRemoval.Honey.secondDate = model.HoneyRemoval.SecondDate;
                        rec.PollinatorRemoval.Honey.thirdDate = model.HoneyRemoval.ThirdDate;
                        rec.PollinatorRemoval.Honey.total = model.HoneyRemoval.Total;
                        if (rec.Bin == null) { rec.Bin = new DataAccess.Bin(); }
                        rec.Bin.labelled = model.Bin.Labelled;
                        rec.Bin.latitude = model.Bin.Latitude;
                        rec.Bin.longitude = model.Bin.Longitude;
                        if (rec.GrossSeedWeight == null) { rec.GrossSeedWeight = new DataAccess.GrossSeedWeight(); }
                        rec.GrossSeedWeight.scale = model.GrossSeedWeight.Scale;
                        rec.GrossSeedWeight.estimate = model.GrossSeedWeight.Estimate;
                        rec.GrossSeedWeight.measurement = model.GrossSeedWeight.Measurement;
                        if (rec.Soil == null) { rec.Soil = new DataAccess.Soil(); }
                        // The Other soil entry is its own child object and needs creating even
                        // when Soil already exists.
                        if (rec.Soil.Other == null) { rec.Soil.Other = new DataAccess.Other(); }
                        rec.Soil.nitrogen = model.SoilTestResults.Nitrogen;
                        rec.Soil.phosphorus = model.SoilTestResults.Phosphorus;
                        rec.Soil.potassium = model.SoilTestResults.Potassium;
                        rec.Soil.sulphur = model.SoilTestResults.Sulphur;
                        rec.Soil.boron = model.SoilTestResults.Boron;
                        rec.Soil.Other.type = model.SoilTestResults.Other.Type;
                        rec.Soil.Other.value = model.SoilTestResults.Other.Value;
                        // Herbicide drift entries are handed to a helper that works on the same
                        // context, so they are written with the final save below.
                        HerbicideDriftListHelper.Save(model.HerbicideDrift, fact.DB);
                        
                        // Active scout links for this seed lot are removed one at a time, saving
                        // after each, until the check finds none; links to inactive scouts are
                        // never removed and stay in place beside the new set.
                        while (fact.DB.RecordScouts.Any(rs => rs.SeedLotId == rec.seedLotId && !rs.Scout.isInactive))
                        {
                            var scoutLink = fact.DB_Debug.RecordScouts.Where(rs => rs.SeedLotId == rec.seedLotId && !rs.Scout.isInactive).First();
                            fact.DB.RecordScouts.Remove(scoutLink);
                            fact.SaveChangesNonTransacted();
                        }


                        // add all scouts
                        foreach (var scoutId in model.ScoutIdList.Distinct())
                        {
                            // Distinct keeps a repeated id from adding a second link for the same
                            // scout: a posted list of 3, 3, 5 yields two new links. These links
                            // belong to the seed lot, so every record in the lot gets the new set.
                            var recScout = new DataAccess.RecordScout() { SeedLotId = rec.seedLotId, Scout_Id = scoutId };
                            fact.DB.RecordScouts.Add(recScout);
                        }

                        // One save writes the scalar edits, new child objects, herbicide drift
                        // changes and new scout links together; its result becomes the method's
                        // return value.
                        retval = fact.SaveChangesNonTransacted();
                        ts.Complete();
                    }                    
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the distance in metres between the first two points of an isolation, or null
        /// when the isolation, its point list or any of the four coordinates is missing. Points
        /// after the second are ignored.
        /// </summary>
        private static double? DistanceBetweenIsolationPoints(DataAccess.Isolation iso)
        {
            if (iso == null || iso.Points == null || iso.Points.Count < 2) { return null; }
            // Points are taken by position, so the result depends on the order the collection
            // enumerates in.
            DataAccess.Point start = iso.Points.ElementAt(0),
                end = iso.Points.ElementAt(1);

            if (!start.latitude.HasValue || !start.longitude.HasValue || !end.latitude.HasValue || !end.longitude.HasValue) { return null; }

            // Converted copies are built so the stored points keep their degree values.
            var p1 = new DataAccess.Point
            {
                latitude = DegreesToRadians(start.latitude),
                longitude = DegreesToRadians(start.longitude)
            };
            var p2 = new DataAccess.Point
            {
                latitude = DegreesToRadians(end.latitude),
                longitude = DegreesToRadians(end.longitude)
            };
            // Uses the spherical law of cosines with an earth radius of 6371, giving kilometres.
            // For (0, 0) and (0, 1) the cosine term is cos(1°), the arc is about 0.0174533
            // radians, and d is about 111.195 km.
            double d = Math.Acos((Math.Sin(p1.latitude.Value) * Math.Sin(p2.latitude.Value)) + (Math.Cos(p1.latitude.Value) * Math.Cos(p2.latitude.Value) * Math.Cos(p1.longitude.Value- p2.longitude.Value))) * 6371;
    
            // distance in metres
            return Math.Round(d, 3) * 1000;
        }

        /// <summary>
        /// Converts degrees to radians, so 180 becomes pi. The value must not be null, because
        /// reading Value on an empty nullable throws; the caller above checks all four coordinates
        /// first.
        /// </summary>
        private static double DegreesToRadians(double? val)
        {
            return val.Value * Math.PI / 180;
        }
    }
}
