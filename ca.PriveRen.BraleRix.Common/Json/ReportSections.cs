/*
 * Defines the small section types that Report nests, each a set of settable properties with no
 * behaviour. Several pairs share the same shape but stay separate types: Physical and Mailing,
 * Weed and PreWeed, FParentLineTrim and MParentLineTrim. A change to one type of a pair leaves its
 * twin untouched.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.Common.Json
{
    /// <summary>
    /// Keyed by an int Id, unlike the Guid ids of the report and its list items.
    /// </summary>
    public class Category
    {
        public int Id { get; set; }
        public string name { get; set; }
    }

    public class Client
    {
        public int Id { get; set; }
        public string userId { get; set; }
        public string UserName { get; set; }
        public DateTime createdDate { get; set; }
        /// <summary>
        /// A plain DateTime, so a client that was never deleted still holds a value,
        /// DateTime.MinValue when unset. isDeleted is what separates the two cases.
        /// </summary>
        public DateTime deletedDate { get; set; }
        public bool isDeleted { get; set; }
    }

    public class Scout
    {
        public int Id { get; set; }
        public string deviceId { get; set; }
        public string name { get; set; }
        public DateTime createdDate { get; set; }
        /// <summary>
        /// Likewise a plain DateTime, holding DateTime.MinValue when never set.
        /// </summary>
        public DateTime inActiveDate { get; set; }
    }

    public class Contact
    {
        public string email { get; set; }
        public string phone { get; set; }
        public string mobile { get; set; }
        public string bbpin { get; set; }
        /// <summary>
        /// The address and both of its parts are reference types that stay null unless assigned.
        /// </summary>
        public Address address { get; set; }
    }

    public class Address
    {
        public Physical physical { get; set; }
        public Mailing mailing { get; set; }
    }

    public class Physical
    {
        public string street { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        public string postal { get; set; }
    }

    /// <summary>
    /// Same four fields as Physical, kept as its own type so that editing one type leaves the other
    /// as it is.
    /// </summary>
    public class Mailing
    {
        public string street { get; set; }
        public string city { get; set; }
        public string province { get; set; }
        public string postal { get; set; }
    }

    // Reads back as DataAccess.Hectar.
    public class Hectars
    {
        public double? contractedHA { get; set; }
        public double? plantedHA { get; set; }
        public double? establishedHA { get; set; }
    }

    public class Rotation
    {
        public string type { get; set; }
        public int? year { get; set; }
    }

    public class LastCanolaCrop
    {
        public string trait { get; set; }
        public int? year { get; set; }
    }

    public class Isolation
    {
        public bool confirmed { get; set; }
        public string cropType { get; set; }
        /// <summary>
        /// An int, unlike the double fields of Hectars, so fractional sizes can't be held here.
        /// </summary>
        public int? fieldSizeHA { get; set; }
        /// <summary>
        /// Isolation points are a list of Point, each with optional coordinates, unlike TrackLog,
        /// which keeps its points in one string.
        /// </summary>
        public List<Point> points { get; set; }
        public string productionType { get; set; }
        public string trait { get; set; }
    }

    public class Point
    {
        public double? latitude { get; set; }
        public double? longitude { get; set; }
    }

    public class Soil
    {
        public double? boron { get; set; }
        public double? nitrogen { get; set; }
        /// <summary>
        /// Holds one extra soil value as a type name and an optional number, beside the fixed
        /// nutrient fields.
        /// </summary>
        public Other other { get; set; }
        public double? phosphorus { get; set; }
        public double? potassium { get; set; }
        public double? sulphur { get; set; }
    }

    public class Other
    {
        public string type { get; set; }
        public double? value { get; set; }
    }

    public class Fertilizer
    {
        public string date { get; set; }
        public string method { get; set; }
        /// <summary>
        /// One text field for the whole blend, with no split into separate numbers.
        /// </summary>
        public string npksb { get; set; }
    }

    public class Pesticide
    {
        public string date { get; set; }
        public string delivery { get; set; }
        public double? waterRate { get; set; }
        /// <summary>
        /// Each application can list several products, each with its own optional rate.
        /// </summary>
        public List<Product> products { get; set; }
    }

    public class Product
    {
        public double? applicationRate { get; set; }
        public string type { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// All counts and the spacing are nullable, so any of them can be left out.
    /// </summary>
    public class PlantConfiguration
    {
        public int? bRowCount { get; set; }
        public int? fRowCount { get; set; }
        public int? mRowCount { get; set; }
        public double? rowSpacingCM { get; set; }
        public string type { get; set; }
    }

    public class SplitPlantDate
    {
        /// <summary>
        /// Two date strings under the one-letter names f and m; like other report dates, they are
        /// text.
        /// </summary>
        public string f { get; set; }
        public string m { get; set; }
    }

    // Reads back as DataAccess.SeedBedCondition.
    public class SeedBedConditions
    {
        public string comments { get; set; }
        public string type { get; set; }
    }

    // Reads back as DataAccess.MoistureCondition.
    public class MoistureConditions
    {
        public string comments { get; set; }
        public string type { get; set; }
    }

    public class Stand
    {
        public string target { get; set; }
        public string fCountPerM2 { get; set; }
        public string mCountPerM2 { get; set; }
    }

    public class Weed
    {
        public string frequency { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Same shape as Weed but a separate type, so Report's preWeeds and weeds lists stay distinct.
    /// </summary>
    public class PreWeed
    {
        public string frequency { get; set; }
        public string type { get; set; }
    }

    public class Insect
    {
        public string type { get; set; }
        /// <summary>
        /// A single string, whereas Disease carries a full Values object for each entry.
        /// </summary>
        public string value { get; set; }
    }

    public class Disease
    {
        public string type { get; set; }
        public Values value { get; set; }
    }

    // Reads back as DataAccess.Value.
    public class Values
    {
        /// <summary>
        /// Every field is text, counts included, so nothing here is parsed or range-checked.
        /// </summary>
        public string counts { get; set; }
        public string dateChecked { get; set; }
        public string frequency { get; set; }
        public string lowDrainage { get; set; }
        public string machineryArea { get; set; }
        public string maleBaysWalked { get; set; }
        public string observed { get; set; }
        public string observedInCanopyInField { get; set; }
        public string observedInCanopyOutside { get; set; }
        public string overThreshold { get; set; }
        public string within30Entrance { get; set; }
    }

    // Reads back as DataAccess.VolunteerCount.
    public class VolunteerCounts
    {
        public int? count { get; set; }
        public string date { get; set; }
        public int? distanceM { get; set; }
    }

    public class FParentLineTrim
    {
        public string date { get; set; }
        public string intensity { get; set; }
        public double? baysPercent { get; set; }
    }

    /// <summary>
    /// Same fields as FParentLineTrim; baysPercent is a nullable double with no range enforced.
    /// </summary>
    public class MParentLineTrim
    {
        public string date { get; set; }
        public string intensity { get; set; }
        public double? baysPercent { get; set; }
    }

    /// <summary>
    /// A single record, separate from the RogueingOT, RogueingVolunteerCanola and RogueingWeed
    /// lists on Report.
    /// </summary>
    public class Rogueing
    {
        public string date { get; set; }
        public double? distanceM { get; set; }
        public int? otRemovedCount { get; set; }
    }

    public class PollinatorPlacement
    {
        public Honey honey { get; set; }
        public Leafcutter leafcutter { get; set; }
    }

    /// <summary>
    /// Removal tracks honey only, while placement also holds a Leafcutter entry.
    /// </summary>
    public class PollinatorRemoval
    {
        public Honey honey { get; set; }
    }

    /// <summary>
    /// Up to three dates as text, plus an optional total.
    /// </summary>
    public class Honey
    {
        public string firstDate { get; set; }
        public string secondDate { get; set; }
        public string thirdDate { get; set; }
        public int? total { get; set; }
    }

    public class Leafcutter
    {
        public string date { get; set; }
        public int? total { get; set; }
    }

    public class GrossSeedWeight
    {
        public double? estimate { get; set; }
        public double? measurement { get; set; }
        public double? scale { get; set; }
    }

    public class Bin
    {
        /// <summary>
        /// A plain bool, so an unset value reads as false.
        /// </summary>
        public bool labelled { get; set; }
        public double? latitude { get; set; }
        public double? longitude { get; set; }
    }

    public class DrawingLine
    {
        public int? c { get; set; }
        public int? w { get; set; }
        public string xys { get; set; }
    }

    public class Placemark
    {
        public double? latitude { get; set; }
        public double? longitude { get; set; }
        public string title { get; set; }
    }

    public class TrackLog
    {
        public string date { get; set; }
        public string scout { get; set; }
        /// <summary>
        /// The whole point series travels as one string, and scout is a name, not a Scout object.
        /// </summary>
        public string points { get; set; }
    }
}
