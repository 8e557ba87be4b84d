/*
 * Stores one product used in a pesticide application, with its name, type and rate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Product
    {
        public int Id { get; set; }
        public string name { get; set; }
        public Nullable<double> applicationRate { get; set; }
        public string type { get; set; }
        /// <summary>
        /// pesticide_id is a non-nullable int, so every product carries a pesticide key. It is 0
        /// until set.
        /// </summary>
        public int pesticide_id { get; set; }
    
        public virtual Pesticide Pesticide { get; set; }
    }
}
