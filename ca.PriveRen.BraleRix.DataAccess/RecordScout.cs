/*
 * Links a scout to a seed lot by pairing Scout_Id with a SeedLotId Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class RecordScout
    {
        /// <summary>
        /// The class has no Id of its own, so these two values are its only scalar data.
        /// </summary>
        public int Scout_Id { get; set; }
        public System.Guid SeedLotId { get; set; }
    
        public virtual Scout Scout { get; set; }
    }
}
