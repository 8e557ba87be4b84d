/*
 * Typed optional numeric value linked to many Soil records; Soils starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Other
    {
        public Other()
        {
            this.Soils = new HashSet<Soil>();
        }
    
        public int Id { get; set; }
        public string type { get; set; }
        public Nullable<double> value { get; set; }
    
        public virtual ICollection<Soil> Soils { get; set; }
    }
}
