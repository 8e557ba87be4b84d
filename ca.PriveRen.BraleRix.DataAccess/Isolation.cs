/*
 * Isolation entity for a report, describing production and crop type, field size and trait, with a
 * set of points.
 */
using System;
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Isolation
    {
        public Isolation()
        {
            // Empty set, so points can be added to a new isolation at once.
            this.Points = new HashSet<Point>();
        }
    
        public int Id { get; set; }
        public bool confirmed { get; set; }
        public string productionType { get; set; }
        public string cropType { get; set; }
        public Nullable<int> fieldSizeHA { get; set; }
        public string trait { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual ICollection<Point> Points { get; set; }
        public virtual Report Report { get; set; }
    }
}
