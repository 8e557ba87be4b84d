/*
 * Builds display items for a set of report ids by loading the matching reports from the database
 * and flattening each report, with its related sections, into a RecordDisplayItem. One database
 * context, taken from a new RecordFactory, stays open for the whole call and is disposed at the
 * end. The reports are loaded in one query and then mapped one at a time inside that same context.
 * Each mapping also runs two scout queries and several list-helper lookups keyed by report id.
 * Missing sections become empty strings, zeros or nulls instead of errors, and the isClient flag
 * is passed only to the parent line trim and rogueing models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.Common;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
	public partial class RecordFactory : BaseFactory
	{
		/// <summary>
		/// Returns one item per report whose Id is in idList, in the order the query returns them,
		/// which need not match the order of idList. Ids with no report are skipped silently. A
		/// repeated id still gives a single item, because the filter tests each row for membership
		/// in idList. For example, ids {7, 7, 99} with only report 7 present give a one-item list.
		/// isClient is copied into the IsClient flag of the two parent line trim models and of the
		/// rogueing model.
		/// </summary>
		public static List<RecordDisplayItem> GetRecordsForIdList(List<int> idList, bool isClient = false)
		{
			var dbRecs = new List<DataAccess.Report>();
			// Declared outside the using block so the finished items outlive the database context
			// that built them.
			var returnRecs = new List<RecordDisplayItem>();

			// The factory instance exists here only to supply its DB context. The using block
			// disposes that context when the loop ends, so every read from bf.DB, including the
			// scout queries built for each report, must stay inside the block.
			var bf = new RecordFactory();
			using (bf.DB)
			{
				// ToList runs the report query once and holds the rows in memory. The loop below
				// then walks a list rather than an open query while it issues more queries on the
				// same context. If no row matches idList, dbRecs is empty and the method returns
				// an empty list.
				dbRecs = (from r in bf.DB.Reports where idList.Contains(r.Id) select r).ToList();
				
				// Each pass builds one display item. Besides the report row, it issues two
				// RecordScouts queries and six helper calls, so the cost grows with the number of
				// reports. Scouts are matched by seedLotId rather than report Id, so reports that
				// share a seed lot show the same scouts. ScoutNames and ScoutIdList use the same
				// filter, which leaves out inactive scouts. Rotations are listed newest year
				// first, and fertilizers and pesticides by ascending date. Other child lists keep
				// the order their navigation property yields.
				foreach (var dbRec in dbRecs)
				{
					// A report with no category or client gets id 0 and an empty name. Where a
					// section is missing, text fields become "" and numeric fields become 0. The
					// display cannot tell a missing value from a real zero. For example, a report
					// with no Hectar row shows 0 contracted, 0 planted and 0 established hectares.
					var retRec = new RecordDisplayItem
					{
						RecordId = dbRec.Id,
						SeedLotId = dbRec.seedLotId,
						ParentSeedLotId = dbRec.parentSeedLotId,
						SeedLot = dbRec.seedLot,
						CategoryId = dbRec.category_Id ?? 0,
						CategoryName = dbRec.Category == null ? "" : dbRec.Category.name,
						ClientId = dbRec.client_Id ?? 0,
						ClientName = dbRec.Client == null ? "" : dbRec.Client.UserName,
						Region = dbRec.region,
						IsArchived = dbRec.isArchived,
						CreatedDate = dbRec.createdDate,
						CreatedBy = dbRec.createdBy,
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
						ContractedHectares = dbRec.Hectar != null ? dbRec.Hectar.contractedHA ?? 0 : 0,
						PlantedHectares = dbRec.Hectar != null ? dbRec.Hectar.plantedHA ?? 0 : 0,
						EstablishedHectares = dbRec.Hectar != null ? dbRec.Hectar.establishedHA ?? 0 : 0,
						TargetStand = dbRec.Stand == null ? "" : dbRec.Stand.target,
						ProductionType = dbRec.productionType == null ? "" : dbRec.productionType,
						StandCountPerM2Female = dbRec.Stand != null ? dbRec.Stand.fCountPerM2 ?? "" : "",
						StandCountPerM2Male = dbRec.Stand != null ? dbRec.Stand.mCountPerM2 ?? "" : "",
						Latitude = dbRec.latitude ?? 0,
						Longitude = dbRec.longitude ?? 0,
						ScoutNames = (from rs in bf.DB.RecordScouts
									  where rs.SeedLotId == dbRec.seedLotId && !rs.Scout.isInactive
									  select new ScoutListItem { Id = rs.Scout.Id, DeviceId = rs.Scout.deviceId, Name = rs.Scout.name }).ToList(),
						ScoutIdList = (from rs in bf.DB.RecordScouts
									   where rs.SeedLotId == dbRec.seedLotId && !rs.Scout.isInactive
									   select rs.Scout_Id).ToList(),
						ContactInfo = new ContactModel
						{
							// Each contact field is guarded only against a missing Contact, so a
							// contact that exists with a null email or phone passes that null
							// through instead of an empty string. Address fields also need Address
							// and the Physical or Mailing part to be present; if any link is
							// missing, all four fields of that address are empty strings. The two
							// addresses are checked separately, so a contact with only a mailing
							// address gets an empty physical address.
							Email = dbRec.Contact == null ? "" : dbRec.Contact.email,
							Phone = dbRec.Contact == null ? "" : dbRec.Contact.phone,
							Cell = dbRec.Contact == null ? "" : dbRec.Contact.mobile,
							BBPin = dbRec.Contact == null ? "" : dbRec.Contact.bbpin,
							PhysicalAddress = new AddressModel
							{
								Street = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Physical == null ? "" : dbRec.Contact.Address.Physical.street,
								City = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Physical == null ? "" : dbRec.Contact.Address.Physical.city,
								Province = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Physical == null ? "" : dbRec.Contact.Address.Physical.province,
								Postal = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Physical == null ? "" : dbRec.Contact.Address.Physical.postal
							},
							MailingAddress = new AddressModel
							{
								Street = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Mailing == null ? "" : dbRec.Contact.Address.Mailing.street,
								City = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Mailing == null ? "" : dbRec.Contact.Address.Mailing.city,
								Province = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Mailing == null ? "" : dbRec.Contact.Address.Mailing.province,
								Postal = dbRec.Contact == null || dbRec.Contact.Address == null || dbRec.Contact.Address.Mailing == null ? "" : dbRec.Contact.Address.Mailing.postal
							}
						},
						LastCanolaCrop = new RotationModel
						{
							Year = dbRec.LastCanolaCrop != null ? dbRec.LastCanolaCrop.year : null,
							CropType= dbRec.LastCanolaCrop == null ? "" : dbRec.LastCanolaCrop.trait
					},
						CropRotations = (from r in dbRec.Rotations.OrderByDescending(r => r.year) select new RotationModel { Year = r.year, CropType = r.type }).ToList(),
						Isolations = (from i in dbRec.Isolations
									  select new IsolationModel
									  {
										  // Isolation values are copied unchanged, with no null
										  // defaults, and the distance is computed from the whole
										  // isolation row by DistanceBetweenIsolationPoints.
										  // Nearby mappings mix their defaults: a missing
										  // LastCanolaCrop gives a null Year but an empty
										  // CropType, and a missing Bin gives Labelled false with
										  // null coordinates. A missing Soil gives zero nutrients,
										  // yet Soil is still passed, possibly null, together with
										  // the fertilizers to GetNutrientTotals.
										  Confirmed = i.confirmed,
										  ProductionType = i.productionType,
										  CropType = i.cropType,
										  FieldSize = i.fieldSizeHA,
										  Trait = i.trait,
										  Distance = DistanceBetweenIsolationPoints(i)
									  }).ToList(),
						PreWeeds = (from w in dbRec.PreWeeds select new WeedModel { Type = w.type, Frequency = w.frequency }).ToList(),
						Weeds = (from w in dbRec.Weeds select new WeedModel { Type = w.type, Frequency = w.frequency }).ToList(),
						SeedDrillInspectionDate = dbRec.seedDrillInspectionDate,
						SeedingDate = dbRec.seedDate,
						PlantingConfiguration = new PlantConfigurationModel
						{
							Type = dbRec.PlantConfiguration == null ? "" : dbRec.PlantConfiguration.type,
							RowSpacing = dbRec.PlantConfiguration != null ? dbRec.PlantConfiguration.rowSpacingCM ?? 0 : 0,
							RowCountFemale = dbRec.PlantConfiguration != null ? dbRec.PlantConfiguration.fRowCount ?? 0 : 0,
							RowCountMale = dbRec.PlantConfiguration != null ? dbRec.PlantConfiguration.mRowCount ?? 0 : 0,
							RowCountBlank = dbRec.PlantConfiguration != null ? dbRec.PlantConfiguration.bRowCount ?? 0 : 0
						},
						SeedbedConditions = new ConditionsModel
						{
							Type = dbRec.SeedBedCondition == null ? "" : dbRec.SeedBedCondition.type,
							Comments = dbRec.SeedBedCondition == null ? "" : dbRec.SeedBedCondition.comments
						},
						MoistureConditions = new ConditionsModel
						{
							Type = dbRec.MoistureCondition == null ? "" : dbRec.MoistureCondition.type,
							Comments = dbRec.MoistureCondition == null ? "" : dbRec.MoistureCondition.comments
						},
						FemalePlantDate = dbRec.SplitPlantDate != null ? dbRec.SplitPlantDate.f ?? "" : "",
						MalePlantDate = dbRec.SplitPlantDate != null ? dbRec.SplitPlantDate.m ?? "" : "",
						SeedingDepth = dbRec.seedingDepthCM == null ? "" : dbRec.seedingDepthCM,
						DrillOpener = dbRec.drillOpener,
						SeedDeliveredFemale = dbRec.fSeedDeliveredKG,
						SeedDeliveredMale = dbRec.mSeedDeliveredKG,
						SeedReturnedFemale = dbRec.fSeedReturnedKG,
						SeedReturnedMale = dbRec.mSeedReturnedKG,
						EmergenceDate = dbRec.emergenceDate ?? "",
						MortalityRate = dbRec.mortalityRate,
						FirstWaterDate = dbRec.firstWaterDate,
						CropStageFemale = dbRec.fCropStage,
						CropStageMale = dbRec.mCropStage,
						VolunteerCounts = new VolunteerModel
						{
							Date = dbRec.VolunteerCount == null ? "" : dbRec.VolunteerCount.date,
							Distance = dbRec.VolunteerCount != null ? dbRec.VolunteerCount.distanceM ?? 0 : 0,
							NumberCounted = dbRec.VolunteerCount != null ? dbRec.VolunteerCount.count ?? 0 : 0
						},
						FlowerPercentFemale = dbRec.fFlowerPercent ?? 0,
						FlowerPercentMale = dbRec.mFlowerPercent ?? 0,
						BloomPercentFemale = dbRec.fBloomPercent ?? 0,
						BloomPercentMale = dbRec.mBloomPercent ?? 0,
						Flower10DateFemale = dbRec.fFlower10Date ?? "",
						Flower10DateMale = dbRec.mFlower10Date ?? "",
						ParentLineTrimFemale = new ParentLineTrimModel {
							Date = dbRec.FParentLineTrim == null ? "" : dbRec.FParentLineTrim.date,
							BaysPercent = dbRec.FParentLineTrim != null ? dbRec.FParentLineTrim.baysPercent ?? 0 : 0,
							Intensity = dbRec.FParentLineTrim == null ? "" : dbRec.FParentLineTrim.intensity,
							IsClient = isClient
						},
						ParentLineTrimMale = new ParentLineTrimModel
						{
							Date = dbRec.MParentLineTrim == null ? "" : dbRec.MParentLineTrim.date,
							BaysPercent = dbRec.MParentLineTrim != null ? dbRec.MParentLineTrim.baysPercent ?? 0 : 0,
							Intensity = dbRec.MParentLineTrim == null ? "" : dbRec.MParentLineTrim.intensity,
							IsClient = isClient
						},
						UntrimmedFinalFlowerDateFemale = dbRec.fUntrimmedFinalFlowerDate,
						UntrimmedFinalFlowerDateMale = dbRec.mUntrimmedFinalFlowerDate,
						TrimmedFinalFlowerDateFemale = dbRec.fTrimmedFinalFlowerDate,
						TrimmedFinalFlowerDateMale = dbRec.mTrimmedFinalFlowerDate,
						Rogueing = new RogueingModel {
							Date = dbRec.Rogueing == null ? "" : dbRec.Rogueing.date,
							Distance = dbRec.Rogueing != null ? dbRec.Rogueing.distanceM ?? 0 : 0,
							OTRemovedCount = dbRec.Rogueing != null ? dbRec.Rogueing.otRemovedCount ?? 0 : 0,
							IsClient = isClient
						},
						HoneyPlacement = new HoneyModel
						{
							FirstDate = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Honey != null) ? dbRec.PollinatorPlacement.Honey.firstDate ?? "" : "",
							SecondDate = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Honey != null) ? dbRec.PollinatorPlacement.Honey.secondDate ?? "" : "",
							ThirdDate = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Honey != null) ? dbRec.PollinatorPlacement.Honey.thirdDate ?? "" : "",
							Total = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Honey != null) ? dbRec.PollinatorPlacement.Honey.total ?? 0 : 0
						},
						HoneyRemoval = new HoneyModel
						{
							FirstDate = (dbRec.PollinatorRemoval != null && dbRec.PollinatorRemoval.Honey != null) ? dbRec.PollinatorRemoval.Honey.firstDate ?? "" : "",
							SecondDate = (dbRec.PollinatorRemoval != null && dbRec.PollinatorRemoval.Honey != null) ? dbRec.PollinatorRemoval.Honey.secondDate ?? "" : "",
							ThirdDate = (dbRec.PollinatorRemoval != null && dbRec.PollinatorRemoval.Honey != null) ? dbRec.PollinatorRemoval.Honey.thirdDate ?? "" : "",
							Total = (dbRec.PollinatorRemoval != null && dbRec.PollinatorRemoval.Honey != null) ? dbRec.PollinatorRemoval.Honey.total ?? 0 : 0
						},
						LeafCutterPlacement = new LeafCutterModel
						{
							Date = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Leafcutter != null) ? dbRec.PollinatorPlacement.Leafcutter.date ?? "" : "",
							Total = (dbRec.PollinatorPlacement != null && dbRec.PollinatorPlacement.Leafcutter != null) ? dbRec.PollinatorPlacement.Leafcutter.total ?? 0 : 0
						},
						RemovalDateMale = dbRec.mRemovalDate ?? "",
						DesiccationSwathingDate = dbRec.desoccationSwathingDate ?? "",
						ColorChangePercent = dbRec.colorChangePercent,
						ProjectedHarvestDate = dbRec.projectedHarvestDate ?? "",
						GrossYieldEstimate = dbRec.grossYieldEstimate,
						EI_Auger = dbRec.equipmentInsepctionAuger ?? "",
						EI_Combine = dbRec.equipmentInsepctionCombine ?? "",
						EI_Storage = dbRec.equipmentInsepctionStorage ?? "",
						EI_Truck = dbRec.equipmentInsepctionTruck ?? "",
						HarvestDate = dbRec.harvestDate ?? "",
						HarvestMoisturePercent = dbRec.harvestMoisturePercent,
						HarvestGreenSeedPercent = dbRec.harvestGreenSeedPercent,
						Bin = new BinModel
						{
							Labelled = dbRec.Bin != null && dbRec.Bin.labelled,
							Latitude = dbRec.Bin != null ? dbRec.Bin.latitude : null,
							Longitude = dbRec.Bin != null ? dbRec.Bin.longitude : null
						},
						GrossSeedWeight = new GrossSeedWeightModel
						{
							Scale = dbRec.GrossSeedWeight != null ? dbRec.GrossSeedWeight.scale : null,
							Measurement = dbRec.GrossSeedWeight != null ? dbRec.GrossSeedWeight.measurement : null,
							Estimate = dbRec.GrossSeedWeight != null ? dbRec.GrossSeedWeight.estimate : null
						},
						Fertilizers = (from f in dbRec.Fertilizers.OrderBy(f => f.date) select new FertilizerModel { ApplicationDate = f.date, Method = f.method, NPKSB = f.npksb }).ToList(),
						SoilTestResults = new SoilModel {
							Title = "Test Results",
							Nitrogen = dbRec.Soil == null ? 0 : dbRec.Soil.nitrogen,
							Boron = dbRec.Soil == null ? 0 : dbRec.Soil.boron,
							Phosphorus = dbRec.Soil == null ? 0 : dbRec.Soil.phosphorus,
							Potassium = dbRec.Soil == null ? 0 : dbRec.Soil.potassium,
							Sulphur = dbRec.Soil == null ? 0 : dbRec.Soil.sulphur,
							Other = new OtherModel {
								Type = dbRec.Soil == null || dbRec.Soil.Other == null ? "" : dbRec.Soil.Other.type,
								Value = dbRec.Soil == null || dbRec.Soil.Other == null ? 0 : dbRec.Soil.Other.value
							}
						},
						
						SoilNutrientTotals = GetNutrientTotals(dbRec.Soil, dbRec.Fertilizers),
						Pesticides = (from p in dbRec.Pesticides.OrderBy(p => p.date) select new PesticideModel {
							// Pesticides are sorted by their stored date before mapping, so the
							// order follows that value's own comparison. The empty-string default
							// applies only to the displayed Date, after sorting. WaterRate is
							// copied as stored.
							Date = p.date ?? "",
							Delivery = p.delivery ?? "",
							WaterRate = p.waterRate,
							Products = (from ps in p.Products select new ProductModel {
								// Each pesticide carries its own product list, built in navigation
								// order. Name and type default to empty strings, while the
								// application rate is copied unchanged.
								Name = ps.name ?? "",
								Type = ps.type ?? "",
								ApplicationRate = ps.applicationRate
							}).ToList()
						}).ToList(),
						Insects = (from i in dbRec.Insects select new InsectModel { Type = i.type, Value = i.value }).ToList(),
						Diseases = (from d in dbRec.Diseases select new DiseaseModel {
							// A disease with no Value row keeps its type but gets a null
							// DateChecked and empty strings in the other fields. When Value
							// exists, only Counts is turned into an empty string; the other fields
							// pass their stored nulls through. For example, a Value row with null
							// counts and null frequency gives Counts "" but Frequency null.
							Type = d.type ?? "",
							DateChecked = d.Value == null ? null : d.Value.dateChecked,
							LowDrainage = d.Value == null ? "" : d.Value.lowDrainage,
							Counts = d.Value == null ? "" : d.Value.counts ?? "",
							Frequency = d.Value == null ? "" : d.Value.frequency,
							MachineryArea = d.Value == null ? "" : d.Value.machineryArea,
							MaleBaysWalked = d.Value == null ? "" : d.Value.maleBaysWalked,
							Observed = d.Value == null ? "" : d.Value.observed,
							ObservedInCanopyInField = d.Value == null ? "" : d.Value.observedInCanopyInField,
							ObservedInCanopyOutside = d.Value == null ? "" : d.Value.observedInCanopyOutside,
							OverThreshold = d.Value == null ? "" : d.Value.overThreshold,
							Within30Entrance = d.Value == null ? "" : d.Value.within30Entrance
						}).ToList(),
						TrackLogs = (from tl in dbRec.TrackLogs select new TrackLogModel { Date = tl.date == null ? "" : tl.date, Scout = tl.scout == null ? "" : tl.scout, Points = tl.points == null ? "" : tl.points }).ToList(),
						Actions = dbRec.actions ?? "",
						Comments = dbRec.comments ?? "",
						RogueingOTList = RogueingOTListHelper.GetRecords(dbRec.Id),
						RogueingVolunteerCanolaList = RogueingVCListHelper.GetRecords(dbRec.Id),
						RogueingWeedList = RogueingWeedListHelper.GetRecords(dbRec.Id),
						Tents = TentListHelper.GetRecords(dbRec.Id),
						Photos = PhotoListHelper.GetRecords(dbRec.Id).Where(photo => !photo.Deleted).ToList(),
						HerbicideDrift = HerbicideDriftListHelper.GetRecord(dbRec.Id)
					};

					// The item is complete here, including the helper lists looked up by report
					// Id; Photos keeps only entries not marked Deleted. Items are appended in the
					// order the reports were loaded.
					returnRecs.Add(retRec);
				}
			}
			
			// The list is returned after the context has been disposed, and it is never null.
			return returnRecs;
		}
	}
}
