/*
 * Stores one coordinate pair that belongs to an isolation record. Either value may be null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Point
    {
        public int Id { get; set; }
        public Nullable<double> latitude { get; set; }
        public Nullable<double> longitude { get; set; }
        /// <summary>
        /// Isolation_Id holds the key of the owning record, and Isolation is the matching
        /// reference.
        /// </summary>
        public Nullable<int> Isolation_Id { get; set; }
    
        public virtual Isolation Isolation { get; set; }
    }
}
