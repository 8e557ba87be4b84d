/*
 * Stores a titled map point for a report. Latitude and longitude are nullable, so a placemark can
 * exist without coordinates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Placemark
    {
        public int Id { get; set; }
        public Nullable<double> latitude { get; set; }
        public Nullable<double> longitude { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Report_Id is the key of the report this placemark belongs to, and Report is the matching
        /// reference.
        /// </summary>
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
    }
}
