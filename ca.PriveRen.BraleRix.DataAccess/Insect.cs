/*
 * Insect entry: a type and a value string attached to an optional report.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Insect
    {
        public int Id { get; set; }
        public string type { get; set; }
        public string value { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
