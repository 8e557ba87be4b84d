/*
 * Fertilizer application entry for an optional report; date, method and npksb are kept as plain
 * strings.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Fertilizer
    {
        public int Id { get; set; }
        public string date { get; set; }
        public string method { get; set; }
        public string npksb { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
