/*
 * Turns a report name into the matching SelteZoDataReport subclass, built from the given records.
 * Most report types receive only the records and isClient. The columns list goes only to the
 * customer report, and an unlisted name throws.
 */
namespace ca.PriveRen.BraleRix.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using ca.PriveRen.BraleRix.Common;

    public class SelteZoDataReportFactory
    {
        public static SelteZoDataReport MakeReport(string reportName, List<RecordDisplayItem> records, bool isClient, List<ColumnModel> columns)
        {
            // Names are matched exactly, so a difference in case or spacing falls through to the
            // throw.
            switch (reportName)
            {
                case "Customer Report":
                    // This case ignores isClient and passes true for both of its flags.
                    return new CustomerReport(records, true, true, columns);
                case "Weekly Report":
                    return new WeeklyReport(records, isClient);
                case "Pollinator Report":
                    return new PollinatorReport(records, isClient);
                case "Season Review":
                    return new SeasonReviewReport(records, isClient);
                case "Flowering Report":
                    return new FloweringReport(records, isClient);
                case "Planting Report":
                    return new PlantingReport(records, isClient);
                case "Certification":
                    return new CertificationReport(records, isClient);
                case "Isolation":
                    return new IsolationReport(records, isClient);
                case "Pesticide Application":
                    return new PesticideApplicationReport(records, isClient);
                case "Planting Configuration":
                    return new PlantingConfigurationReport(records, isClient);
                case "Rogueing":
                    return new RogueingReport(records, isClient);
            }
            // Any name not matched above, including null, reaches this throw, so callers must pass
            // one of the listed names.
            throw new Exception("Unknown report type.");
        }
    }
}
