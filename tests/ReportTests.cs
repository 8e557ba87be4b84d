/*
 * Checks the CSV reports by building records, running a report through the factory or a report
 * class, parsing the CSV text back into a grid with Table and comparing cells looked up by header
 * name with Row. Rec makes a record with every field set, with n entries in each repeating group.
 * Build always pairs Rec("A", 2) with Rec("B", 1), so record A sets how wide each group is and
 * record B's row shows how a shorter group is padded. Fill writes each string as its property name
 * plus a tag, so most expected cells can be read off the header. Year is read once from today's
 * date, so the rotation and canola-year expectations move with the calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Splits report text into lines. It only suits output whose cells hold no line breaks,
        /// since a quoted multi-line cell would be cut apart. Empty entries are dropped, so a
        /// trailing line break adds no line and a count of 3 means a header plus two records.
        /// </summary>
        static string[] Lines(string csv)
        {
            return csv.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Parses CSV text (quoted cells may hold commas, quotes and line breaks) and checks every row is as wide as the header.
        internal static List<string[]> Table(string csv)
        {
            // Parser state: finished rows, the row being built, the cell being built, and whether
            // the scan is inside a quoted cell.
            var rows = new List<string[]>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                // Inside quotes, a doubled quote is one literal quote and the second is skipped,
                // so "a""b" reads as a"b. Any other quote only toggles quoted mode and is not
                // kept.
                if (quoted && c == '"' && i + 1 < csv.Length && csv[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = !quoted;
                else if (!quoted && c == ',') { row.Add(cell.ToString()); cell.Clear(); }
                else if (!quoted && (c == '\r' || c == '\n'))
                {
                    // A CRLF pair counts as one break, so no empty row appears between the two
                    // characters. A lone \r or \n also ends the row.
                    if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n') i++;
                    // Ends the cell and the row. A comma or line break inside quotes never reaches
                    // here and stays in the cell, as in "a, b".
                    row.Add(cell.ToString()); cell.Clear(); rows.Add(row.ToArray()); row = new List<string>();
                }
                else cell.Append(c);
            }
            // Flushes the last cell and row, since the text ends without a separator. If the text
            // ended in a line break, this would add a row with one empty cell, and the width check
            // below would reject it for any header wider than one column.
            row.Add(cell.ToString());
            rows.Add(row.ToArray());
            // Row 0 is the header. Every row must be exactly as wide, which is how the tests catch
            // a group padded with too few or too many cells.
            Assert.All(rows, r => Assert.Equal(rows[0].Length, r.Length));
            return rows;
        }

        // Asserts pairs of (header, expected cell) in the given data row (1 = first record).
        internal static void Row(List<string[]> table, int row, params string[] pairs)
        {
            // Pairs go header, expected value, header, expected value. The row index counts the
            // header as 0, so 1 is the first record.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // IndexOf takes the first matching header, so if two columns had the same name
                // only the first would be checked.
                int col = Array.IndexOf(table[0], pairs[i]);
                Assert.True(col >= 0, "missing header " + pairs[i]);
                // Compares exact text. This form of assert is used so that a failure names the
                // header as well as both values.
                Assert.True(pairs[i + 1] == table[row][col], pairs[i] + ": expected '" + pairs[i + 1] + "' got '" + table[row][col] + "'");
            }
        }

        // Sets every settable string property to its name followed by tag.
        static T Fill<T>(T o, string tag)
        {
            // Takes only string properties that have a setter. Numbers, lists and nested objects
            // are left as they are, which is why Rec sets those by hand. Properties are found from
            // T, the static type.
            foreach (var p in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
            {
                // For example, Fill(new WeedModel(), "A1") sets Frequency to "FrequencyA1". An
                // initializer run before Fill keeps its non-string values.
                p.SetValue(o, p.Name + tag);
            }
            // Returns the same instance so the call can be nested inside initializers and Many.
            return o;
        }

        /// <summary>
        /// Calls make with the indexes 0 to n-1, so n of 0 gives an empty list.
        /// </summary>
        static List<T> Many<T>(int n, Func<int, T> make)
        {
            return Enumerable.Range(0, n).Select(make).ToList();
        }

        /// <summary>
        /// Formats a value the way the tests expect derived values to appear. It uses the current
        /// culture, and a null value gives an empty string.
        /// </summary>
        static string Num(double? d)
        {
            return d.ToString();
        }

        /// <summary>
        /// Read once when the class is first used, so every test in a run shares the same year.
        /// </summary>
        static readonly int Year = DateTime.Today.Year;

        // A record with every field set; each repeating group has n entries, strings read "<Property><tag><index>".
        internal static RecordDisplayItem Rec(string t, int n)
        {
            // Fill runs first. Every assignment below then overrides or adds to the filled
            // strings.
            var r = Fill(new RecordDisplayItem(), t);
            // The day of the month is n, so n must stay between 1 and 28 for this to be valid in
            // any month.
            r.CreatedDate = new DateTime(2026, 5, n);
            // A text field holding a comma. For A it reads "10,22", which the staff Customer
            // report writes as "10,22 plants/m2" and Table has to read back as a quoted cell.
            r.StandCountPerM2Female = "10,2" + n;
            r.StandCountPerM2Male = "4,6";
            // Values vary with n so that A's and B's cells differ. Established is 14.5 for A and
            // 13.5 for B, Planted is 20 for A, Contracted is 42 for A and Latitude is 54.5 for A.
            r.EstablishedHectares = 12.5 + n;
            r.PlantedHectares = 10 * n;
            r.ContractedHectares = 40 + n;
            r.Latitude = 52.5 + n;
            r.Longitude = -106.25 - n;
            r.GeneticPurityFemale = 99.5;
            // 100 for A, as the staff Customer report expects.
            r.GeneticPurityMale = 98 + n;
            // 2.46912 for A and 1.23456 for B. The reports show these as "2.469" and "1.235",
            // rounded to three places.
            r.GrossYieldEstimate = 1.23456 * n;
            // 32 for A, shown as "32.000". Male seed delivered is 14 for A and 13 for B.
            r.SeedDeliveredFemale = 30 + n;
            r.SeedReturnedFemale = 5;
            r.SeedDeliveredMale = 12 + n;
            r.SeedReturnedMale = 2;
            r.ColorChangePercent = 30 + n;
            r.HarvestMoisturePercent = 8.5;
            r.HarvestGreenSeedPercent = 1 + n;
            r.FlowerPercentFemale = 40 + n;
            r.BloomPercentMale = 60 + n;
            // A gets ScoutA0 and ScoutA1. The Flowering report joins them as "ScoutA0; ScoutA1".
            r.ScoutNames = Many(n, i => new ScoutListItem { Name = "Scout" + t + i });
            // Female rows are 6 for A and 5 for B. With a row spacing of 20, the Flowering
            // report's expected bay widths of 120 and 40 equal 20×6 and 20×2.
            r.PlantingConfiguration = new PlantConfigurationModel { Type = "Config" + t, RowSpacing = 20, RowCountFemale = 4 + n, RowCountMale = 2, RowCountBlank = 1 };
            // The tag is prefixed, so the Type property reads "TypeBedA", and "TypeMoistA" on the
            // next line.
            r.SeedbedConditions = Fill(new ConditionsModel(), "Bed" + t);
            r.MoistureConditions = Fill(new ConditionsModel(), "Moist" + t);
            // NumberCounted is 9 for A.
            r.VolunteerCounts = new VolunteerModel { Date = "VolDate" + t, Distance = 50, NumberCounted = 7 + n };
            r.ParentLineTrimFemale = new ParentLineTrimModel { Date = "TrimF" + t, BaysPercent = 20 + n, Intensity = "IntF" + t };
            r.ParentLineTrimMale = new ParentLineTrimModel { Date = "TrimM" + t, BaysPercent = 30 + n, Intensity = "IntM" + t };
            // OTRemovedCount is 5 for A.
            r.Rogueing = new RogueingModel { Date = "Rogue" + t, Distance = 100, OTRemovedCount = 3 + n };
            // Totals are 10n+1, 10n+2 and 10n+3: 21, 22 and 23 for A, 11, 12 and 13 for B. Each
            // total is distinct, so a total written into the wrong column fails.
            r.HoneyPlacement = new HoneyModel { FirstDate = "HP1" + t, SecondDate = "HP2" + t, ThirdDate = "HP3" + t, Total = 10 * n + 1 };
            r.HoneyRemoval = new HoneyModel { FirstDate = "HR1" + t, SecondDate = "HR2" + t, ThirdDate = "HR3" + t, Total = 10 * n + 2 };
            r.LeafCutterPlacement = new LeafCutterModel { Date = "Leaf" + t, Total = 10 * n + 3 };
            // Bin longitude is -102 for A.
            r.Bin = new BinModel { Labelled = true, Latitude = 50 + n, Longitude = -100 - n };
            // Measurement is 4.5 for A, shown as "4.500". Estimate is 3 for B, shown as "3.000".
            r.GrossSeedWeight = new GrossSeedWeightModel { Scale = 1.5 * n, Measurement = 2.25 * n, Estimate = 3 * n };
            // Five years back for A and four for B. The Planting report shows only the year, and
            // the staff Customer report shows "CanolaA:" followed by that year.
            r.LastCanolaCrop = new RotationModel { Year = Year - 3 - n, CropType = "Canola" + t };
            // Nitrogen is 13 for A and 12 for B, Boron is 17 for A, and the Other value is 18 for
            // A.
            r.SoilTestResults = new SoilModel { Nitrogen = 11 + n, Phosphorus = 12, Potassium = 13, Sulphur = 14, Boron = 15 + n, Other = new OtherModel { Type = "Zinc" + t, Value = 16 + n } };
            // Nitrogen totals are 23 for A and 22 for B, and the Boron total is 26 for B.
            r.SoilNutrientTotals = new SoilModel { Nitrogen = 21 + n, Phosphorus = 22, Potassium = 23, Sulphur = 24, Boron = 25 + n };
            // A has rotations for this year and last year, B for this year only. So B's second
            // rotation column and A's column for two years back stay empty.
            r.CropRotations = Many(n, i => new RotationModel { Year = Year - i, CropType = "Crop" + t + i });
            // Only the first isolation is confirmed. Distances are 100n+i, giving 200 and 201 for
            // A and 100 for B. Field size 5+i is 6 for the second isolation. Fill then sets
            // strings such as "TraitA1".
            r.Isolations = Many(n, i => Fill(new IsolationModel { Confirmed = i == 0, FieldSize = 5 + i, Distance = 100 * n + i }, t + i));
            // Pre-season weeds carry a "Pre" prefix, so their Type reads "TypePreA1". This keeps
            // them apart from the weeds on the next line, whose Type reads "TypeA1".
            r.PreWeeds = Many(n, i => Fill(new WeedModel(), "Pre" + t + i));
            r.Weeds = Many(n, i => Fill(new WeedModel(), t + i));
            r.Fertilizers = Many(n, i => Fill(new FertilizerModel(), t + i));
            // One pesticide whose own strings carry only t, such as "DateA" and "DeliveryA". Its
            // water rate is 42 for A and 41 for B. It holds n products tagged t plus index, with
            // application rates 1.5+i (2.5 for the second product).
            r.Pesticides = new List<PesticideModel> { Fill(new PesticideModel { WaterRate = 40 + n, Products = Many(n, i => Fill(new ProductModel { ApplicationRate = 1.5 + i }, t + i)) }, t) };
            // The first insect is "Flea Beetle" and the rest are "Lygus" entries. The Customer
            // report test expects the units "% defoliation" and "per 10 sweeps" for insects 1 and
            // 2.
            r.Insects = Many(n, i => new InsectModel { Type = i == 0 ? "Flea Beetle" : "Lygus" + t, Value = "Bugs" + t + i });
            r.Diseases = Many(n, i => Fill(new DiseaseModel(), t + i));
            // The first disease is changed after Fill, so Sclerotinia-specific columns have a
            // value. Its counts read "4,6,2" for A and "4,6,1" for B.
            r.Diseases[0].Type = "Sclerotinia";
            r.Diseases[0].Counts = "4,6," + n;
            r.TrackLogs = Many(n, i => Fill(new TrackLogModel(), t + i));
            // Gross harvest weights are 7.5 and 8.5, the second shown as "8.5".
            r.Tents = Many(n, i => Fill(new TentListItem { GrossHarvestWeight = 7.5 + i }, t + i));
            // Only A gets herbicide drift. B's null drift has to come out as empty cells under A's
            // drift headers.
            r.HerbicideDrift = n > 1 ? Fill(new HerbicideDriftListItem { TotalBaysAffected = 3, MoralityAffectedAreas = 0.5 }, t) : null;
            // 2n entries that alternate Female (even index) and Male (odd index). For A, Female
            // holds 0 and 2 and Male holds 1 and 3, so Male 2 has Distance 13 and Fertile OT 3,
            // and Female 2 has Other OT 5. B's only Male entry is "OTB1".
            r.RogueingOTList = Many(2 * n, i => new RogueingOTListItem { ParentType = i % 2 == 0 ? "Female" : "Male", DateObserved = "OT" + t + i, RowsObserved = 2, Distance = 10 + i, FertileOT = i, PartiallyFertileOT = 1, SterileOT = 2, OtherOT = 3 + i });
            // Volunteer counts are 5+i, so the entry at index 3 has 8.
            r.RogueingVolunteerCanolaList = Many(2 * n, i => Fill(new RogueingVolunteerCanolaListItem { VolunteerCount = 5 + i }, t + i));
            // The location is chosen from the last digit of the filled DateObserved. For these
            // lists of up to four entries, indexes 0 and 2 are "In Field" and indexes 1 and 3 are
            // "In Isolation".
            r.RogueingVolunteerCanolaList.ForEach(v => v.Location = v.DateObserved.EndsWith("0") || v.DateObserved.EndsWith("2") ? "In Field" : "In Isolation");
            r.RogueingWeedList = Many(2 * n, i => Fill(new RogueingWeedListItem(), t + i));
            // Same split as for the volunteers, so A's second weed in isolation is index 3, with
            // "RemovalCompleteDateA3".
            r.RogueingWeedList.ForEach(w => w.Location = w.DateObserved.EndsWith("0") || w.DateObserved.EndsWith("2") ? "In Field" : "In Isolation");
            return r;
        }

        /// <summary>
        /// Runs a named report over the same two records, A then B. isClient and columns are passed
        /// on unchanged.
        /// </summary>
        static List<string[]> Build(string name, bool isClient = false, List<ColumnModel> columns = null)
        {
            var table = Table(SelteZoDataReportFactory.MakeReport(name, new List<RecordDisplayItem> { Rec("A", 2), Rec("B", 1) }, isClient, columns).buildReport());
            // One header row and one row per record. Table has already checked that every row is
            // as wide as the header.
            Assert.Equal(3, table.Count);
            return table;
        }

        [Fact]
        public void WeeklyReportWritesOneRowPerRecordUnderItsHeaders()
        {
            // The second record leaves most fields unset, and its comment holds a comma, so it
            // must come back quoted.
            var records = new List<RecordDisplayItem>
            {
                new RecordDisplayItem { Variety = "V1", SeedLot = "L1", GrowerName = "Grower A", EstablishedHectares = 12.5, SeedingDate = "2026-05-01", ParentLineCodeFemale = "F1", CropStageFemale = "Bolting", CropStageMale = "Flower", GrossYieldEstimate = 1.23456, Actions = "none", Comments = "ok" },
                new RecordDisplayItem { Variety = "V2", SeedLot = "L2", GrowerName = "Grower B", EstablishedHectares = 3, Comments = "a, b" },
            };

            // Lines is enough here because no cell holds a line break.
            var lines = Lines(SelteZoDataReportFactory.MakeReport("Weekly Report", records, false, null).buildReport());

            Assert.Equal(3, lines.Length);
            Assert.Equal("Variety,Seed Lot,Grower Name,Established Hectares,Seeding Date,Parent Line Code Female,Crop Stage Female,Crop Stage Male,Gross Yield Estimate,Actions,Comments", lines[0]);
            // 12.5 keeps its given form, while 1.23456 is rounded to three places.
            Assert.Equal("V1,L1,Grower A,12.5,2026-05-01,F1,Bolting,Flower,1.235,none,ok", lines[1]);
            // Unset fields give empty cells, 3 is written without decimals, and the comma-holding
            // comment is wrapped in quotes.
            Assert.Equal("V2,L2,Grower B,3,,,,,,,\"a, b\"", lines[2]);
        }

        [Fact]
        public void CustomerReportIsAlwaysTheClientFormWithSeedTotalsAndPadsShortGroups()
        {
            // The assertions expect the client form even though isClient is false here: no Created
            // By column and no tent columns.
            var t = Build("Customer Report");
            var b = Rec("B", 1);

            Assert.DoesNotContain("Created By", t[0]);
            Assert.DoesNotContain("Tent 1 - Variety", t[0]);
            // Row 1 is record A. The rotation here uses " : " as its separator, while the Planting
            // report uses ":". The isolation distance is 201 and seed delivered male is 14.
            Row(t, 1, "Seed Lot", "SeedLotA", "Created Date", new DateTime(2026, 5, 2).ToShortDateString(), "Crop Rotations 2", (Year - 1) + " : CropA1",
                "Isolation2: Trait", "TraitA1", "Isolation2: Distance (m)", "201", "Average Plants Female", "16 plants/m2",
                "Parent Line Trim Female - Date", "TrimFA", "Pesticide 2 - Name", "NameA1", "Weed 2 - Frequency", "FrequencyA1",
                "Insect 1 - Unit", "% defoliation", "Insect 2 - Unit", "per 10 sweeps", "Disease 1 - % Sclerotinia Affected Plants", "20",
                "Disease 2 - Clubroot Observed", "ObservedA1", "Seed Delivered Male (kg)", "14.000", "Comments", "CommentsA");
            // Record B has one of each group, so every second-entry column sized by A must be
            // empty. The first isolation's Confirmed reads "True".
            Row(t, 2, "Seed Lot", "SeedLotB", "Crop Rotations 2", "", "Isolation1: Confirmed", "True", "Isolation2: Confirmed", "", "Isolation2: Distance (m)", "",
                "Seeding Date", "SeedingDateB", "Split Plant Date Male", "MalePlantDateB", "Gross Yield Estimate", "1.235", "Gross Seed Weight Estimate", "3.000",
                "Pesticide 1 - Type", "TypeB0", "Pesticide 2 - Date", "", "Weed 2 - Type", "", "Insect 2 - Value", "", "Disease 1 - Type", "Sclerotinia",
                "Disease 2 - Clubroot Observed", "", "Seed Delivered Male (kg)", "13.000", "Seed Returned Female (kg)", "5.000", "Comments", "CommentsB");
            // The expected value comes from the record's own property through Num rather than a
            // written number.
            Assert.Equal(Num(b.AverageMalePlants) + " plants/m2", t[2][Array.IndexOf(t[0], "Average Plants Male")]);
        }

        [Fact]
        public void CustomerReportStaffFormPadsEveryRepeatingGroup()
        {
            // Builds the report class directly with isClient false, which gives the staff form
            // with scouts, tents, track logs and client columns.
            var b = Rec("B", 1);
            var t = Table(new CustomerReport(new List<RecordDisplayItem> { Rec("A", 2), b }, false).buildReport());

            Assert.Equal(3, t.Count);
            // The last three header cells must not be the male seed-delivered column.
            Assert.DoesNotContain("Seed Delivered Male (kg)", t[0].Skip(t[0].Length - 3));
            // "Last Canola Crop" here shows crop then year, "CanolaA:" and the year five years
            // back. Genetic purity male is 100 and Soil Test Other Value is 18.
            Row(t, 1, "Scout Names2", "ScoutA1", "Client", "ClientNameA", "Genetic Purity Male", "100", "Last Canola Crop", "CanolaA:" + (Year - 5),
                "Pre-Season Weeds2", "TypePreA1:FrequencyPreA1", "Planting Configuration Type - Row Count Female", "6", "Female Stand Count", "10,22 plants/m2",
                "Rogueing - OT Removed Count", "5", "Pollinator Removal - Honey Bees - Third Date", "HR3A", "Bin - Longitude", "-102",
                "Tent 2 - Gross Harvest Weight", "8.5", "Tent 2 - Comments", "CommentsA1", "Track Log2 - Scout", "ScoutA1", "Fertilizer 2 - N-P-K-S-B", "NPKSBA1",
                "Soil Test OtherValue", "18", "Pesticide 2 - Delivery", "DeliveryA", "Herbicide Drift Mortality Affected Areas", "0.5",
                "Disease 2 - Observed in Canopy outside", "ObservedInCanopyOutsideA1", "Disease 2 - Over Threshold", "OverThresholdA1", "Actions", "ActionsA");
            // B has no herbicide drift, so its drift cells are empty. Its soil nitrogen is 12 and
            // its water rate is 41.
            Row(t, 2, "Scout Names2", "", "Client", "ClientNameB", "Tent 1 - Variety", "VarietyB0", "Tent 2 - Variety", "", "Tent 2 - Comments", "",
                "Track Log1 - Date", "DateB0", "Track Log2 - Scout", "", "Fertilizer 2 - Method", "", "Soil Test Nitrogen", "12",
                "Pesticide 1 - Water Rate", "41", "Pesticide 2 - Delivery", "", "Herbicide Drift Application Date", "", "Weed 1 - Type", "TypeB0",
                "Disease 1 - Observed in Canopy outside", "ObservedInCanopyOutsideB0", "Disease 2 - Type", "", "Disease 2 - Over Threshold", "",
                "Actions", "ActionsB", "Comments", "CommentsB", "Total Plants Male", Num(b.TotalMalePlants));
        }

        [Fact]
        public void CustomerReportKeepsOnlyTheCheckedColumns()
        {
            // Builds the full column list, then marks as selected only the columns whose display
            // names are listed. FindIndex would give -1 if a name were missing, so every listed
            // name must exist.
            var columns = ColumnHelper.buildColumns();
            var names = new[] { "Seed Lot", "Isolation", "Disease", "Comments" };
            ColumnHelper.selectColumns(columns, names.Select(n => columns.FindIndex(c => c.DisplayName == n)).ToList());

            var t = Build("Customer Report", false, columns);

            // Header names are matched by prefix, so group headers such as "Isolation2: Trait"
            // count as part of "Isolation".
            Assert.All(t[0], h => Assert.Contains(names, n => h.StartsWith(n)));
            // Seed Lot plus 12 isolation columns plus 8 disease columns plus Comments. Record A
            // has two isolations and two diseases, so that is six columns per isolation and four
            // per disease.
            Assert.Equal(1 + 12 + 8 + 1, t[0].Length);
            Row(t, 1, "Seed Lot", "SeedLotA", "Isolation2: Trait", "TraitA1", "Disease 2 - Frequency", "FrequencyA1", "Comments", "CommentsA");
            Row(t, 2, "Seed Lot", "SeedLotB", "Isolation1: Crop Type", "CropTypeB0", "Isolation2: Trait", "", "Disease 2 - Type", "", "Comments", "CommentsB");
        }

        [Fact]
        public void CsvRowsKeepOnlyTheirOwnCells()
        {
            // The rows are built with different widths to check how each row is written.
            var csv = new CSVBuilder().AddHeader("A").AddHeader("B");
            csv.AddData("1").AddData("2").NewData().AddData("3").NewData().AddData("4").AddData("5").AddData("6").NewData();
            // A short row is padded to the header width ("3,"), and a longer row keeps all its
            // cells. Table is not used here because it would reject the wider row.
            Assert.Equal(new[] { "A,B", "1,2", "3,", "4,5,6" }, Lines(csv.ToString()));
        }

        // The helpers' own filter names fields of several groups: a short group is padded by the columns it shows, and Scout stands on its own name.
        [Fact]
        public void HelperColumnFiltersPadEachGroupByItsOwnShownColumns()
        {
            // Calls each helper pair directly with one shared column filter. The full record list
            // goes to every call so each group is sized by its widest record.
            var records = new List<RecordDisplayItem> { Rec("A", 2), Rec("B", 1) };
            string[] cols = { "Scout", "Method", "Type", "Frequency", "Date Observed", "Variety", "Production Type", "Application Date", "Name", "Observed In Canopy Outside" };
            var csv = new CSVBuilder();
            // The leading null makes the first pass write headers and each later pass write one
            // record's data.
            foreach (var r in new RecordDisplayItem[] { null }.Concat(records))
            {
                bool headers = r == null;
                if (headers) ExportObjectToCSVHelper.addFieldWalkHeaders(csv, records, cols); else ExportObjectToCSVHelper.addFieldWalkData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addFertilizerHeaders(csv, records, cols); else ExportObjectToCSVHelper.addFertilizerData(csv, records, r, cols);
                // The OT helpers are limited to Male entries, and the volunteer and weed helpers
                // below to "In Field".
                if (headers) ExportObjectToCSVHelper.addRogueingOTHeaders(csv, records, "Male", cols); else ExportObjectToCSVHelper.addRogueingOTData(csv, records, r, "Male", cols);
                if (headers) ExportObjectToCSVHelper.addRogueingVolunteerCanolaHeaders(csv, records, "In Field", cols); else ExportObjectToCSVHelper.addRogueingVolunteerCanolaData(csv, records, r, "In Field", cols);
                if (headers) ExportObjectToCSVHelper.addRogueingWeedHeaders(csv, records, "In Field", cols); else ExportObjectToCSVHelper.addRogueingWeedData(csv, records, r, "In Field", cols);
                if (headers) ExportObjectToCSVHelper.addPesticideHeaders(csv, records, cols); else ExportObjectToCSVHelper.addPesticideData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addInsectHeaders(csv, records, cols); else ExportObjectToCSVHelper.addInsectData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addDiseaseHeaders(csv, records, cols); else ExportObjectToCSVHelper.addDiseaseData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addIsolationHeaders(csv, records, cols); else ExportObjectToCSVHelper.addIsolationData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addTentHeaders(csv, records, cols); else ExportObjectToCSVHelper.addTentData(csv, records, r, cols);
                if (headers) ExportObjectToCSVHelper.addHerbicideDriftHeaders(csv, records, cols); else ExportObjectToCSVHelper.addHerbicideDriftData(csv, records, r, cols);
                // A closing End cell marks the end of each row. If any helper wrote a wrong number
                // of cells, End would not land under its header and the check below would fail.
                // Only data rows call NewData.
                if (headers) csv.AddHeader("End"); else csv.AddData("End" + r.SeedLot).NewData();
            }

            var t = Table(csv.ToString());
            // The filter lists "Application Date" and "Date Observed" but not "Date", and the
            // assertion expects no track log date column.
            Assert.DoesNotContain("Track Log 1 - Date", t[0]);
            // These helpers spell headers "Track Log 2" and "Observed In Canopy Outside", unlike
            // the staff Customer report's "Track Log2" and "Observed in Canopy outside".
            Row(t, 1, "Track Log 2 - Scout", "ScoutA1", "Disease 1 - Observed In Canopy Outside", "ObservedInCanopyOutsideA0", "End", "EndSeedLotA");
            // B's single track log fills column 1, and its second track log and tent columns are
            // padded empty.
            Row(t, 2, "Track Log 1 - Scout", "ScoutB0", "Track Log 2 - Scout", "", "Tent 2 - Variety", "", "End", "EndSeedLotB");
        }

        [Fact]
        public void PollinatorReportPadsIsolationDistancesAndWritesBeeColumns()
        {
            var t = Build("Pollinator Report");

            // A has established hectares of 14.5, isolation distances of 200 and 201, and bee
            // totals of 23, 21 and 22 from the 10n+k values in Rec.
            Row(t, 1, "Seed Lot", "SeedLotA", "Established Hectares", "14.5", "Isolation Distance 1", "200", "Isolation Distance 2", "201",
                "Leafcutter Bees - Date", "LeafA", "Leafcutter Bees - Total", "23", "Pollinator Placement - Honey Bees - Total", "21",
                "Pollinator Removal - Honey Bees - First Date", "HR1A", "Pollinator Removal - Honey Bees - Total", "22");
            // B's second isolation distance is padded empty, and its removal total is 12.
            Row(t, 2, "Seed Lot", "SeedLotB", "Isolation Distance 1", "100", "Isolation Distance 2", "", "Leafcutter Bees - Date", "LeafB",
                "Pollinator Placement - Honey Bees - First Date", "HP1B", "Pollinator Removal - Honey Bees - Third Date", "HR3B", "Pollinator Removal - Honey Bees - Total", "12");
        }

        [Fact]
        public void SeasonReviewPadsIsolationsAndPesticideProducts()
        {
            var t = Build("Season Review");

            // The yield of 2.46912 is shown as "2.469", Flower % Female is 42 (40+2) and Bloom %
            // Male is 62.
            Row(t, 1, "Isolation Distance 2", "201", "Total - Nitrogen", "23", "Split Plant Date Female", "FemalePlantDateA", "Pesticide 1 - Type", "TypeA0",
                "Pesticide 2 - Name", "NameA1", "Flower % Female", "42", "Bloom % Male", "62", "Parent Line Trim Male - Bays %", "32",
                "Pollinator Placement - Leafcutter Bees - Date", "LeafA", "Pollinator Placement - Honey Bees - First Date", "HP1A",
                "Gross Yield Estimate", "2.469", "Gross Seed Weight Measurement", "4.500");
            // B's second isolation and second product are empty, and the Boron total is 26 (25+1).
            Row(t, 2, "Isolation Distance 1", "100", "Isolation Distance 2", "", "Total - Boron", "26", "Pesticide 1 - Name", "NameB0", "Pesticide 2 - Type", "",
                "Pesticide 2 - Name", "", "Emergence Date", "EmergenceDateB", "Color Change %", "31", "Harvest Date", "HarvestDateB", "Gross Seed Weight Estimate", "3.000");
        }

        [Fact]
        public void FloweringReportPadsFertilizersAndIsolationsAndComputesRates()
        {
            var t = Build("Flowering Report");
            var a = Rec("A", 2);

            // Scouts are joined with "; ". The Sclerotinia counts come through as one
            // comma-holding cell.
            Row(t, 1, "Scout(s)", "ScoutA0; ScoutA1", "Female Bay Width", "120", "Male Bay Width", "40", "Female % Hectares", Num(a.PlantingConfiguration.HectarePercentFemale),
                "N-P-K-S-B 1", "NPKSBA0", "N-P-K-S-B 2", "NPKSBA1", "Soil Test - Boron", "17", "Seeding Depth (cm)", "SeedingDepthA",
                "Female Seeding Rate", "1.350", "Male Seeding Rate", "0.600", "Target Stand", "TargetStandA", "Volunteer Counts - Width of Blank (cm)", "20",
                "Total Volunteers", Num(a.TotalVolunteers), "Sclerotinia Count(s)", "4,6,2", "Isolation Distance 2", "201");
            // B's second fertilizer and second isolation cells are empty.
            Row(t, 2, "Scout(s)", "ScoutB0", "N-P-K-S-B 1", "NPKSBB0", "N-P-K-S-B 2", "", "Total - Nitrogen", "22", "Female Seeding Rate", "2.600",
                "Male Seeding Rate", "1.100", "Sclerotinia Count(s)", "4,6,1", "Isolation Distance 1", "100", "Isolation Distance 2", "");
        }

        [Fact]
        public void PlantingReportPadsGroupsAndHidesLastCanolaCropFromClients()
        {
            var t = Build("Planting Report");
            var a = Rec("A", 2);

            // Rotations here are "year:crop" with no spaces. The last canola year is five years
            // back for A, and soil nitrogen is 13.
            Row(t, 1, "Crop Rotation 1", Year + ":CropA0", "Crop Rotation 2", (Year - 1) + ":CropA1", "Last Canola Crop Year", (Year - 5).ToString(),
                "Isolation Distance 2", "201", "Soil Test - Nitrogen", "13", "Pesticide 2 - Date", "DateA", "Pesticide 2 - Name", "NameA1",
                "Seedbed Conditions", "TypeBedA", "Moisture Conditions", "TypeMoistA", "Average Plants Female", Num(a.AverageFemalePlants),
                "Volunteer Counts - Number Counted", "9", "Total Volunteers", Num(a.TotalVolunteers));
            // B's last canola year is four years back.
            Row(t, 2, "Crop Rotation 2", "", "Last Canola Crop Year", (Year - 4).ToString(), "Isolation Distance 2", "", "Total - Nitrogen", "22",
                "Pesticide 1 - Name", "NameB0", "Pesticide 2 - Date", "", "Seeding Date", "SeedingDateB", "First Water Date", "FirstWaterDateB");

            // The client form drops the last canola column but keeps the rest of the row in line.
            var client = Build("Planting Report", true);
            Assert.DoesNotContain("Last Canola Crop Year", client[0]);
            Row(client, 2, "Crop Rotation 1", Year + ":CropB0", "Isolation Distance 1", "100", "Total Volunteers", Num(Rec("B", 1).TotalVolunteers));
        }

        [Fact]
        public void CertificationReportListsRotationsOfTheLastSixYears()
        {
            var t = Build("Certification");

            // Checked by position as well as by name: header index 19 holds the oldest of the six
            // rotation years.
            Assert.Equal("Crop Rotation - " + (Year - 5), t[0][19]);
            // A has no rotation two years back, so that column is empty.
            Row(t, 1, "Planted Hectares", "20", "Latitude", "54.5", "Created By", "CreatedByA", "Parent Lot Number Male", "ParentLotNumMaleA",
                "Crop Rotation - " + Year, "CropA0", "Crop Rotation - " + (Year - 1), "CropA1", "Crop Rotation - " + (Year - 2), "",
                "Seed Delivered Female (kg)", "32.000", "Seed Returned Male (kg)", "2.000");
            Row(t, 2, "Crop Rotation - " + Year, "CropB0", "Crop Rotation - " + (Year - 1), "", "Seed Delivered Male (kg)", "13.000");
        }

        [Fact]
        public void IsolationReportWritesFiveCellsPerIsolation()
        {
            var t = Build("Isolation");

            // The second isolation's field size is 6 (5+1) and its distance is 201.
            Row(t, 1, "Contracted Hectares", "42", "Isolation 1 - Production Type", "ProductionTypeA0", "Isolation 2 - Crop Type", "CropTypeA1",
                "Isolation 2 - Field Size (ha)", "6", "Isolation 2 - Distance (m)", "201", "Isolation 2 - Trait", "TraitA1");
            // B's second isolation cells are all empty.
            Row(t, 2, "Isolation 1 - Trait", "TraitB0", "Isolation 1 - Distance (m)", "100", "Isolation 2 - Production Type", "", "Isolation 2 - Trait", "");
        }

        [Fact]
        public void PesticideApplicationReportWritesSixCellsPerProduct()
        {
            var t = Build("Pesticide Application");

            // The pesticide's own water rate and delivery repeat under each product. Product 2 has
            // an application rate of 2.5.
            Row(t, 1, "Pesticide 1 - Date", "DateA", "Pesticide 1 - Name", "NameA0", "Pesticide 2 - Application Rate", "2.5", "Pesticide 2 - Water Rate", "42",
                "Pesticide 2 - Type", "TypeA1", "Pesticide 2 - Delivery", "DeliveryA");
            // B's established hectares are 13.5 (12.5+1), and its second product is empty.
            Row(t, 2, "Established Hectares", "13.5", "Pesticide 1 - Name", "NameB0", "Pesticide 1 - Delivery", "DeliveryB", "Pesticide 2 - Date", "", "Pesticide 2 - Delivery", "");
        }

        [Fact]
        public void PlantingConfigurationReportWritesTheConfiguration()
        {
            var t = Build("Planting Configuration");
            var b = Rec("B", 1);

            // A's female row count is 6 (4+2).
            Row(t, 1, "Type", "ConfigA", "Row Spacing (cm)", "20", "Row Count Female", "6", "Row Count Male", "2", "Drill Opener", "DrillOpenerA");
            // The hectare percentages come from the configuration's own properties through Num.
            Row(t, 2, "Parent Line Code Male", "ParentLineCodeMaleB", "Row Count Female", "5", "Female % Hectares", Num(b.PlantingConfiguration.HectarePercentFemale),
                "Male % Hectares", Num(b.PlantingConfiguration.HectarePercentMale), "Drill Opener", "DrillOpenerB");
        }

        [Fact]
        public void RogueingReportSplitsVisitsByParentAndLocation()
        {
            var t = Build("Rogueing");
            var b = Rec("B", 1);

            // Female 2 is index 2 and Male 2 is index 3 of A's alternating list. The second
            // in-isolation volunteer (index 3) has a count of 8.
            Row(t, 1, "Crop Stage Male", "CropStageMaleA", "Rogueing OT Female 1 - Date Observed", "OTA0", "Rogueing OT Female 2 - Date Observed", "OTA2",
                "Rogueing OT Female 2 - Other OT", "5", "Rogueing OT Male 2 - Distance", "13", "Rogueing OT Male 2 - Fertile OT", "3",
                "Rogueing Volunteer In Field 2 - Date Observed", "DateObservedA2", "Rogueing Volunteer In Isolation 2 - Volunteer Count", "8",
                "Rogueing Weed In Field 2 - Weed Observed", "WeedObservedA2", "Rogueing Weed In Isolation 2 - Removal Complete Date", "RemovalCompleteDateA3");
            // Purity and plant count are computed with RogueingOTModel on B itself. The trailing
            // spaces in those headers are part of the names.
            Row(t, 2, "Rogueing OT Female Genetic Purity % ", Num(new RogueingOTModel("Female", b).GeneticPurity), "Rogueing OT Female Plant Count ", Num(new RogueingOTModel("Female", b).PlantCount),
                "Rogueing OT Female 2 - Date Observed", "", "Rogueing OT Male Genetic Purity % ", Num(new RogueingOTModel("Male", b).GeneticPurity),
                "Rogueing OT Male 1 - Date Observed", "OTB1", "Rogueing OT Male 2 - Other OT", "", "Rogueing Volunteer In Field 1 - HT Volunteer Canola", "HTVolunteerCanolaB0",
                "Rogueing Volunteer In Isolation 1 - Date Observed", "DateObservedB1", "Rogueing Volunteer In Isolation 2 - Removal Complete Date", "",
                "Rogueing Weed In Field 1 - Crop Stage", "CropStageB0", "Rogueing Weed In Isolation 1 - Removal Complete Date", "RemovalCompleteDateB1",
                "Rogueing Weed In Isolation 2 - Removal Complete Date", "");
        }

        [Fact]
        public void UnknownReportNameThrows()
        {
            // The name must match exactly, so lowercase "weekly report" is refused. Assert.Throws
            // needs exactly Exception, not a subclass.
            var ex = Assert.Throws<Exception>(() => SelteZoDataReportFactory.MakeReport("weekly report", new List<RecordDisplayItem>(), false, null));
            Assert.Equal("Unknown report type.", ex.Message);
        }
    }
}
