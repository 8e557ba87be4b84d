/*
 * Named category entity grouping reports; the constructor leaves Reports as an empty set rather
 * than null.
 */
using System.Collections.Generic;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class Category
    {
        public Category()
        {
            this.Reports = new HashSet<Report>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<Report> Reports { get; set; }
    }
}
