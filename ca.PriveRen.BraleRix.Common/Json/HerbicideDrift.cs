/*
 * Carries one herbicide drift record in camel-cased JSON shape, filled field by field from the
 * DataAccess entity.
 */
using System;

namespace ca.PriveRen.BraleRix.Common.Json
{
    public class HerbicideDrift : DataAccess.IListItem
    {
        public HerbicideDrift()
        {
        }

        /// <summary>
        /// entity must not be null, since its members are read without a check; recordId is never
        /// used.
        /// </summary>
        public HerbicideDrift(DataAccess.HerbicideDrift entity, int recordId)
        {
            Id = entity.Id;
            SeedLotId = entity.SeedLotId;
            HistoryDate = entity.HistoryDate;
            applicationDate = entity.ApplicationDate;
            herbicideName = entity.HerbicideName;
            maleAffected = entity.MaleAffected;
            femaleAffected = entity.FemaleAffected;
            totalBaysAffected = entity.TotalBaysAffected;
            moralityAffectedAreas = entity.MoralityAffectedAreas;
        }

        public Guid Id { get; set; }
        public Guid SeedLotId { get; set; }
        public DateTime HistoryDate { get; set; }
        public string applicationDate { get; set; }
        public string herbicideName { get; set; }
        public string maleAffected { get; set; }
        public string femaleAffected { get; set; }
        /// <summary>
        /// Both numeric fields stay nullable, so an unrecorded value travels as null rather than 0.
        /// </summary>
        public double? totalBaysAffected { get; set; }
        public double? moralityAffectedAreas { get; set; }
    }
}
