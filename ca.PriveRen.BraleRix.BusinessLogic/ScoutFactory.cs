/*
 * Reads and writes scouts and named scout bundles through the data context that the base factory
 * exposes as DB. Each public static method creates its own ScoutFactory and disposes its DB when
 * the using block ends, then returns list items, a flag, an id or the count from a save. Writing
 * methods pass false to the constructor, and lookups use the parameterless one. A bundle is a
 * ScoutBundle row plus ScoutBundleMap rows that link scout ids to it. Saving a bundle replaces its
 * mappings, and deactivating a scout removes that scout's mappings.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Transactions;
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.DataAccess;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
	public class ScoutFactory : BaseFactory
	{
		public ScoutFactory() { }

		public ScoutFactory(bool readOnly) : base(readOnly) { }

		/// <summary>
		/// Builds the list page model from two separate queries: scouts filtered by the inactive
		/// flag, and every bundle. It also records which filter was used.
		/// </summary>
		public static ScoutListModel GetScoutListModel(bool inactiveOnly = false)
		{
			var retModel = new ScoutListModel();
            var scouts = ScoutFactory.GetScouts(inactiveOnly);
            retModel.ScoutList.AddRange(scouts.ToList());

            var scoutBundles = ScoutFactory.GetScoutBundles();
            retModel.ScoutBundles.AddRange(scoutBundles.ToList());

            retModel.Inactive = inactiveOnly;

			return retModel;
		}

		public static List<ScoutListItem> GetScouts(bool inactiveOnly = false)
		{
			var sf = new ScoutFactory();
			List<ScoutListItem> retVal = null;

            using (sf.DB)
			{
                // Lists only scouts with no Report_Id whose isInactive equals the flag, sorted by
                // name. The projection runs inside the query, so only the three listed columns
                // come back.
                retVal = sf.DB.Scouts.Where(s => s.Report_Id == null && s.isInactive == inactiveOnly)
									.OrderBy(s => s.name)
									.Select(s => new ScoutListItem()
										{
											Id = s.Id,
											DeviceId = s.deviceId,
											Name = s.name
										}
									).ToList();

			}

			return retVal;
		}

		public static ScoutListItem GetScout(int scoutId)
		{
			var sf = new ScoutFactory();
			ScoutListItem retVal = null;

			using (sf.DB)
			{
				// This lookup has no Report_Id filter, so any scout id resolves. It returns null
				// when the id is unknown.
				retVal = sf.DB.Scouts.Where(s => s.Id == scoutId)
									.Select(s => new ScoutListItem()
										{
											Id = s.Id,
											DeviceId = s.deviceId,
											Name = s.name
										}
									).FirstOrDefault();

			}

			return retVal;
		}

        /// <summary>
        /// Get the scout name by deviceId
        /// </summary>
        public static string GetScoutName(string deviceId, DataAccess.BraleRixEntities DB = null)
        {
            string scoutName = "";
            // A context passed in by the caller is reused and left for the caller to dispose.
            // Otherwise a factory context is created and disposed here.
            if (DB == null)
            {
                ScoutFactory sf = new ScoutFactory();
                using (sf.DB)
                {
                    scoutName = sf.DB.Scouts.Where(s => s.deviceId == deviceId)
                                        .Select(s => s.name)
                                        .FirstOrDefault();
                }
            }
            else
            {
                scoutName = DB.Scouts.Where(s => s.deviceId == deviceId)
                                    .Select(s => s.name)
                                    .FirstOrDefault();
            }
            // An unknown device gives an empty string rather than null, so callers can display or
            // compare the result directly.
            if (scoutName == null)
            {
                scoutName = "";
            }

            return scoutName;
        }

        public static bool ScoutExists(string name)
		{
			var retVal = false;
			var sf = new ScoutFactory();

			using (sf.DB)
			{
				// True when any scout, active or inactive, has this name.
				retVal = sf.DB.Scouts.Where(s => s.name == name)
											.FirstOrDefault() != null;
			}

			return retVal;
		}

        public static bool IsScoutActiveByDevice(string deviceId)
        {
            var retVal = false;
            var sf = new ScoutFactory();

            using (sf.DB)
            {
                // True only when a scout with this device id has isInactive set to false.
                retVal = sf.DB.Scouts.Where(s => s.deviceId == deviceId && s.isInactive == false)
                                            .FirstOrDefault() != null;
            }

            return retVal;
        }

 		public static bool ScoutExistsByDevice(string deviceId)
		{
			var retVal = false;
			var sf = new ScoutFactory();

			using (sf.DB)
			{
				retVal = sf.DB.Scouts.Where(s => s.deviceId == deviceId)
											.FirstOrDefault() != null;
			}

			return retVal;
		}

		/// <summary>
		/// A null scoutId creates a new scout. Otherwise the scout with that id and no Report_Id is
		/// loaded, and its device id and name are overwritten. Returns the count from SaveChanges.
		/// </summary>
		public static int SaveScout(Int32? scoutId, string deviceId, string name)
		{
			var retVal = 0;
			var sf = new ScoutFactory(false);
			DataAccess.Scout scout = null;
			bool isNew = false;

			using (sf.DB)
			{
				if (scoutId.HasValue)
				{
					// GetScoutForUpdate returns null for an unknown id or for a scout with a
					// Report_Id, so the id must name an updatable scout.
					scout = sf.GetScoutForUpdate(scoutId.Value);
				}
				else
				{
					isNew = true;
					scout = new DataAccess.Scout();
                    scout.createdDate = DateTime.UtcNow;
                    // SqlDateTime.MinValue marks a scout that has never been deactivated. It stays
                    // within the SQL datetime range, which DateTime.MinValue lies below.
                    scout.inActiveDate = SqlDateTime.MinValue.Value;
				}
				
				scout.deviceId = deviceId;
				scout.name = name;

				if (isNew)
					sf.DB.Scouts.Add(scout);

				retVal = sf.SaveChanges();
			}

			return retVal;
		}

        /// <summary>
        /// Activate a scout 
        /// </summary>
        /// <param name="scoutId">Scout being activated</param>
        public static int Activate(int scoutId)
        {
            var retVal = 0;
            var sf = new ScoutFactory(false);
            DataAccess.Scout scout = null;

            using (sf.DB)
            {
                scout = sf.GetScoutForUpdate(scoutId);
                
                // An unknown id saves nothing and returns 0. Resetting inActiveDate to
                // SqlDateTime.MinValue matches how new scouts start.
                if (scout != null)
                {
                    scout.isInactive = false;
                    scout.inActiveDate = SqlDateTime.MinValue.Value;

				    retVal = sf.SaveChanges();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Deactivate a Scout
        /// </summary>
        /// <param name="scoutId">Scout being deactivated</param>
		public static int Deactivate(int scoutId)
		{
			var retVal = 0;
			var sf = new ScoutFactory(false);
			DataAccess.Scout scout = null;

			using (sf.DB)
			{
				scout = sf.GetScoutForUpdate(scoutId);
				
				if (scout != null)
				{
					scout.isInactive = true;
					scout.inActiveDate = DateTime.UtcNow;

					retVal = sf.SaveChanges();
				}
				// Mappings are removed only when the save reported changes. RemoveScoutFromBundles
				// opens its own writable context, so those deletes commit in a separate save from
				// the deactivation.
				if (retVal > 0)
				{
					// If we are deactivating this scout we need to remove it from any bundles it is a part of
					RemoveScoutFromBundles(scoutId);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Excludes scouts with a Report_Id, so none of the update methods ever load them. Returns
		/// null when nothing matches.
		/// </summary>
		private DataAccess.Scout GetScoutForUpdate(int scoutId)
		{
			return this.DB.Scouts.Where(s => s.Id == scoutId && s.Report_Id == null).FirstOrDefault();
		}

        public static List<ScoutBundleListItem> GetScoutBundles()
        {
            var sf = new ScoutFactory();
            List<ScoutBundleListItem> retList = null;
            
            using (sf.DB)
            {
                // Groups maps by bundle name in the database, then ToList brings the groups into
                // memory so ordering and string Aggregate run in LINQ to Objects. Bundles with no
                // maps never appear. ScoutIds keeps group order while Scouts is sorted by name:
                // maps to scouts 7 "Bea" and 2 "Al" give ScoutIds "7,2" and Scouts "Al, Bea".
                retList = sf.DB.ScoutBundleMaps.GroupBy(sbm => sbm.ScoutBundle.name)
                                               .Select(sbmgroup => sbmgroup)
                                               .ToList()
                                               .OrderBy(q => q.Key)
                                               .Select(q => new ScoutBundleListItem()
                                               {
                                                   Id = q.Select(m => m.bundleId).First(),
                                                   Name = q.Key,
                                                   ScoutIds = q.Select(m => m.scoutId.ToString()).Aggregate((current, next) => current + "," + next),
                                                   Scouts = q.OrderBy(m => m.Scout.name).Select(m => m.Scout.name).Aggregate((current, next) => current + ", " + next)
                                               }).ToList();

            }


            return retList;
        }

        public static ScoutBundleListItem GetBundle(int id)
        {
            var sf = new ScoutFactory();
            ScoutBundleListItem bundle = null;

            using (sf.DB)
            {
                // Builds the same shape for one bundle, except Id is left at its default and names
                // keep mapping order. Returns null when the bundle has no maps.
                bundle = sf.DB.ScoutBundleMaps.Where(sbm => sbm.bundleId == id)
                    .GroupBy(sbm => sbm.ScoutBundle.name)
                    .Select(sbmgroup => sbmgroup).ToList().Select(q => new ScoutBundleListItem()
                    {
                        Name = q.Key,
                        ScoutIds = q.Select(m => m.scoutId.ToString()).Aggregate((current, next) => current + "," + next),
                        Scouts = q.Select(m => m.Scout.name).Aggregate((current, next) => current + ", " + next)
                    }).FirstOrDefault();

            }
            return bundle;
        }

        /// <summary>
        /// Exact name lookup that returns -1 when no bundle has the name.
        /// </summary>
        public static int GetBundleId(string name)
        {
            var sf = new ScoutFactory(false);
            using (sf.DB)
            {
                var bundle = sf.DB.ScoutBundles.Where(sb => sb.name == name).FirstOrDefault();
                if (bundle != null)
                {
                    return bundle.Id;
                }
            }

            return -1;
        }

        /// <summary>
        /// Saves the bundle row first, then adds one map per entry in scoutIds and saves again.
        /// Returns the count from the second save only.
        /// </summary>
        public static int SaveBundle(int? bundleId, string name, List<int> scoutIds)
        {
            var retVal = 0;
            var sf = new ScoutFactory(false);
            DataAccess.ScoutBundle bundle = null;
            bool isNew = false;

            using (sf.DB)
            {
                if (bundleId != null)
                {
                    // Updating
                    bundle = sf.GetBundleForUpdate((int)bundleId);
                    // Old mappings are deleted and saved before the new set is added, so the list
                    // passed in fully replaces the bundle's membership.
                    sf.DeleteBundleMappings((int)bundleId);
                }
                else
                {
                    // Creating new
                    isNew = true;
                    bundle = new ScoutBundle();
                    bundle.createdDate = System.DateTime.UtcNow;
                }
                bundle.lastModifiedDate = System.DateTime.UtcNow;
                bundle.name = name;
                if (isNew)
                {
                    sf.DB.ScoutBundles.Add(bundle);
                }

                retVal = sf.SaveChanges();

                // Get the bundle id if we just added it
                if (isNew)
                {
                    // GetBundleId runs in its own context. The maps below take their bundleId from
                    // bundle.Id, not from this result.
                    bundleId = GetBundleId(name);
                }

                foreach (var scoutId in scoutIds)
                {
                    sf.DB.ScoutBundleMaps.Add(new ScoutBundleMap()
                    {
                        bundleId = bundle.Id,
                        scoutId = scoutId
                    });
                }
                retVal = sf.SaveChanges();

            }

            return retVal;
        }

        public static int DeleteBundle(int id)
        {
            var sf = new ScoutFactory(false);
            // Mappings are deleted and saved through sf.DB before the using block. The bundle row
            // is then removed in the same context, which is disposed when the block ends.
            sf.DeleteBundleMappings(id);

            var retVal = 0;
            using (sf.DB)
            {
                var bundle = sf.DB.ScoutBundles.Where(sb => sb.Id == id).FirstOrDefault();
                sf.DB.ScoutBundles.Remove(bundle);
                retVal = sf.DB.SaveChanges();
            }
            return retVal;
            
        }

        /// <summary>
        /// Delete all ScoutBundleMaps for the specified scoutId
        /// </summary>
        /// <param name="id">The scoutId</param>
        public static void RemoveScoutFromBundles(int id)
        {
            ScoutFactory sf = new ScoutFactory(false);

            using (sf.DB)
            {
                // Deletes the scout's mappings across all bundles in a single save.
                foreach(var map in sf.DB.ScoutBundleMaps.Where(sbm => sbm.scoutId == id))
                {
                    sf.DB.ScoutBundleMaps.Remove(map);
                }

                sf.DB.SaveChanges();
            }
        }

        public static bool BundleNameExists(string name)
        {
            // GetBundleId returns -1 for a missing name, so only a positive id counts as the name
            // being taken.
            return GetBundleId(name) > 0;
       }

        public static bool IsScoutInBundle(int scoutId)
        {
            var sf = new ScoutFactory();
            var isScoutInBundle = true;

            using (sf.DB)
            {
                // True when at least one mapping references the scout.
                isScoutInBundle = sf.DB.ScoutBundleMaps.Where(sbm => sbm.scoutId == scoutId).FirstOrDefault() == null ? false : true;
            }

            return isScoutInBundle;
        }

        private DataAccess.ScoutBundle GetBundleForUpdate(int bundleId)
        {
            return this.DB.ScoutBundles.Where(sb => sb.Id == bundleId).FirstOrDefault();
        }

        private void DeleteBundleMappings(int bundleId)
        {
            // Removes every map for the bundle and saves at once through the factory's
            // SaveChanges. SaveBundle and DeleteBundle both depend on this save happening before
            // their own.
            foreach(var sbm in this.DB.ScoutBundleMaps.Where(sb => sb.bundleId == bundleId))
            {
                this.DB.ScoutBundleMaps.Remove(sbm);
            }
            this.SaveChanges();
        }
    }
}
