/*
 * Stores one pesticide application that belongs to a report, with its own set of products. The
 * constructor starts Products as an empty set, so products can be added without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Pesticide
    {
        public Pesticide()
        {
            this.Products = new HashSet<Product>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// The date is plain text, so nothing here checks its format.
        /// </summary>
        public string date { get; set; }
        public Nullable<double> waterRate { get; set; }
        public string delivery { get; set; }
        public Nullable<int> Report_Id { get; set; }
    
        public virtual Report Report { get; set; }
        public virtual ICollection<Product> Products { get; set; }
    }
}
