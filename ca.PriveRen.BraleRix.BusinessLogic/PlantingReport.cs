/*
 * Turns a list of RecordDisplayItem into CSV text: a header row is built once, from the first
 * record's display names, and every record then becomes one data row. Repeating groups (crop
 * rotations, isolation distances and pesticide products) are widened to the largest count found
 * across all records. Shorter records are padded with empty cells so every row has the same number
 * of columns. Some columns appear only when isClient is false or when the ProductName app setting
 * equals "FRIDA". Any change to the header block must be mirrored in the data block, in the same
 * order and with the same conditions, or cells will sit under the wrong headings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// CSV export of planting details; the records and isClient it reads are inherited, since
    /// neither is declared here.
    /// </summary>
    public class PlantingReport: SelteZoDataReport
    {
        /// <summary>
        /// Hands both arguments to the base constructor; nothing else is set up, so buildReport
        /// depends entirely on the base's stored values.
        /// </summary>
        public PlantingReport(List<RecordDisplayItem> records, bool isClient) : base(records, isClient) { 
        }

        /// <summary>
        /// With an empty list the loop body never runs, so no header and no data are added before
        /// ToString is called.
        /// </summary>
        public override string buildReport()
        {
            CSVBuilder csvBuilder = new CSVBuilder();
            int recordCount = 0;
            foreach(RecordDisplayItem record in records){
                // The header is written only on the first pass, and its labels come from the first
                // record's display names.
                if (recordCount == 0)
                {
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedLot));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.GrowerName));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.Variety));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.ParentLineCodeFemale));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.ContractedHectares));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.PlantedHectares));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.EstablishedHectares));
                    
                    // Add crop rotation columns
                    int crop_count = records.Max(r => r.CropRotations.Count());
                    // crop_count is the maximum across all records, not this record's count:
                    // records with 2 and 4 rotations give headers "Crop Rotation 1" through "Crop
                    // Rotation 4".
                    for(int index = 0; index < crop_count; index++){
                        csvBuilder.AddHeader("Crop Rotation "+(index+1).ToString());
                    }
                    
                    // This client-dependent column must match the same isClient check in the data
                    // section.
                    if (!isClient)
                    {
                        // The label joins the LastCanolaCrop display name with its Year display
                        // name, so the column holds only the year.
                        csvBuilder.AddHeader(record.GetDisplayName(r => r.LastCanolaCrop)+" "+record.LastCanolaCrop.GetDisplayName(r => r.Year));
                    }
                    
                    // As with crop rotations, one column per isolation up to the largest count in
                    // any record.
                    int isolation_count = records.Max(r => r.Isolations.Count());
                    for(int index = 0; index < isolation_count; index++){
                        csvBuilder.AddHeader("Isolation Distance "+(index+1));
                    }

                    // Compared against the exact string; the identical test before the data cells
                    // keeps the four seed columns aligned.
                    if (ConfigurationManager.AppSettings["ProductName"] == "FRIDA")
                    {
                        csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedDeliveredFemale));
                        csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedReturnedFemale));
                        csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedDeliveredMale));
                        csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedReturnedMale));
                    }
                    
                    // Totals and soil tests share property names, so the "Total - " and "Soil Test
                    // - " prefixes keep the ten headings distinct.
                    csvBuilder.AddHeader("Total - "+record.SoilNutrientTotals.GetDisplayName(r => r.Nitrogen));
                    csvBuilder.AddHeader("Total - "+record.SoilNutrientTotals.GetDisplayName(r => r.Phosphorus));
                    csvBuilder.AddHeader("Total - "+record.SoilNutrientTotals.GetDisplayName(r => r.Potassium));
                    csvBuilder.AddHeader("Total - "+record.SoilNutrientTotals.GetDisplayName(r => r.Sulphur));
                    csvBuilder.AddHeader("Total - "+record.SoilNutrientTotals.GetDisplayName(r => r.Boron));
                    csvBuilder.AddHeader("Soil Test - "+record.SoilTestResults.GetDisplayName(r => r.Nitrogen));
                    csvBuilder.AddHeader("Soil Test - "+record.SoilTestResults.GetDisplayName(r => r.Phosphorus));
                    csvBuilder.AddHeader("Soil Test - "+record.SoilTestResults.GetDisplayName(r => r.Potassium));
                    csvBuilder.AddHeader("Soil Test - "+record.SoilTestResults.GetDisplayName(r => r.Sulphur));
                    csvBuilder.AddHeader("Soil Test - "+record.SoilTestResults.GetDisplayName(r => r.Boron));
                    
                    // The empty PesticideModel and ProductModel exist only to supply display names
                    // for the pesticide headings.
                    string formatString = "Pesticide {0} - {1}";
                    PesticideModel pesticide = new PesticideModel();
                    ProductModel product = new ProductModel();
                    // Columns come in Date/Name pairs per product, not per pesticide. The count is
                    // the maximum over records of products summed across all their pesticides.
                    // Example: a record with two pesticides of 1 and 2 products needs 3 pairs,
                    // numbered from 1.
                    for(int index = 1; index <= records.Select(r=>r.Pesticides.Sum(p=>p.Products.Count())).Max();index++){
                        csvBuilder.AddHeader(String.Format(formatString, index.ToString(), pesticide.GetDisplayName(p => p.Date)));
                        csvBuilder.AddHeader(String.Format(formatString, index.ToString(), product.GetDisplayName(p => p.Name)));
                    }

                    csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedingDate));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedingDepth));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.SeedbedConditions));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.MoistureConditions));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.FemalePlantDate));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.MalePlantDate));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.TargetStand));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.EmergenceDate));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.AverageFemalePlants));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.AverageMalePlants));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.FirstWaterDate));
                    // VolunteerCounts spans two columns, date and number counted, both labelled
                    // with the parent's display name.
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.VolunteerCounts)+" - "+record.VolunteerCounts.GetDisplayName(r => r.Date));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.VolunteerCounts)+" - "+record.VolunteerCounts.GetDisplayName(r => r.NumberCounted));
                    csvBuilder.AddHeader(record.GetDisplayName(r => r.TotalVolunteers));
                }
                
                // Data cells follow the header order exactly, starting with the fixed descriptive
                // fields.
                csvBuilder.AddData(record.SeedLot);
                csvBuilder.AddData(record.GrowerName);
                csvBuilder.AddData(record.Variety);
                csvBuilder.AddData(record.ParentLineCodeFemale);
                csvBuilder.AddData(record.ContractedHectares, "");
                csvBuilder.AddData(record.PlantedHectares, "");
                csvBuilder.AddData(record.EstablishedHectares, "");
                
                // Add crop rotation data
                int total_crops = records.Max(r => r.CropRotations.Count());
                // Example: with a maximum of 4 and this record holding 2 rotations, two
                // "Year:CropType" cells are written, followed by two empty cells.
                for(int index = 0; index < total_crops; index++){
                    if (index < record.CropRotations.Count())
                    {
                        csvBuilder.AddData(record.CropRotations[index].Year+":"+record.CropRotations[index].CropType);
                    }
                    else
                    {
                        csvBuilder.AddData("");
                    }
                }
                if (!isClient)
                {
                    // A missing year gives an empty cell rather than text.
                    csvBuilder.AddData(record.LastCanolaCrop.Year.HasValue==false?"":record.LastCanolaCrop.Year.ToString());
                }

                int maxIsolations = records.Max(r => r.Isolations.Count());
                for(int index = 0; index < maxIsolations; index++){
                    if (index < record.Isolations.Count())
                    {
                        // A present isolation with a null Distance is written as 0. An isolation
                        // slot that this record lacks is left blank.
                        csvBuilder.AddData((record.Isolations[index].Distance ?? 0), "");
                    }
                    else
                    {
                        csvBuilder.AddData("");
                    }
                }

                if (ConfigurationManager.AppSettings["ProductName"] == "FRIDA")
                {
                    // Written only under the same ProductName test as the header block.
                    csvBuilder.AddData(record.SeedDeliveredFemale, ""); 
                    csvBuilder.AddData(record.SeedReturnedFemale, ""); 
                    csvBuilder.AddData(record.SeedDeliveredMale, ""); 
                    csvBuilder.AddData(record.SeedReturnedMale, "");
                }

                csvBuilder.AddData(record.SoilNutrientTotals.Nitrogen, "");
                csvBuilder.AddData(record.SoilNutrientTotals.Phosphorus, "");
                csvBuilder.AddData(record.SoilNutrientTotals.Potassium, "");
                csvBuilder.AddData(record.SoilNutrientTotals.Sulphur, "");
                csvBuilder.AddData(record.SoilNutrientTotals.Boron, "");
                csvBuilder.AddData(record.SoilTestResults.Nitrogen, "");
                csvBuilder.AddData(record.SoilTestResults.Phosphorus, "");
                csvBuilder.AddData(record.SoilTestResults.Potassium, "");
                csvBuilder.AddData(record.SoilTestResults.Sulphur, "");
                csvBuilder.AddData(record.SoilTestResults.Boron, "");
                
                int productCount = 0;
                // For each product, the parent pesticide's date is written before the product
                // name, so a pesticide with several products repeats its date. productCount tracks
                // how many pairs were written.
                for(int index = 0; index < record.Pesticides.Count();index++){
                    for (int productIndex = 0; productIndex < record.Pesticides[index].Products.Count();productIndex++){
                        csvBuilder.AddData(record.Pesticides[index].Date);
                        csvBuilder.AddData(record.Pesticides[index].Products[productIndex].Name);
                        productCount++;
                    }
                }
                // Pads from productCount up to the maximum pair count. Example: 1 product written
                // against a maximum of 3 adds 2 pairs of empty cells. AddData returns the builder,
                // which allows the chained call.
                for(int index = productCount; index < records.Select(r=>r.Pesticides.Sum(p=>p.Products.Count())).Max();index++){
                    csvBuilder.AddData("").AddData("");
                }

                csvBuilder.AddData(record.SeedingDate);
                csvBuilder.AddData(record.SeedingDepth);
                // The header used the SeedbedConditions display name, but the cell holds its Type,
                // and the same applies to MoistureConditions below.
                csvBuilder.AddData(record.SeedbedConditions.Type);
                csvBuilder.AddData(record.MoistureConditions.Type);
                csvBuilder.AddData(record.FemalePlantDate);
                csvBuilder.AddData(record.MalePlantDate);
                csvBuilder.AddData(record.TargetStand);
                csvBuilder.AddData(record.EmergenceDate);
                csvBuilder.AddData(record.AverageFemalePlants, "");
                csvBuilder.AddData(record.AverageMalePlants, "");
                csvBuilder.AddData(record.FirstWaterDate);
                // These two cells fill the two VolunteerCounts columns, date first.
                csvBuilder.AddData(record.VolunteerCounts.Date);
                csvBuilder.AddData(record.VolunteerCounts.NumberCounted);
                csvBuilder.AddData(record.TotalVolunteers, "");

                // NewData ends the row. Incrementing recordCount stops the header block from
                // running again.
                csvBuilder.NewData();
                ++recordCount;
            }
            return csvBuilder.ToString();
        }
    }
}
