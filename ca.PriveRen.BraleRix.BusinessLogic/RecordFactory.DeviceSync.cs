/*
 * Moves scouting reports between the database and a device as JSON. The read path keeps the newest
 * report for each seed lot linked to the device's scout, drops archived reports and deleted
 * photos, and serializes the rest with an OK status. The write path deserializes posted reports
 * and fills in creator, category and client ids, a timestamp and any missing track-log scouts. It
 * then saves each report's child lists through helper classes and commits everything in one
 * transaction scope. It returns a text summary of insert errors and missing sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Transactions;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Json;
using ca.PriveRen.BraleRix.Common.Service;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
  public partial class RecordFactory : BaseFactory
  {
    #region Select data for Scout Activities to FR

    /// <summary>
    /// Returns scount activities for device id
    /// </summary>
    public static string GetRecordsForDeviceId(string deviceId)
    {
            List<DataAccess.Report> reportData = null;
            
            string result = "";
            var factory = new RecordFactory();
            using (factory.DB)
            {
              // Reports are grouped by seed lot and only the one with the latest createdDate is
              // kept per lot. The lot must appear in a RecordScouts row whose scout has the
              // trimmed deviceId, and that newest report must not be archived. An older unarchived
              // report never stands in for an archived newest one.
              reportData = factory.DB.Reports
              .GroupBy(r => r.seedLotId).Select(grpSL => 
              new {
                  grpSL.Key,
                  newest = grpSL.Where(r2 => r2.seedLotId == grpSL.Key)
                      .OrderByDescending(r2 => r2.createdDate).FirstOrDefault()
              })
              .Where(r => factory.DB.RecordScouts.Where(rs => rs.Scout.deviceId == deviceId.Trim()).Select(rs => rs.SeedLotId).Contains(r.Key)
              && !r.newest.isArchived).Select(lot => lot.newest).ToList();

                // When nothing matches, the result is an empty string rather than JSON with an
                // empty reports list.
                if (reportData.Count == 0)
                    return "";
                var getData = new GetData();
                List<Common.Json.Report> reports = JsonConverter.FormatReportForJson(reportData);                
                reports.ForEach(report =>
                {
                    // Photos flagged Deleted are filtered out after conversion, so they never
                    // reach the device.
                    report.photos = report.photos.Where(photo => !photo.Deleted).ToList();
                });
                getData.reports = reports;
                getData.status = "OK";
                result = JsonConverter.Serialize(getData);
            }

            return result;
    }

    public static string PostRecordsForDeviceId(string deviceId, string data)
    {
      var serviceData = JsonConverter.DeSerialize(data);
      var returnStatus = 0;      
      // This name is looked up once, with a null context argument, and is used only for track logs
      // that arrive without a scout.
      var scoutName = ScoutFactory.GetScoutName(deviceId, null);
      StringBuilder nullTents = new StringBuilder();
      StringBuilder nullHerbs = new StringBuilder();
      StringBuilder nullPhotos = new StringBuilder();
      var reportFactory = new RecordFactory(false);
      using (reportFactory.DB)
      {
        // A zero TimeSpan gives the scope no timeout, so a large upload is not cut off partway.
        using (var transaction = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(0)))
        {
          // Opening the connection explicitly inside the scope keeps every save below on that one
          // open connection.
          reportFactory.DB.Database.Connection.Open();

          foreach (var report in serviceData.reports)
          {
            report.createdBy = ScoutFactory.GetScoutName(deviceId, reportFactory.DB);

                        // workaround for missing category and client
                        report.category_Id = report.Category.Id;
                        // The ids are copied out first, and then the nested objects are cleared.
                        // This way Reports.Add stores only the ids and does not add Category and
                        // Client rows too.
                        report.client_Id = report.Client.Id;
                        report.Category = null;
                        report.Client = null;
                        // The server's UTC time replaces any device value; GetRecordsForDeviceId
                        // orders by this field to pick the newest report.
                        report.createdDate = System.DateTime.UtcNow;
                        foreach (var trackLog in report.TrackLogs)
                        {
                            if (String.IsNullOrEmpty(trackLog.scout))
                            {
                                trackLog.scout = scoutName;
                            }
                        }  

            RogueingOTListHelper.Save(report.RogueingOT, report, reportFactory.DB);
            RogueingVCListHelper.Save(report.RogueingVolunteerCanola, report, reportFactory.DB);
            RogueingWeedListHelper.Save(report.RogueingWeed, report, reportFactory.DB);
            // A missing section is not an error. The report still saves, and its seedLot plus a
            // comma is recorded for the summary.
            if (report.Tents != null)
            {
              TentListHelper.Save(report.Tents, report, reportFactory.DB);
            }
            else
              nullTents.AppendFormat("{0},", report.seedLot);
            if (report.HerbicideDrift != null)
            {
              // The single drift object is wrapped in a one-item list to fit the list helper.
              HerbicideDriftListHelper.Save(new List<DataAccess.HerbicideDrift>() { report.HerbicideDrift}, report, reportFactory.DB);
            }
            else
              nullHerbs.AppendFormat("{0},", report.seedLot);

            if (report.Photos != null)
            {
              PhotoListHelper.Save(report.Photos, report, reportFactory.DB);
            }
            else
              nullPhotos.AppendFormat("{0},", report.seedLot);

            reportFactory.DB.Reports.Add(report);                        
          }
          // All reports are saved in one call. If it throws, Complete is skipped and disposing the
          // scope rolls everything back.
          returnStatus = reportFactory.SaveChangesNonTransacted();
          transaction.Complete();
        }
      }
      StringBuilder result = new StringBuilder();
      // For example, a status of 3 with two tentless lots gives "A,B,". The trailing comma is
      // trimmed to produce "\nNull Tenting on report(s): A,B"; a clean upload returns an empty
      // string.
      if (returnStatus <= 0)
        result.AppendFormat("Error occurred on insert, error code: {0}", returnStatus);
      if(nullTents.Length != 0)
      result.AppendFormat("\nNull Tenting on report(s): {0}", nullTents.ToString().Substring(0, nullTents.Length -1));
                if (nullHerbs.Length != 0)
                    result.AppendFormat("\nNull Herbicide Drift on report(s): {0}", nullHerbs.ToString().Substring(0, nullHerbs.Length-1));
                if (nullPhotos.Length != 0)
                    result.AppendFormat("\nNull Photos on report(s): {0}", nullPhotos.ToString().Substring(0, nullPhotos.Length-1));
      return result.ToString();
    }

    #endregion    
  }
}
