/*
 * Turns the base report's record items into CSV text about pollinator placement and removal for
 * each seed lot. buildReport walks the records once and writes the header row only while handling
 * the first record, taking column titles from that record's display names. Every record then adds
 * one cell per column. Isolation distances get a variable number of columns, sized by the record
 * with the most isolations, so all rows have the same width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class PollinatorReport : SelteZoDataReport
    {
        public PollinatorReport(List<RecordDisplayItem> records, Boolean isClient)
            : base(records, isClient)
        {
        }

        public override string buildReport()
        {

            CSVBuilder builder = new CSVBuilder();
            // Counts processed records only so that the header block runs for the first record
            // alone; with an empty list no header is written and the builder's text is returned
            // with nothing added.
            int i = 0;
            foreach(RecordDisplayItem item in records)
            {
                if (i == 0)
                {
                    // Header order here must match the AddData order below column for column;
                    // changing one side without the other shifts every later cell under the wrong
                    // title.
                    builder.AddHeader(item.GetDisplayName(r => r.SeedLot));
                    builder.AddHeader(item.GetDisplayName(r => r.GrowerName));
                    builder.AddHeader(item.GetDisplayName(r => r.Variety));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLineCodeFemale));
                    builder.AddHeader(item.GetDisplayName(r => r.ParentLineCodeMale));
                    builder.AddHeader(item.GetDisplayName(r => r.EstablishedHectares));
                    // One header per isolation slot, sized by the largest Isolations count across
                    // all records rather than this first one: with records holding 1 and 3
                    // isolations, this writes Isolation Distance 1 to 3.
                    for (int k = 0; k < records.Max(r => r.Isolations.Count()); k++)
                    {
                        builder.AddHeader("Isolation Distance " + (k + 1));
                    }
                    builder.AddHeader(item.GetDisplayName(r => r.LeafCutterPlacement) + " - " + item.LeafCutterPlacement.GetDisplayName(r => r.Date));
                    builder.AddHeader(item.GetDisplayName(r => r.LeafCutterPlacement) + " - " + item.LeafCutterPlacement.GetDisplayName(r => r.Total));

                    builder.AddHeader("Pollinator Placement - " + item.GetDisplayName(r => r.HoneyPlacement) + " - " + item.HoneyPlacement.GetDisplayName(r => r.FirstDate));
                    builder.AddHeader("Pollinator Placement - " + item.GetDisplayName(r => r.HoneyPlacement) + " - " + item.HoneyPlacement.GetDisplayName(r => r.SecondDate));
                    builder.AddHeader("Pollinator Placement - " + item.GetDisplayName(r => r.HoneyPlacement) + " - " + item.HoneyPlacement.GetDisplayName(r => r.ThirdDate));
                    builder.AddHeader("Pollinator Placement - " + item.GetDisplayName(r => r.HoneyPlacement) + " - " + item.HoneyPlacement.GetDisplayName(r => r.Total));

                    builder.AddHeader("Pollinator Removal - " + item.GetDisplayName(r => r.HoneyRemoval) + " - " + item.HoneyRemoval.GetDisplayName(r => r.FirstDate));
                    builder.AddHeader("Pollinator Removal - " + item.GetDisplayName(r => r.HoneyRemoval) + " - " + item.HoneyRemoval.GetDisplayName(r => r.SecondDate));
                    builder.AddHeader("Pollinator Removal - " + item.GetDisplayName(r => r.HoneyRemoval) + " - " + item.HoneyRemoval.GetDisplayName(r => r.ThirdDate));
                    builder.AddHeader("Pollinator Removal - " + item.GetDisplayName(r => r.HoneyRemoval) + " - " + item.HoneyRemoval.GetDisplayName(r => r.Total));
                }

                builder.AddData(item.SeedLot);
                builder.AddData(item.GrowerName);
                builder.AddData(item.Variety);
                builder.AddData(item.ParentLineCodeFemale);
                builder.AddData(item.ParentLineCodeMale);
                builder.AddData(item.EstablishedHectares);
                // Uses the same maximum as the header loop so each row fills every isolation
                // column; in the 1-and-3 example the first record writes its one distance followed
                // by two empty cells.
                for (int j = 0; j < records.Max(r => r.Isolations.Count()); j++)
                {
                    if (j >= item.Isolations.Count())
                    {
                        builder.AddData("");
                    }
                    else
                    {
                        double? distance = item.Isolations[j].Distance;
                        // A null distance is written as 0 rather than left blank, so an empty cell
                        // marks a slot the record lacks while 0 marks a slot that exists with no
                        // value.
                        builder.AddData(distance != null ? distance.GetValueOrDefault() : 0);
                    }
                }

                builder.AddData(item.LeafCutterPlacement.Date);
                builder.AddData(item.LeafCutterPlacement.Total);

                builder.AddData(item.HoneyPlacement.FirstDate);
                builder.AddData(item.HoneyPlacement.SecondDate);
                builder.AddData(item.HoneyPlacement.ThirdDate);
                builder.AddData(item.HoneyPlacement.Total);

                builder.AddData(item.HoneyRemoval.FirstDate);
                builder.AddData(item.HoneyRemoval.SecondDate);
                builder.AddData(item.HoneyRemoval.ThirdDate);
                builder.AddData(item.HoneyRemoval.Total);

                // Called once per record, after all of its cells.
                builder.NewData();
                
                i++;
            }

            return builder.ToString();
        }
    }
}
