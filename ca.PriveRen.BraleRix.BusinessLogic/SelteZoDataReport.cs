/*
 * Abstract base for reports that keeps the record list and a client flag for subclasses, whose
 * buildReport turns them into a string.
 */
using ca.PriveRen.BraleRix.Common;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using ca.PriveRen.BraleRix.Common.Helpers;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public abstract class SelteZoDataReport
    {


        /// <summary>
        /// A custom numeric format; for example, 0.5 becomes 0.500.
        /// </summary>
        protected const string FORMAT_3DECIMAL = "0.000";
        protected List<RecordDisplayItem> records;
        protected bool isClient;

        public abstract String buildReport();

        public SelteZoDataReport(List<RecordDisplayItem> records, bool isClient)
        {
            this.records = records;
            this.isClient = isClient;
        }
    }
}
