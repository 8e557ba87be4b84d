/*
 * Guid-keyed herbicide drift observation tied to a seed lot, with updateFields for copying one
 * observation's values onto another.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public class HerbicideDrift: IListItem, IDBUpdateable<HerbicideDrift>
    {
        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public string ApplicationDate { get; set; }
        public string HerbicideName { get; set; }
        public string MaleAffected { get; set; }
        public string FemaleAffected { get; set; }
        public double? TotalBaysAffected { get; set; }
        public double? MoralityAffectedAreas { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime HistoryDate { get; set; }

        /// <summary>
        /// Copies every field except Id from hd, so the target keeps its own identity; a null hd
        /// throws NullReferenceException.
        /// </summary>
        public void updateFields(HerbicideDrift hd)
        {
            this.ApplicationDate = hd.ApplicationDate;
            this.HerbicideName = hd.HerbicideName;
            this.MaleAffected = hd.MaleAffected;
            this.FemaleAffected = hd.FemaleAffected;
            this.TotalBaysAffected = hd.TotalBaysAffected;
            this.MoralityAffectedAreas = hd.MoralityAffectedAreas;
            this.HistoryDate = hd.HistoryDate;
            this.SeedLotId = hd.SeedLotId;
        }
    }
}
