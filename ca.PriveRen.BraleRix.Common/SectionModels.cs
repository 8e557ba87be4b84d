/*
 * Sub-models for the sections of a seed-lot record, from contacts, rotations and isolations
 * through planting layout, inputs, pests and diseases, mostly plain property bags. A few compute
 * values on read and store nothing: PlantConfigurationModel turns row counts and spacing into bay
 * widths, which RecordDisplayItem uses to convert walked distances into sampled areas, and into
 * area shares; InsectModel picks a scouting unit from the insect type; DiseaseModel turns
 * Sclerotinia stop counts into a percent. NumberList.Parse is the shared reader for the
 * comma-separated count strings here and in RecordDisplayItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace ca.PriveRen.BraleRix.Common
{
    public class ContactModel
    {
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Cell { get; set; }
        public string BBPin { get; set; }
        /// <summary>
        /// Two separate addresses, each its own AddressModel; nothing here copies one to the other.
        /// </summary>
        public AddressModel PhysicalAddress { get; set; }
        public AddressModel MailingAddress { get; set; }
    }

    public class AddressModel
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string Province { get; set; }
        public string Postal { get; set; }
    }

    public class RotationModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Year")]
        public int? Year { get; set; }
        [Display(Name = "Crop Type")]
        public string CropType { get; set; }
    }

    public class IsolationModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Confirmed")]
        public bool Confirmed { get; set; }
        [Display(Name = "Production Type")]
        public string ProductionType { get; set; }
        [Display(Name = "Crop Type")]
        public string CropType { get; set; }
        [Display(Name = "Field Size (ha)")]
        public int? FieldSize { get; set; }
        [Display(Name = "Trait")]
        public string Trait { get; set; }
        [Display(Name = "Distance (m)")]
        public double? Distance { get; set; }
    }

    public class WeedModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Frequency")]
        public string Frequency { get; set; }
    }

    public class PlantConfigurationModel
    {
        [Display(Name = "Type")]
        public string Type { get; set; }
        /// <summary>
        /// Centimetres; every derived width is a row count times this, so a spacing of 0 makes all
        /// widths 0 and both percentages 0.
        /// </summary>
        [Display(Name = "Row Spacing (cm)")]
        public double RowSpacing { get; set; }
        /// <summary>
        /// These three counts and RowSpacing are the only inputs to every derived value below.
        /// </summary>
        [Display(Name = "Row Count Female")]
        public int RowCountFemale { get; set; }
        [Display(Name = "Row Count Male")]
        public int RowCountMale { get; set; }
        [Display(Name = "Row Count Blank")]
        public int RowCountBlank { get; set; }

        // Width of a female bay in cm: female row count × row spacing.
        [Display(Name = "Female Bay Width (cm)")]
        public double FemaleRowWidth { get { return RowCountFemale * RowSpacing; } }

        // Width of a male bay in cm: male row count × row spacing.
        [Display(Name = "Male Bay Width (cm)")]
        public double MaleRowWidth { get { return RowCountMale * RowSpacing; } }

        // Width of the blank strip in cm: blank row count × row spacing.
        [Display(Name = "Width of Blank (cm)")]
        public double BlankRowWidth { get { return RowCountBlank * RowSpacing; } }

        // Share of the field in female rows: female width / (female + male + blank width) × 100.
        [Display(Name = "Female % Hectares")]
        public double HectarePercentFemale { get { return PercentOfWidth(FemaleRowWidth); } }

        // Share of the field in male rows: male width / (female + male + blank width) × 100.
        [Display(Name = "Male % Hectares")]
        public double HectarePercentMale { get { return PercentOfWidth(MaleRowWidth); } }

        // Unit of the stand counts and plant averages shown with this configuration.
        public string Unit { get { return "plants/m2"; } }

        /// <summary>
        /// Example: 4 female, 2 male and 1 blank row at 20 cm give widths 80, 40 and 20, total 140;
        /// female is 80 / 140 × 100 = 57.14 and male 28.57. The blank share is not exposed, so the
        /// two percentages add to under 100 whenever there are blank rows.
        /// </summary>
        private double PercentOfWidth(double width)
        {
            double total = FemaleRowWidth + MaleRowWidth + BlankRowWidth;
            // No rows or zero spacing makes the total 0, and the share is 0 instead of NaN from 0
            // / 0.
            return total > 0 ? Math.Round(width / total * 100, 2) : 0;
        }
    }

    public class ConditionsModel
    {
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Comments")]
        public string Comments { get; set; }
    }

    public class VolunteerModel
    {
        [Display(Name = "Date")]
        public string Date { get; set; }
        /// <summary>
        /// Whole metres; RecordDisplayItem.TotalVolunteers multiplies it by BlankRowWidth for the
        /// sampled area.
        /// </summary>
        [Display(Name = "Distance (m)")]
        public int Distance { get; set; }
        [Display(Name = "Number Counted")]
        public int NumberCounted { get; set; }
    }

    public class ParentLineTrimModel
    {
        [Display(Name = "Date")]
        public string Date { get; set; }
        [Display(Name = "Bays %")]
        public double BaysPercent { get; set; }
        [Display(Name = "Intensity")]
        public string Intensity { get; set; }
        public bool IsClient { get; set; }
    }

    public class RogueingModel
    {
        [Display(Name = "Date")]
        public string Date { get; set; }
        /// <summary>
        /// Metres walked along female bays; NumberOfOTRemovedPerHA turns it into hectares with
        /// FemaleRowWidth.
        /// </summary>
        [Display(Name = "Distance (m)")]
        public double Distance { get; set; }
        [Display(Name = "OT Removed Count")]
        public int OTRemovedCount { get; set; }
        public bool IsClient { get; set; }
    }

    public class HoneyModel
    {
        [Display(Name = "First Date")]
        public string FirstDate { get; set; }
        [Display(Name = "Second Date")]
        public string SecondDate { get; set; }
        [Display(Name = "Third Date")]
        public string ThirdDate { get; set; }
        [Display(Name = "Total")]
        public int Total { get; set; }
    }

    public class LeafCutterModel
    {
        [Display(Name = "Date")]
        public string Date { get; set; }
        [Display(Name = "Total")]
        public int Total { get; set; }
    }

    public class BinModel
    {
        [Display(Name = "Labelled")]
        public bool Labelled { get; set; }
        /// <summary>
        /// Nullable, unlike the record's own Latitude and Longitude, so an unplaced bin keeps null.
        /// </summary>
        [Display(Name = "Latitude")]
        public double? Latitude { get; set; }
        [Display(Name = "Longitude")]
        public double? Longitude { get; set; }
    }

    public class GrossSeedWeightModel
    {
        [Display(Name = "Gross Seed Weight Scale")]
        public double? Scale { get; set; }
        [Display(Name = "Gross Seed Weight Measurement")]
        public double? Measurement { get; set; }
        [Display(Name = "Gross Seed Weight Estimate")]
        public double? Estimate { get; set; }
    }

    public class FertilizerModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Application Date")]
        public string ApplicationDate { get; set; }
        [Display(Name = "Method")]
        public string Method { get; set; }
        /// <summary>
        /// Kept as one string; nothing here splits it into separate nutrient values.
        /// </summary>
        [Display(Name = "N-P-K-S-B")]
        public string NPKSB { get; set; }
    }

    /// <summary>
    /// RecordDisplayItem holds two of these, SoilTestResults and SoilNutrientTotals; every nutrient
    /// is nullable so blanks stay null.
    /// </summary>
    public class SoilModel
    {
        public string Title { get; set; }
        [Display(Name = "Nitrogen")]
        public double? Nitrogen { get; set; }
        [Display(Name = "Phosphorus")]
        public double? Phosphorus { get; set; }
        [Display(Name = "Potassium")]
        public double? Potassium { get; set; }
        [Display(Name = "Sulphur")]
        public double? Sulphur { get; set; }
        [Display(Name = "Boron")]
        public double? Boron { get; set; }
        [Display(Name = "Other")]
        public OtherModel Other { get; set; }
    }

    public class OtherModel
    {
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Value")]
        public double? Value { get; set; }
    }

    public class PesticideModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Date")]
        public string Date { get; set; }
        [Display(Name = "Delivery")]
        public string Delivery { get; set; }
        [Display(Name = "Water Rate")]
        public double? WaterRate { get; set; }
        /// <summary>
        /// No default, so this stays null until assigned.
        /// </summary>
        public List<ProductModel> Products { get; set; }
    }

    public class ProductModel
    {
        public int Id { get; set; }
        [Display(Name = "Name")]
        public string Name { get; set; }
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Application Rate")]
        public double? ApplicationRate { get; set; }
    }

    public class InsectModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Type")]
        public string Type { get; set; }
        /// <summary>
        /// Text, read in the unit that Unit derives from Type.
        /// </summary>
        [Display(Name = "Value")]
        public string Value { get; set; }

        // Unit the Value of this insect Type is scouted in: % defoliation for flea beetles, per 10 sweeps for
        // sweep-netted pests (lygus, weevils), otherwise a count per m2.
        [Display(Name = "Unit")]
        public string Unit
        {
            get
            {
                // A null Type becomes empty text, matches no keyword and falls through to per m2;
                // lowercasing makes every match case-insensitive.
                string type = (Type ?? "").ToLowerInvariant();
                // Checked first, so a type naming both a flea beetle and a weevil gets %
                // defoliation; e.g. "Crucifer Flea Beetle" gives % defoliation.
                if (type.Contains("flea"))
                {
                    return "% defoliation";
                }
                // Substring match: "Lygus Bug" gives per 10 sweeps, while "Diamondback Moth"
                // matches neither keyword and gets per m2.
                if (type.Contains("lygus") || type.Contains("weevil"))
                {
                    return "per 10 sweeps";
                }
                return "per m2";
            }
        }
    }

    public class DiseaseModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Type")]
        public string Type { get; set; }
        [Display(Name = "Date Checked")]
        public string DateChecked { get; set; }
        /// <summary>
        /// Comma-separated infected-plant counts, one per stop, parsed by NumberList.Parse.
        /// </summary>
        [Display(Name = "Counts")]
        public string Counts { get; set; }
        [Display(Name = "Frequency")]
        public string Frequency { get; set; }
        public string LowDrainage { get; set; }
        public string MachineryArea { get; set; }
        public string MaleBaysWalked { get; set; }
        public string Observed { get; set; }
        public string ObservedInCanopyInField { get; set; }
        public string ObservedInCanopyOutside { get; set; }
        [Display(Name = "Over Threshold")]
        public string OverThreshold { get; set; }
        public string Within30Entrance { get; set; }

        // For Sclerotinia: infected plants in the comma-separated Counts, each out of a 20-plant stop, as a percent.
        [Display(Name = "% Sclerotinia Affected Plants")]
        public double? PercentSclerotiniaAffected
        {
            get
            {
                // Whole-string, case-insensitive match called on the literal, so a null Type
                // returns null without throwing, and "Sclerotinia Stem Rot" also returns null.
                if (!"Sclerotinia".Equals(Type, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                List<double> counts = NumberList.Parse(Counts);
                // Example: "2,0,5" sums to 7 over 3 stops × 20 = 60 plants, giving 7 / 60 × 100 =
                // 11.67. Counts with no numbers give null rather than dividing by zero.
                return counts.Count == 0 ? (double?)null : Math.Round(counts.Sum() / (counts.Count * 20.0) * 100, 2);
            }
        }
    }

    public class TrackLogModel
    {
        public int Id { get; set; }
        public int RecordId { get; set; }
        public string SeedLot { get; set; }
        [Display(Name = "Date")]
        public string Date { get; set; }
        [Display(Name = "Scout")]
        public string Scout { get; set; }
        public string Points { get; set; }
    }

    /// <summary>
    /// Internal to this assembly; the shared parser behind RecordDisplayItem's stand-count averages
    /// and DiseaseModel's Sclerotinia percent.
    /// </summary>
    internal static class NumberList
    {
        // The numbers in a comma-separated text such as "12,15,9"; parts that are not numbers are skipped.
        public static List<double> Parse(string text)
        {
            var numbers = new List<double>();
            // Null text is split as empty, so the result is an empty list rather than null; empty
            // parts such as those from ",," fail to parse and are skipped.
            foreach (string part in (text ?? "").Split(','))
            {
                double value;
                // Invariant culture makes "12.5" read as twelve and a half on any machine; since
                // commas split the parts, "12,5" becomes the two numbers 12 and 5. Example: "12,
                // x,,9" gives [12, 9].
                if (double.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    numbers.Add(value);
                }
            }
            // A fresh list on every call; callers test Count to detect no numbers.
            return numbers;
        }
    }
}
