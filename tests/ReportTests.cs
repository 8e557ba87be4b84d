using System;
using System.Collections.Generic;
using ca.PriveRen.BraleRix.BusinessLogic;
using ca.PriveRen.BraleRix.Common;
using Xunit;

namespace ca.PriveRen.BraleRix.Tests
{
    public class ReportTests
    {
        static string[] Lines(string csv)
        {
            return csv.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void WeeklyReportWritesOneRowPerRecordUnderItsHeaders()
        {
            var records = new List<RecordDisplayItem>
            {
                new RecordDisplayItem { Variety = "V1", SeedLot = "L1", GrowerName = "Grower A", EstablishedHectares = 12.5, SeedingDate = "2026-05-01", ParentLineCodeFemale = "F1", CropStageFemale = "Bolting", CropStageMale = "Flower", GrossYieldEstimate = 1.23456, Actions = "none", Comments = "ok" },
                new RecordDisplayItem { Variety = "V2", SeedLot = "L2", GrowerName = "Grower B", EstablishedHectares = 3, Comments = "a, b" },
            };

            var lines = Lines(SelteZoDataReportFactory.MakeReport("Weekly Report", records, false, null).buildReport());

            Assert.Equal(3, lines.Length);
            Assert.Equal("Variety,Seed Lot,Grower Name,Established Hectares,Seeding Date,Parent Line Code Female,Crop Stage Female,Crop Stage Male,Gross Yield Estimate,Actions,Comments", lines[0]);
            Assert.Equal("V1,L1,Grower A,12.5,2026-05-01,F1,Bolting,Flower,1.235,none,ok", lines[1]);
            Assert.Equal("V2,L2,Grower B,3,,,,,,,\"a, b\"", lines[2]);
        }
    }
}
