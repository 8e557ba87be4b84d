using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.Common.Service
{
    // The payload sent to the device: the reports and a status such as "OK".
    public class GetData
    {
        public List<Json.Report> reports { get; set; }
        public string status { get; set; }
    }
}
