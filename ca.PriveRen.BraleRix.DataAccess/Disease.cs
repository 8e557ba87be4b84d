/*
 * Typed disease entry tied to an optional report and an optional Value; both key fields are
 * nullable.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Disease
    {
        public int Id { get; set; }
        public string type { get; set; }
        public Nullable<int> value_Id { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
        public virtual Value Value { get; set; }
    }
}
