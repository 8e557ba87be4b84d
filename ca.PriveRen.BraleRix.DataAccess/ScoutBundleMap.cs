/*
 * Stores one membership row that joins a bundle to a scout by their integer keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class ScoutBundleMap
    {
        public int Id { get; set; }
        public int bundleId { get; set; }
        /// <summary>
        /// Nothing here stops the same pair from being stored twice.
        /// </summary>
        public int scoutId { get; set; }
    
        public virtual ScoutBundle ScoutBundle { get; set; }
        public virtual Scout Scout { get; set; }
    }
}
