/*
 * Drawing line entity attached to an optional report; xys is stored as a single string.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class DrawingLine
    {
        public int Id { get; set; }
        public Nullable<int> c { get; set; }
        public Nullable<int> w { get; set; }
        public string xys { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
