/*
 * Converts service payloads to and from JSON text with Json.NET, and reshapes database report
 * entities into the JSON report model. Serialize and DeSerialize are independent one-call helpers;
 * DeSerialize collects parse errors through a settings callback and turns them into one exception
 * after parsing ends. FormatReportForJson walks the database reports in input order, filters them
 * by lot number, and fills each JSON report by calling the private build methods on a throwaway
 * instance, plus RecordFactory helpers that load some lists by report Id. The build methods keep
 * no shared state: single-object builders return an empty object for null input, and list builders
 * map item by item, some calling further builders for nested parts.
 */
using ca.PriveRen.BraleRix.Common.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// Inside this namespace the simple name JsonConverter resolves to this class rather than
    /// Newtonsoft.Json.JsonConverter, so new JsonConverter() in the static method below creates an
    /// instance of this class.
    /// </summary>
    public class JsonConverter
    {
        /// <summary>
        /// Uses default serializer settings with no error handler attached, so unlike DeSerialize,
        /// a serialization failure comes out as Json.NET's own exception.
        /// </summary>
        public static string Serialize(Common.Service.GetData getData)
        {
            return JsonConvert.SerializeObject(getData);
        }

        /// <summary>
        /// Parses data into a ServicePostData. Problems in the text do not stop the parse at the
        /// first one: the Error callback records each problem and marks it handled, so Json.NET
        /// keeps going. Once DeserializeObject returns, any recorded problem is rethrown as a
        /// single ApplicationException. Only a clean parse returns the object.
        /// </summary>
        public static ServicePostData DeSerialize(string data)
        {
            // The lambda below captures this local. It stays null unless Json.NET reports an
            // error, so a non-null value after parsing is the only signal that something failed.
            JsonError error = null;

            JsonSerializerSettings settings = new JsonSerializerSettings();

            // Json.NET calls this handler for each error it meets. Every call assigns a fresh
            // JsonError, so when several errors occur only the details of the last one reach the
            // exception thrown below.
            settings.Error = (sender, args) =>
            {
                error = new JsonError();
                error.jsonError = args.ErrorContext.Error.Message;
                error.jsonSource = args.ErrorContext.Error.Source;
                error.jsonStackTrace = args.ErrorContext.Error.StackTrace;

                // InnerException is optional. When it is null, jsonInnerException keeps whatever a
                // new JsonError starts with, and that value goes into the message.
                if (args.ErrorContext.Error.InnerException != null)
                {
                    error.jsonInnerException = args.ErrorContext.Error.InnerException.ToString();
                }

                // Marking the error handled tells Json.NET to swallow it and keep reading instead
                // of throwing from DeserializeObject. Without this line the raw Json.NET exception
                // would escape, and the check and message below would never run.
                args.ErrorContext.Handled = true;
            };

            // Because errors are marked handled, this can return a partly filled object or null.
            // That is why the error check must come before the value is returned.
            ServicePostData servicePostData = JsonConvert.DeserializeObject<ServicePostData>(data, settings);
            // A non-null error means the result is not trusted. The partial object is dropped and
            // never returned.
            if (error != null)
            {
                // The message joins, in this order, the error message, its source, its stack trace
                // and the inner exception text, each behind a fixed label.
                throw new ApplicationException("JsonError: " + error.jsonError +
                    " Json Source: " + error.jsonSource +
                    " Json Stack Trace: " + error.jsonStackTrace +
                    " Json Inner Exception: " + error.jsonInnerException);
            }

            // Reached only when the Error callback never fired during the parse.
            return servicePostData;
        }

        /// <summary>
        /// Builds the JSON report list from the database reports, keeping their input order.
        /// Reports with a null seedLot are skipped. dbReports must not be null, and each report's
        /// collection properties that go to the list builders must be non-null too, because those
        /// builders loop without a null guard. Each kept report also makes six RecordFactory calls
        /// keyed by its Id.
        /// </summary>
        public static List<Common.Json.Report> FormatReportForJson(IEnumerable<DataAccess.Report> dbReports)
        {
            // The build methods are private instance methods, so this static method needs an
            // instance to reach them. The class has no fields, so one instance serves every
            // report.
            var jsonConverter = new JsonConverter();
            // Only reports with a non-null seedLot are added to this list. That lets the duplicate
            // check below call Contains on c.seedLot without its own null guard.
            var reports = new List<Common.Json.Report>();

            // Reports are handled one at a time, and each decision depends on the reports already
            // kept.
            foreach (DataAccess.Report dbReport in dbReports)
            {
                //One report per lot number: a report is skipped when an already added
                //report has a suffixed lot number ("<lot>-<suffix>") for the same lot.
                if (dbReport.seedLot != null)
                {
                    // The check looks only at reports already kept, so input order decides the
                    // outcome. Example: after "1234-2" is kept, a later "1234" is compared with
                    // "1234", the text of "1234-2" before its last dash, and is skipped. In the
                    // reverse order, "1234" is kept first. Then "1234-2" is compared against
                    // "1234", which has no dash, so both are kept. A lot like "12-34-5" yields the
                    // prefix "12-34". The comparison is case-sensitive, and each check scans the
                    // whole list, so the cost grows with the square of the count.
                    if (!reports.Any(c => c.seedLot.Contains("-") && c.seedLot.Substring(0, c.seedLot.LastIndexOf("-")).Equals(dbReport.seedLot) ))
                    {
                        // Scalar fields are copied straight across. Nested parts go through the
                        // build methods, so those properties always hold an object or a list,
                        // never null. The rogueing, tent, herbicide drift and photo properties
                        // instead come from RecordFactory helpers keyed by dbReport.Id, not from
                        // properties of dbReport.
                        var report = new Common.Json.Report
                        {
                            seedLot = dbReport.seedLot,
                            category = jsonConverter.buildCategory(dbReport.Category),
                            client = jsonConverter.buildClient(dbReport.Client),
                            scouts = jsonConverter.buildScout(dbReport.Scouts),
                            createdDate = dbReport.createdDate,
                            createdBy = dbReport.createdBy,
                            growerName = dbReport.growerName,
                            farmName = dbReport.farmName,
                            landLocation = dbReport.landLocation,
                            contractNumber = dbReport.contractNumber,
                            variety = dbReport.variety,
                            region = dbReport.region,
                            fParentLineCode = dbReport.fParentLineCode,
                            mParentLineCode = dbReport.mParentLineCode,
                            fParentLotNum = dbReport.fParentLotNum,
                            mParentLotNum = dbReport.mParentLotNum,
                            fGeneticPurity = dbReport.fGeneticPurity,
                            mGeneticPurity = dbReport.mGeneticPurity,
                            productionType = dbReport.productionType,
                            contact = jsonConverter.buildContact(dbReport.Contact),
                            latitude = dbReport.latitude,
                            longitude = dbReport.longitude,
                            hectar = jsonConverter.buildHectars(dbReport.Hectar),
                            rotations = jsonConverter.buildRotations(dbReport.Rotations),
                            lastCanolaCrop = jsonConverter.buildLastCanolaCrop(dbReport.LastCanolaCrop),
                            isolations = jsonConverter.buildIsolation(dbReport.Isolations),
                            soil = jsonConverter.buildSoil(dbReport.Soil),
                            fertilizers = jsonConverter.buildFertilizers(dbReport.Fertilizers),
                            pesticides = jsonConverter.buildPesticides(dbReport.Pesticides),
                            seedDrillInspectionDate = dbReport.seedDrillInspectionDate,
                            seedDate = dbReport.seedDate,
                            plantConfiguration = jsonConverter.buildPlantConfiguration(dbReport.PlantConfiguration),
                            drillOpener = dbReport.drillOpener,
                            splitPlantDate = jsonConverter.buildSplitPlantDate(dbReport.SplitPlantDate),
                            seedingDepthCM = dbReport.seedingDepthCM,
                            seedBedCondition = jsonConverter.buildSeedBedConditions(dbReport.SeedBedCondition),
                            moistureCondition = jsonConverter.buildMoistureConditions(dbReport.MoistureCondition),
                            fSeedDeliveredKG = dbReport.fSeedDeliveredKG,
                            fSeedReturnedKG = dbReport.fSeedReturnedKG,
                            mSeedDeliveredKG = dbReport.mSeedDeliveredKG,
                            mSeedReturnedKG = dbReport.mSeedReturnedKG,
                            actions = dbReport.actions,
                            comments = dbReport.comments,
                            mortalityRate = dbReport.mortalityRate,
                            emergenceDate = dbReport.emergenceDate,
                            stand = jsonConverter.buildStand(dbReport.Stand),
                            firstWaterDate = dbReport.firstWaterDate,
                            irrigationDate = dbReport.irrigationDate,
                            irrigationAmountMM = dbReport.irrigationAmountMM,
                            significantRainCM = dbReport.significantRainCM,
                            fCropStage = dbReport.fCropStage,
                            mCropStage = dbReport.mCropStage,
                            preWeeds = jsonConverter.buildPreWeeds(dbReport.PreWeeds),
                            weeds = jsonConverter.buildWeeds(dbReport.Weeds),
                            insects = jsonConverter.buildInsects(dbReport.Insects),
                            diseases = jsonConverter.buildDiseases(dbReport.Diseases),
                            volunteerCount = jsonConverter.buildVolunteerCounts(dbReport.VolunteerCount),
                            fFlowerPercent = dbReport.fFlowerPercent,
                            mFlowerPercent = dbReport.mFlowerPercent,
                            fBloomPercent = dbReport.fBloomPercent,
                            mBloomPercent = dbReport.mBloomPercent,
                            fFlower10Date = dbReport.fFlower10Date,
                            mFlower10Date = dbReport.mFlower10Date,
                            fParentLineTrim = jsonConverter.buildFParentLineTrim(dbReport.FParentLineTrim),
                            mParentLineTrim = jsonConverter.buildMParentLineTrim(dbReport.MParentLineTrim),
                            fUntrimmedFinalFlowerDate = dbReport.fUntrimmedFinalFlowerDate,
                            mUntrimmedFinalFlowerDate = dbReport.mUntrimmedFinalFlowerDate,
                            fTrimmedFinalFlowerDate = dbReport.fTrimmedFinalFlowerDate,
                            mTrimmedFinalFlowerDate = dbReport.mTrimmedFinalFlowerDate,
                            rogueing = jsonConverter.buildRogueing(dbReport.Rogueing),
                            rogueingOT = RecordFactory.RogueingOTListHelper.GetJsonRecords(dbReport.Id),
                            rogueingVolunteerCanola = RecordFactory.RogueingVCListHelper.GetJsonRecords(dbReport.Id),
                            rogueingWeed = RecordFactory.RogueingWeedListHelper.GetJsonRecords(dbReport.Id),
                            tents = RecordFactory.TentListHelper.GetJsonRecords(dbReport.Id),
                            herbicideDrift = RecordFactory.HerbicideDriftListHelper.GetJsonRecord(dbReport.Id),
                            photos = RecordFactory.PhotoListHelper.GetJsonRecords(dbReport.Id),
                            pollinatorPlacement = jsonConverter.buildPollinatorPlacement(dbReport.PollinatorPlacement),
                            pollinatorRemoval = jsonConverter.buildPollinatorRemoval(dbReport.PollinatorRemoval),
                            mRemovalDate = dbReport.mRemovalDate,
                            desoccationSwathingDate = dbReport.desoccationSwathingDate,
                            colorChangePercent = dbReport.colorChangePercent,
                            projectedHarvestDate = dbReport.projectedHarvestDate,
                            grossYieldEstimate = dbReport.grossYieldEstimate,
                            equipmentInsepctionCombine = dbReport.equipmentInsepctionCombine,
                            equipmentInsepctionStorage = dbReport.equipmentInsepctionStorage,
                            equipmentInsepctionAuger = dbReport.equipmentInsepctionAuger,
                            equipmentInsepctionTruck = dbReport.equipmentInsepctionTruck,
                            harvestDate = dbReport.harvestDate,
                            harvestMoisturePercent = dbReport.harvestMoisturePercent,
                            harvestGreenSeedPercent = dbReport.harvestGreenSeedPercent,
                            bin = jsonConverter.buildBin(dbReport.Bin),
                            grossSeedWeight = jsonConverter.buildGrossSeedWeight(dbReport.GrossSeedWeight),
                            drawingLines = jsonConverter.buildDrawingLines(dbReport.DrawingLines),
                            placemarks = jsonConverter.buildPlacemarks(dbReport.Placemarks),
                            isArchived = dbReport.isArchived,
                            seedLotId = dbReport.seedLotId,
                            parentSeedLotId = dbReport.parentSeedLotId,
                            trackLogs = jsonConverter.buildTrackLogs(dbReport.TrackLogs)
                        };

                        // Once added, this report becomes one of the entries that every later
                        // report in dbReports is checked against.
                        reports.Add(report);
                    }
                }
            }

            // Empty input, or input where every seedLot is null, gives an empty list, not null.
            return reports;
        }

        /// <summary>
        /// Shows the pattern every single-object builder here follows: null input yields a
        /// default-constructed object instead of null, so the report property always holds an
        /// object.
        /// </summary>
        private Common.Json.Category buildCategory(DataAccess.Category dbCategory)
        {
            return dbCategory != null ?
                new Common.Json.Category
                {
                    Id = dbCategory.Id,
                    name = dbCategory.name
                } :
                new Common.Json.Category();
        }

        /// <summary>
        /// Copies the client's id, user fields and deletion fields as they stand. Nothing here
        /// filters on isDeleted, so deleted clients come through with their flags intact.
        /// </summary>
        private Common.Json.Client buildClient(DataAccess.Client dbClient)
        {
            return dbClient != null ?
                new Common.Json.Client
                {
                    Id = dbClient.Id,
                    userId = dbClient.userId,
                    UserName = dbClient.UserName,
                    createdDate = dbClient.createdDate,
                    deletedDate = dbClient.deletedDate,
                    isDeleted = dbClient.isDeleted
                } :
                new Common.Json.Client();
        }

        /// <summary>
        /// Maps each scout to its JSON form in collection order. dbScouts must not be null, because
        /// foreach over null throws NullReferenceException; an empty collection gives an empty
        /// list. Every list builder below follows the same rule.
        /// </summary>
        private List<Common.Json.Scout> buildScout(ICollection<DataAccess.Scout> dbScouts)
        {
            var scout = new List<Common.Json.Scout>();
            foreach (DataAccess.Scout dbScout in dbScouts)
            {
                var jsonScout = new Common.Json.Scout
                {
                    Id = dbScout.Id,
                    deviceId = dbScout.deviceId,
                    name = dbScout.name,
                    createdDate = dbScout.createdDate,
                    inActiveDate = dbScout.inActiveDate
                };
                scout.Add(jsonScout);
            }

            return scout;
        }

        /// <summary>
        /// Null is handled at each level: a missing contact, address, physical part or mailing part
        /// each becomes an empty object of its type. For example, a contact with a physical address
        /// but no mailing address keeps its street, city, province and postal, and gets an empty
        /// Mailing object.
        /// </summary>
        private Common.Json.Contact buildContact(DataAccess.Contact dbContact)
        {
            return dbContact != null ?
                new Common.Json.Contact
                {
                    email = dbContact.email,
                    phone = dbContact.phone,
                    mobile = dbContact.mobile,
                    bbpin = dbContact.bbpin,
                    address = dbContact.Address != null ?
                        new Common.Json.Address
                        {
                            physical = dbContact.Address.Physical != null ?
                                new Common.Json.Physical
                                {
                                    street = dbContact.Address.Physical.street,
                                    city = dbContact.Address.Physical.city,
                                    province = dbContact.Address.Physical.province,
                                    postal = dbContact.Address.Physical.postal
                                } :
                                new Common.Json.Physical(),
                            mailing = dbContact.Address.Mailing != null ?
                                new Common.Json.Mailing
                                {
                                    street = dbContact.Address.Mailing.street,
                                    city = dbContact.Address.Mailing.city,
                                    province = dbContact.Address.Mailing.province,
                                    postal = dbContact.Address.Mailing.postal
                                } :
                                new Common.Json.Mailing()
                        } :
                        new Common.Json.Address()
                } :
                new Common.Json.Contact();
        }

        /// <summary>
        /// Maps the singular DataAccess.Hectar to Common.Json.Hectars. The three area values are
        /// copied with no conversion or check between them.
        /// </summary>
        private Common.Json.Hectars buildHectars(DataAccess.Hectar dbHectar)
        {
            return dbHectar != null ?
                new Common.Json.Hectars
                {
                    contractedHA = dbHectar.contractedHA,
                    plantedHA = dbHectar.plantedHA,
                    establishedHA = dbHectar.establishedHA
                } :
                new Common.Json.Hectars();
        }

        /// <summary>
        /// Rotations keep their input order. No sorting or filtering by year happens here.
        /// </summary>
        private List<Common.Json.Rotation> buildRotations(ICollection<DataAccess.Rotation> dbRotations)
        {
            var rotations = new List<Common.Json.Rotation>();
            foreach (DataAccess.Rotation dbRotation in dbRotations)
            {
                var jsonRotation = new Common.Json.Rotation
                {
                    type = dbRotation.type,
                    year = dbRotation.year
                };
                rotations.Add(jsonRotation);
            }

            return rotations;
        }

        /// <summary>
        /// Copies the trait and year of the last canola crop. A null input gives an empty object.
        /// </summary>
        private Common.Json.LastCanolaCrop buildLastCanolaCrop(DataAccess.LastCanolaCrop dbLastCanolaCrop)
        {
            return dbLastCanolaCrop != null ?
                new Common.Json.LastCanolaCrop
                {
                    trait = dbLastCanolaCrop.trait,
                    year = dbLastCanolaCrop.year
                } :
                new Common.Json.LastCanolaCrop();
        }

        /// <summary>
        /// Each isolation's Points go through buildPoints. So both dbIsolations and every
        /// isolation's Points collection must be non-null.
        /// </summary>
        private List<Common.Json.Isolation> buildIsolation(ICollection<DataAccess.Isolation> dbIsolations)
        {
            var isolations = new List<Common.Json.Isolation>();
            foreach (DataAccess.Isolation dbIsolation in dbIsolations)
            {
                var jsonIsolation = new Common.Json.Isolation
                {
                    confirmed = dbIsolation.confirmed,
                    cropType = dbIsolation.cropType,
                    fieldSizeHA = dbIsolation.fieldSizeHA,
                    points = buildPoints(dbIsolation.Points),
                    productionType = dbIsolation.productionType,
                    trait = dbIsolation.trait
                };
                isolations.Add(jsonIsolation);
            }

            return isolations;
        }

        /// <summary>
        /// Within this class it is called only from buildIsolation. Latitude and longitude are
        /// copied unchanged, in order.
        /// </summary>
        private List<Common.Json.Point> buildPoints(ICollection<DataAccess.Point> dbPoints)
        {
            var points = new List<Common.Json.Point>();
            foreach (DataAccess.Point dbPoint in dbPoints)
            {
                var jsonPoint = new Common.Json.Point
                {
                    latitude = dbPoint.latitude,
                    longitude = dbPoint.longitude
                };
                points.Add(jsonPoint);
            }

            return points;
        }

        /// <summary>
        /// Soil's Other goes through buildOther, so a soil record without Other still carries an
        /// empty Other object rather than null.
        /// </summary>
        private Common.Json.Soil buildSoil(DataAccess.Soil dbSoil)
        {
            return dbSoil != null ?
                new Common.Json.Soil
                {
                    boron = dbSoil.boron,
                    nitrogen = dbSoil.nitrogen,
                    other = buildOther(dbSoil.Other),
                    phosphorus = dbSoil.phosphorus,
                    potassium = dbSoil.potassium,
                    sulphur = dbSoil.sulphur
                } :
                new Common.Json.Soil();
        }

        /// <summary>
        /// Called from buildSoil; a null input gives an empty Other.
        /// </summary>
        private Common.Json.Other buildOther(DataAccess.Other dbOther)
        {
            return dbOther != null ?
                new Common.Json.Other
                {
                    type = dbOther.type,
                    value = dbOther.value
                } :
                new Common.Json.Other();
        }

        /// <summary>
        /// Each fertilizer's date, method and npksb value are copied as they are, in collection
        /// order.
        /// </summary>
        private List<Common.Json.Fertilizer> buildFertilizers(ICollection<DataAccess.Fertilizer> dbFertilizers)
        {
            var fertilizers = new List<Common.Json.Fertilizer>();

            foreach (DataAccess.Fertilizer dbFertilizer in dbFertilizers)
            {
                var jsonFertilizer = new Common.Json.Fertilizer
                {
                    date = dbFertilizer.date,
                    method = dbFertilizer.method,
                    npksb = dbFertilizer.npksb
                };
                fertilizers.Add(jsonFertilizer);
            }

            return fertilizers;
        }

        /// <summary>
        /// Each pesticide's Products are mapped by buildProducts. That builder also iterates
        /// without a null guard, so every pesticide needs a non-null Products collection.
        /// </summary>
        private List<Common.Json.Pesticide> buildPesticides(ICollection<DataAccess.Pesticide> dbPesticides)
        {
            var pesticides = new List<Common.Json.Pesticide>();
            foreach (DataAccess.Pesticide dbPesticide in dbPesticides)
            {
                var jsonPesticide = new Common.Json.Pesticide
                {
                    date = dbPesticide.date,
                    delivery = dbPesticide.delivery,
                    waterRate = dbPesticide.waterRate,
                    products = buildProducts(dbPesticide.Products)
                };
                pesticides.Add(jsonPesticide);
            }

            return pesticides;
        }

        /// <summary>
        /// Called from buildPesticides for one pesticide at a time. Product order is kept.
        /// </summary>
        private List<Common.Json.Product> buildProducts(ICollection<DataAccess.Product> dbProducts)
        {
            var products = new List<Common.Json.Product>();

            foreach (DataAccess.Product dbProduct in dbProducts)
            {
                var jsonProduct = new Common.Json.Product
                {
                    applicationRate = dbProduct.applicationRate,
                    type = dbProduct.type,
                    name = dbProduct.name
                };

                products.Add(jsonProduct);
            }

            return products;
        }

        /// <summary>
        /// Row counts, row spacing and type are copied unchanged. Nothing here checks that the
        /// counts agree with the type.
        /// </summary>
        private Common.Json.PlantConfiguration buildPlantConfiguration(DataAccess.PlantConfiguration dbPlantConfiguration)
        {
            return dbPlantConfiguration != null ?
                new Common.Json.PlantConfiguration
                {
                    bRowCount = dbPlantConfiguration.bRowCount,
                    fRowCount = dbPlantConfiguration.fRowCount,
                    mRowCount = dbPlantConfiguration.mRowCount,
                    rowSpacingCM = dbPlantConfiguration.rowSpacingCM,
                    type = dbPlantConfiguration.type
                } :
                new Common.Json.PlantConfiguration();
        }

        /// <summary>
        /// Copies the f and m values as they stand into the JSON form.
        /// </summary>
        private Common.Json.SplitPlantDate buildSplitPlantDate(DataAccess.SplitPlantDate dbSplitPlantDate)
        {
            return dbSplitPlantDate != null ?
                new Common.Json.SplitPlantDate
                {
                    f = dbSplitPlantDate.f,
                    m = dbSplitPlantDate.m
                } :
                new Common.Json.SplitPlantDate();
        }

        /// <summary>
        /// Maps the singular DataAccess.SeedBedCondition to Common.Json.SeedBedConditions. Only
        /// comments and type are carried over.
        /// </summary>
        private Common.Json.SeedBedConditions buildSeedBedConditions(DataAccess.SeedBedCondition dbSeedBedCondition)
        {
            return dbSeedBedCondition != null ?
                new Common.Json.SeedBedConditions
                {
                    comments = dbSeedBedCondition.comments,
                    type = dbSeedBedCondition.type
                } :
                new Common.Json.SeedBedConditions();
        }

        /// <summary>
        /// Same shape as buildSeedBedConditions: comments and type are copied, and a null input
        /// gives an empty object.
        /// </summary>
        private Common.Json.MoistureConditions buildMoistureConditions(DataAccess.MoistureCondition dbMoistureCondition)
        {
            return dbMoistureCondition != null ?
                new Common.Json.MoistureConditions
                {
                    comments = dbMoistureCondition.comments,
                    type = dbMoistureCondition.type
                } :
                new Common.Json.MoistureConditions();
        }

        /// <summary>
        /// Copies target, fCountPerM2 and mCountPerM2 unchanged. No check is made against the
        /// target.
        /// </summary>
        private Common.Json.Stand buildStand(DataAccess.Stand dbStand)
        {
            return dbStand != null ?
                new Common.Json.Stand
                {
                    target = dbStand.target,
                    fCountPerM2 = dbStand.fCountPerM2,
                    mCountPerM2 = dbStand.mCountPerM2
                } :
                new Common.Json.Stand();
        }

        /// <summary>
        /// Has the same shape as buildPreWeeds below but fills a separate JSON type, so the two
        /// lists stay apart in the report.
        /// </summary>
        private List<Common.Json.Weed> buildWeeds(ICollection<DataAccess.Weed> dbWeeds)
        {
            var weeds = new List<Common.Json.Weed>();
            foreach (DataAccess.Weed dbWeed in dbWeeds)
            {
                var jsonWeed = new Common.Json.Weed
                {
                    frequency = dbWeed.frequency,
                    type = dbWeed.type
                };
                weeds.Add(jsonWeed);
            }

            return weeds;
        }

        /// <summary>
        /// Pre-weed entries carry only frequency and type, copied in collection order.
        /// </summary>
        private List<Common.Json.PreWeed> buildPreWeeds(ICollection<DataAccess.PreWeed> dbPreWeeds)
        {
            var preWeeds = new List<Common.Json.PreWeed>();
            foreach (DataAccess.PreWeed dbPreWeed in dbPreWeeds)
            {
                var jsonPreWeed = new Common.Json.PreWeed
                {
                    frequency = dbPreWeed.frequency,
                    type = dbPreWeed.type
                };
                preWeeds.Add(jsonPreWeed);
            }

            return preWeeds;
        }

        /// <summary>
        /// Each insect's type and value are copied as they are.
        /// </summary>
        private List<Common.Json.Insect> buildInsects(ICollection<DataAccess.Insect> dbInsects)
        {
            var insects = new List<Common.Json.Insect>();
            foreach (DataAccess.Insect dbInsect in dbInsects)
            {
                var jsonInsect = new Common.Json.Insect
                {
                    type = dbInsect.type,
                    value = dbInsect.value
                };
                insects.Add(jsonInsect);
            }

            return insects;
        }

        /// <summary>
        /// Each disease's Value goes through buildValues, so a disease with a null Value still gets
        /// an empty Values object.
        /// </summary>
        private List<Common.Json.Disease> buildDiseases(ICollection<DataAccess.Disease> dbDiseases)
        {
            var diseases = new List<Common.Json.Disease>();
            foreach (DataAccess.Disease dbDisease in dbDiseases)
            {
                var jsonDisease = new Common.Json.Disease
                {
                    type = dbDisease.type,
                    value = buildValues(dbDisease.Value)
                };
                diseases.Add(jsonDisease);
            }

            return diseases;
        }

        /// <summary>
        /// Copies all eleven observation fields of a disease value. A null input gives an empty
        /// Values object.
        /// </summary>
        private Common.Json.Values buildValues(DataAccess.Value dbValue)
        {
            return dbValue != null ?
                new Common.Json.Values
                {
                    counts = dbValue.counts,
                    dateChecked = dbValue.dateChecked,
                    frequency = dbValue.frequency,
                    lowDrainage = dbValue.lowDrainage,
                    machineryArea = dbValue.machineryArea,
                    maleBaysWalked = dbValue.maleBaysWalked,
                    observed = dbValue.observed,
                    observedInCanopyInField = dbValue.observedInCanopyInField,
                    observedInCanopyOutside = dbValue.observedInCanopyOutside,
                    overThreshold = dbValue.overThreshold,
                    within30Entrance = dbValue.within30Entrance
                } :
                new Common.Json.Values();
        }

        /// <summary>
        /// Although the JSON type name is plural, this maps one volunteer count record: count, date
        /// and distanceM.
        /// </summary>
        private Common.Json.VolunteerCounts buildVolunteerCounts(DataAccess.VolunteerCount dbVolunteerCount)
        {
            return dbVolunteerCount != null ?
                new Common.Json.VolunteerCounts
                {
                    count = dbVolunteerCount.count,
                    date = dbVolunteerCount.date,
                    distanceM = dbVolunteerCount.distanceM
                } :
                new Common.Json.VolunteerCounts();
        }

        /// <summary>
        /// Has the same field mapping as buildMParentLineTrim but fills a separate type, so the two
        /// parent lines stay distinct.
        /// </summary>
        private Common.Json.FParentLineTrim buildFParentLineTrim(DataAccess.FParentLineTrim dbFParentLineTrim)
        {
            return dbFParentLineTrim != null ?
                new Common.Json.FParentLineTrim
                {
                    date = dbFParentLineTrim.date,
                    intensity = dbFParentLineTrim.intensity,
                    baysPercent = dbFParentLineTrim.baysPercent
                } :
                new Common.Json.FParentLineTrim();
        }

        /// <summary>
        /// Copies date, intensity and baysPercent for the m parent line. A null input gives an
        /// empty object.
        /// </summary>
        private Common.Json.MParentLineTrim buildMParentLineTrim(DataAccess.MParentLineTrim dbMParentLineTrim)
        {
            return dbMParentLineTrim != null ?
                new Common.Json.MParentLineTrim
                {
                    date = dbMParentLineTrim.date,
                    intensity = dbMParentLineTrim.intensity,
                    baysPercent = dbMParentLineTrim.baysPercent
                } :
                new Common.Json.MParentLineTrim();
        }

        /// <summary>
        /// Copies the single rogueing summary: date, distanceM and otRemovedCount. A null input
        /// gives an empty object.
        /// </summary>
        private Common.Json.Rogueing buildRogueing(DataAccess.Rogueing dbRogueing)
        {
            return dbRogueing != null ?
                new Common.Json.Rogueing
                {
                    date = dbRogueing.date,
                    distanceM = dbRogueing.distanceM,
                    otRemovedCount = dbRogueing.otRemovedCount
                } :
                new Common.Json.Rogueing();
        }


        /// <summary>
        /// Maps each rogueing OT entity property by property, from the entity's Pascal-case names
        /// to the JSON model's camel-case names, including Id.
        /// </summary>
        private List<Common.Json.RogueingOT> buildRogueingOT(ICollection<DataAccess.RogueingOT> dbRogueingOTs)
        {
            var rogOTs = new List<Common.Json.RogueingOT>();
            foreach (DataAccess.RogueingOT dbRogOT in dbRogueingOTs)
            {
                var jsonRogOt = new Common.Json.RogueingOT
                {
                    Id = dbRogOT.Id,
                    rogueingOTType = dbRogOT.RogueingOTType,
                    dateObserved = dbRogOT.DateObserved,
                    distance = dbRogOT.Distance,
                    rowsObserved = dbRogOT.RowsObserved,
                    fertileOT = dbRogOT.FertileOT,
                    partiallyFertileOT = dbRogOT.PartiallyFertileOT,
                    sterileOT = dbRogOT.SterileOT,
                    otherOT = dbRogOT.OtherOT
                };
                rogOTs.Add(jsonRogOt);
            }

            return rogOTs;
        }

        /// <summary>
        /// Maps each volunteer canola rogueing entity, including Id, removal date and isolation
        /// details, keeping collection order.
        /// </summary>
        private List<Common.Json.RogueingVolunteerCanola> buildRogueingVolunteerCanola(ICollection<DataAccess.RogueingVolunteerCanola> dbRogueingVolunteerCanolas)
        {
            var rogVolunteerCanolas = new List<Common.Json.RogueingVolunteerCanola>();
            foreach (DataAccess.RogueingVolunteerCanola dbRogVolunteerCanola in dbRogueingVolunteerCanolas)
            {
                var jsonRogVolunteerCanola = new Common.Json.RogueingVolunteerCanola
                {
                    Id = dbRogVolunteerCanola.Id,
                    dateObserved = dbRogVolunteerCanola.DateObserved,
                    location = dbRogVolunteerCanola.Location,
                    frequency = dbRogVolunteerCanola.Frequency,
                    seedCropStage = dbRogVolunteerCanola.SeedCropStage,
                    volunteerCount = dbRogVolunteerCanola.VolunteerCount,
                    volunteerCanolaStage = dbRogVolunteerCanola.VolunteerCanolaStage,
                    isolationDistance = dbRogVolunteerCanola.IsolationDistance,
                    isolationFieldCropType = dbRogVolunteerCanola.IsolationFieldCropType,
                    htVolunteerCanola = dbRogVolunteerCanola.HTVolunteerCanola,
                    removalCompleteDate = dbRogVolunteerCanola.RemovalCompleteDate
                };
                rogVolunteerCanolas.Add(jsonRogVolunteerCanola);
            }

            return rogVolunteerCanolas;
        }

        /// <summary>
        /// Maps each weed rogueing entity field by field, including Id, stages, isolation details
        /// and removal date.
        /// </summary>
        private List<Common.Json.RogueingWeed> buildRogueingWeed(ICollection<DataAccess.RogueingWeed> dbRogueingWeeds)
        {
            var rogWeeds = new List<Common.Json.RogueingWeed>();
            foreach (DataAccess.RogueingWeed dbRogWeed in dbRogueingWeeds)
            {
                var jsonRogWeed = new Common.Json.RogueingWeed
                {
                    Id = dbRogWeed.Id,
                    dateObserved = dbRogWeed.DateObserved,
                    location = dbRogWeed.Location,
                    frequency = dbRogWeed.Frequency,
                    cropStage = dbRogWeed.CropStage,
                    weedStage = dbRogWeed.WeedStage,
                    weedObserved = dbRogWeed.WeedObserved,
                    isolationDistance = dbRogWeed.IsolationDistance,
                    isolationFieldCropType = dbRogWeed.IsolationFieldCropType,
                    removalCompleteDate = dbRogWeed.RemovalCompleteDate
                };
                rogWeeds.Add(jsonRogWeed);
            }

            return rogWeeds;
        }

        /// <summary>
        /// Copies each tent's line codes, lot numbers, crop stages and dates, plus Id, in
        /// collection order.
        /// </summary>
        private List<Common.Json.Tent> buildTent(ICollection<DataAccess.Tent> dbTents)
        {
            var tents = new List<Common.Json.Tent>();
            foreach (DataAccess.Tent dbTent in dbTents)
            {
                var jsonTent = new Common.Json.Tent
                {
                    variety = dbTent.Variety,
                    coordinates = dbTent.Coordinates,
                    lotNumber = dbTent.LotNumber,
                    femaleLineCode = dbTent.FemaleLineCode,
                    maleLineCode = dbTent.MaleLineCode,
                    femaleLotNumber = dbTent.FemaleLotNumber,
                    maleLotNumber = dbTent.MaleLotNumber,
                    cropStageFemale = dbTent.CropStageFemale,
                    cropStageMale = dbTent.CropStageMale,
                    tentErectionDate = dbTent.TentErectionDate,
                    tentRemovalDate = dbTent.TentRemovalDate,
                    swathingDate = dbTent.SwathingDate,
                    harvestDate = dbTent.HarvestDate,
                    comments = dbTent.Comments,
                    Id = dbTent.Id
                };
                tents.Add(jsonTent);
            }

            return tents;
        }

        /// <summary>
        /// The explicit (bool) casts need Deleted and ClientVisible to hold a value. A null in
        /// either makes the cast throw, and that aborts the whole list.
        /// </summary>
        private List<Common.Json.Photo> buildPhoto(ICollection<DataAccess.Photo> dbPhotos)
        {
            var photos = new List<Common.Json.Photo>();
            foreach (DataAccess.Photo dbPhoto in dbPhotos)
            {
                var jsonPhoto = new Common.Json.Photo
                {
                    maleLineCode = dbPhoto.MaleLineCode,
                    femaleLineCode = dbPhoto.FemaleLineCode,
                    maleLotNumber = dbPhoto.MaleLotNumber,
                    femaleLotNumber = dbPhoto.FemaleLotNumber,
                    Caption = dbPhoto.Caption,
                    Location = dbPhoto.Location,
                    Deleted = (bool) dbPhoto.Deleted,
                    FilePath = dbPhoto.FilePath,
                    ClientVisible = (bool) dbPhoto.ClientVisible,
                    Id = dbPhoto.Id,
                    SeedLotId = dbPhoto.SeedLotId,
                    HistoryDate = dbPhoto.HistoryDate
                };
                photos.Add(jsonPhoto);
            }

            return photos;
        }

        /// <summary>
        /// Honey and Leafcutter each go through their own builder, so a placement with only one
        /// pollinator kind still has an empty object for the other.
        /// </summary>
        private Common.Json.PollinatorPlacement buildPollinatorPlacement(DataAccess.PollinatorPlacement dbPollinatorPlacement)
        {
            return dbPollinatorPlacement != null ?
                new Common.Json.PollinatorPlacement
                {
                    honey = buildHoney(dbPollinatorPlacement.Honey),
                    leafcutter = buildLeafCutter(dbPollinatorPlacement.Leafcutter)
                } :
                new Common.Json.PollinatorPlacement();
        }

        /// <summary>
        /// Shared by placement and removal. It copies the three dates and the total unchanged.
        /// </summary>
        private Common.Json.Honey buildHoney(DataAccess.Honey dbHoney)
        {
            return dbHoney != null ?
                new Common.Json.Honey
                {
                    firstDate = dbHoney.firstDate,
                    secondDate = dbHoney.secondDate,
                    thirdDate = dbHoney.thirdDate,
                    total = dbHoney.total
                } :
                new Common.Json.Honey();
        }

        /// <summary>
        /// Copies date and total. A null input gives an empty Leafcutter.
        /// </summary>
        private Common.Json.Leafcutter buildLeafCutter(DataAccess.Leafcutter dbLeafcutter)
        {
            return dbLeafcutter != null ?
                new Common.Json.Leafcutter
                {
                    date = dbLeafcutter.date,
                    total = dbLeafcutter.total
                } :
                new Common.Json.Leafcutter();
        }

        /// <summary>
        /// Removal carries only the honey part, built by the same buildHoney used for placement.
        /// </summary>
        private Common.Json.PollinatorRemoval buildPollinatorRemoval(DataAccess.PollinatorRemoval dbPollinatorRemoval)
        {
            return dbPollinatorRemoval != null ?
                new Common.Json.PollinatorRemoval
                {
                    honey = buildHoney(dbPollinatorRemoval.Honey)
                } :
                new Common.Json.PollinatorRemoval();
        }

        /// <summary>
        /// Copies estimate, measurement and scale as they stand. No value is derived from the
        /// others.
        /// </summary>
        private Common.Json.GrossSeedWeight buildGrossSeedWeight(DataAccess.GrossSeedWeight dbGrossSeedWeight)
        {
            return dbGrossSeedWeight != null ?
                new Common.Json.GrossSeedWeight
                {
                    estimate = dbGrossSeedWeight.estimate,
                    measurement = dbGrossSeedWeight.measurement,
                    scale = dbGrossSeedWeight.scale
                } :
                new Common.Json.GrossSeedWeight();
        }

        /// <summary>
        /// Copies the labelled flag and the bin's coordinates. A null input gives an empty Bin.
        /// </summary>
        private Common.Json.Bin buildBin(DataAccess.Bin dbBin)
        {
            return dbBin != null ?
                new Common.Json.Bin
                {
                    labelled = dbBin.labelled,
                    latitude = dbBin.latitude,
                    longitude = dbBin.longitude
                } :
                new Common.Json.Bin();
        }

        /// <summary>
        /// Copies the c, w and xys properties of each line unchanged, in collection order.
        /// </summary>
        private List<Common.Json.DrawingLine> buildDrawingLines(ICollection<DataAccess.DrawingLine> dbDrawingLines)
        {
            var drawingLines = new List<Common.Json.DrawingLine>();

            foreach (var dbDrawingLine in dbDrawingLines)
            {
                var jsonDrawingLine = new Common.Json.DrawingLine
                {
                    c = dbDrawingLine.c,
                    w = dbDrawingLine.w,
                    xys = dbDrawingLine.xys
                };

                drawingLines.Add(jsonDrawingLine);
            }

            return drawingLines;
        }

        /// <summary>
        /// Copies each placemark's coordinates and title in collection order.
        /// </summary>
        private List<Common.Json.Placemark> buildPlacemarks(ICollection<DataAccess.Placemark> dbPlacemarks)
        {
            var placemarks = new List<Common.Json.Placemark>();

            foreach (var dbPlacemark in dbPlacemarks)
            {
                var jsonPlacemark = new Common.Json.Placemark
                {
                    latitude = dbPlacemark.latitude,
                    longitude = dbPlacemark.longitude,
                    title = dbPlacemark.title
                };

                placemarks.Add(jsonPlacemark);
            }

            return placemarks;
        }

        /// <summary>
        /// Each track log's points are assigned as they stand rather than passed through
        /// buildPoints. Date and scout are copied unchanged.
        /// </summary>
        private List<Common.Json.TrackLog> buildTrackLogs(ICollection<DataAccess.TrackLog> dbTrackLogs)
        {
            var trackLogs = new List<Common.Json.TrackLog>();

            foreach (var dbTrackLog in dbTrackLogs)
            {
                var jsonTrackLog = new Common.Json.TrackLog
                {
                    date = dbTrackLog.date,
                    scout = dbTrackLog.scout,
                    points = dbTrackLog.points
                };

                trackLogs.Add(jsonTrackLog);
            }

            return trackLogs;
        }

    }
}
