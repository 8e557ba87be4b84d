/*
 * Defines JSON payload shapes: ServicePostData wraps a posted list of reports, and JsonError
 * carries an exception's details as strings.
 */
using ca.PriveRen.BraleRix.DataAccess;
using System.Collections.Generic;


namespace ca.PriveRen.BraleRix.BusinessLogic
{
    /// <summary>
    /// A simple un-wrapper class to help with the JSON serializtion
    /// </summary>
    public class ServicePostData
    {
        public List<Report> reports { get; set; }
    }

    public class JsonError
    {
        /// <summary>
        /// All four fields start empty, so a new JsonError serializes with no null values.
        /// </summary>
        public JsonError()
        {
            jsonError = "";
            jsonSource = "";
            jsonStackTrace = "";
            jsonInnerException = "";
        }

        public string jsonError { get; set; }
        public string jsonSource { get; set; }
        public string jsonStackTrace { get; set; }
        public string jsonInnerException { get; set; }
    }
}
