/*
 * Builds the record list views by taking the newest report of each seed lot from the database,
 * then filtering and sorting those rows for the current user. It also loads a single report
 * together with its rogueing, tent and herbicide drift child records. The list helpers for these
 * child records are created on first use and kept in static fields, so every RecordFactory
 * instance shares them. Each static method creates its own factory and disposes that factory's DB
 * inside a using block, so all query results are built before the block ends.
 */
using ca.PriveRen.BraleRix.Common;
using ca.PriveRen.BraleRix.Common.Json;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Principal;
using System.Web.Mvc;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public partial class RecordFactory : BaseFactory
    {
        #region private attributes
        /// <summary>
        /// Each helper field starts null and is filled the first time its getter below reads it.
        /// After that, every instance reuses the same helper.
        /// </summary>
        private static RecordListHelper<RogueingOTListItem, RogueingOT, DataAccess.RogueingOT> _rogueingOTListHelper = null;
        private static RecordListHelper<RogueingVolunteerCanolaListItem, RogueingVolunteerCanola, DataAccess.RogueingVolunteerCanola> _rogueingVCListHelper = null;
        private static RecordListHelper<RogueingWeedListItem, RogueingWeed, DataAccess.RogueingWeed> _rogueingWeedListHelper = null;
        private static RecordListHelper<TentListItem, Tent, DataAccess.Tent> _tentListHelper = null;
        private static RecordListHelper<HerbicideDriftListItem, HerbicideDrift, DataAccess.HerbicideDrift> _herbicideDriftListHelper = null;
        private static RecordListHelper<PhotoListItem, Photo, DataAccess.Photo> _photoListHelper = null;
        #endregion

        #region constructors
        public RecordFactory() : base() { }
        /// <summary>
        /// The readOnly flag is passed unchanged to BaseFactory.
        /// </summary>
        public RecordFactory(bool readOnly) : base(readOnly) { }
        #endregion

        #region RecordListHelper getters
        /// <summary>
        /// On the first call the helper is created through RecordListHelperFactory. Later calls
        /// return that same cached object, and the five getters below follow the same pattern.
        /// </summary>
        public static RecordListHelper<RogueingOTListItem, RogueingOT, DataAccess.RogueingOT> RogueingOTListHelper
        {
            get
            {
                if (_rogueingOTListHelper == null)
                { _rogueingOTListHelper = RecordListHelperFactory.makeRogueingOTListHelper(); }
                return _rogueingOTListHelper;
            }
        }

        public static RecordListHelper<RogueingVolunteerCanolaListItem, RogueingVolunteerCanola, DataAccess.RogueingVolunteerCanola> RogueingVCListHelper
        {
            get
            {
                if (_rogueingVCListHelper == null)
                { _rogueingVCListHelper = RecordListHelperFactory.makeRogueingVCListHelper(); }
                return _rogueingVCListHelper;
            }
        }

        public static RecordListHelper<RogueingWeedListItem, RogueingWeed, DataAccess.RogueingWeed> RogueingWeedListHelper
        {
            get
            {
                if (_rogueingWeedListHelper == null)
                { _rogueingWeedListHelper = RecordListHelperFactory.makeRogueingWeedListHelper(); }
                return _rogueingWeedListHelper;
            }
        }

        public static RecordListHelper<TentListItem, Tent, DataAccess.Tent> TentListHelper
        {
            get
            {
                if (_tentListHelper == null)
                { _tentListHelper = RecordListHelperFactory.makeTentListHelper(); }
                return _tentListHelper;
            }
        }

        public static RecordListHelper<HerbicideDriftListItem, HerbicideDrift, DataAccess.HerbicideDrift> HerbicideDriftListHelper
        {
            get
            {
                if (_herbicideDriftListHelper == null)
                { _herbicideDriftListHelper = RecordListHelperFactory.makeHerbicideDriftListHelper(); }
                return _herbicideDriftListHelper;
            }
        }

        public static RecordListHelper<PhotoListItem, Photo, DataAccess.Photo> PhotoListHelper
        {
            get
            {
                if (_photoListHelper == null)
                { _photoListHelper = RecordListHelperFactory.makePhotoListHelper(); }
                return _photoListHelper;
            }
        }
        #endregion
        #region public static methods
        /// <summary>
        /// Sets the role flags from the principal and passes them to the model. The archived
        /// argument selects either archived lots or active lots, never a mix of both.
        /// </summary>
        public static RecordListModel GetRecords(System.Security.Principal.IPrincipal user, bool archived = false)
        {
            RecordListModel model = new RecordListModel();
            if (user.IsInRole("Admin"))
                model.IsAdmin = true;
            if (user.IsInRole("Client"))
                model.IsClient = true;
            model.Archived = archived;

            RecordFactory rf = new RecordFactory();
            // ToList must run inside this block, because the query is deferred and the context is
            // disposed when the block ends.
            using (rf.DB)
            {
                var QList = rf.LatestRecordList();
                // A user in the Client role only sees lots whose newest report names them as
                // client. This holds even when the same user is also in the Admin role.
                if (model.IsClient)
                    QList = QList.AsQueryable().Where(r => r.ClientName == user.Identity.Name);
                // The archive test uses the newest report's flag. A lot whose latest report is
                // archived is left out of the active list, even if its older reports are not
                // archived.
                QList = QList.AsQueryable().Where(r => r.IsArchived == archived);
                // Rows are sorted by variety, and then by seed lot within each variety.
                QList = QList.AsQueryable().OrderBy(r => r.Variety).ThenBy(r => r.SeedLot);
                model.RecordList.AddRange(QList.ToList()); 
            }
            // The dropdowns are loaded after the using block, because they come from other static
            // methods rather than this factory's DB.
            model.ddlClients = AccountFactory.GetClientsDropdownList(false);
            model.ddlCategories = GetCategoriesForDropdownList();
            return model;
        }

        /// <summary>
        /// Groups the reports by seedLotId and keeps the one with the latest createdDate in each
        /// group. For example, if lot 7 has reports 10 and 12 and report 12 was created later, lot
        /// 7 yields one item with RecordId 12.
        /// </summary>
        private IEnumerable<RecordListItem> LatestRecordList()
        {
            // create a list of records grouped by seedlot
            var qList = from gSL in DB.Reports.GroupBy(r => r.seedLotId)
                        select new
                        {
                            key = gSL.Key,
                            newest = gSL.OrderByDescending(r => r.createdDate).Where(r2 => r2.seedLotId == gSL.Key).FirstOrDefault()
                        };

            return qList.Select(lot => new RecordListItem
            {
                SeedLotId = lot.newest.seedLotId,
                ParentSeedLotId = lot.newest.parentSeedLotId,
                SeedLot = lot.newest.seedLot,
                CategoryName = lot.newest.Category == null ? "" : lot.newest.Category.name,
                ClientName = lot.newest.Client == null ? "" : lot.newest.Client.UserName,
                Variety = lot.newest.variety,
                RecordId = lot.newest.Id,
                IsArchived = lot.newest.isArchived,
                CreatedDate = lot.newest.createdDate,
                CreatedBy = lot.newest.createdBy
            });
        }

        /// <summary>
        /// Returns the report IDs of the newest report of each lot that is not archived. The list
        /// is empty when there are no such lots.
        /// </summary>
        public static List<int> GetActiveReportIds()
        {
            List<int> returnVal = null;
            RecordFactory rf = new RecordFactory();
            using (rf.DB)
            {
                returnVal = rf.LatestRecordList()
                              .Where(r => r.IsArchived == false)
                              .Select(r => r.RecordId).ToList();
            }
            return returnVal;
        }

        /// <summary>
        /// Finds the report by its Id, then fills its child collections through the shared list
        /// helpers.
        /// </summary>
        private DataAccess.Report GetDBRecord(int recordId, bool includeReferences = false)
        {
            DataAccess.Report record = null;
            if (includeReferences)
            {
                record = DB.Reports.Where(r => r.Id == recordId).FirstOrDefault();
            }
            else
            {
                record = DB.Reports.Where(r => r.Id == recordId).FirstOrDefault();
            }
            // Each helper receives this factory's DB, so the child rows are read through the same
            // context as the report.
            record.RogueingOT = RecordFactory.RogueingOTListHelper.GetDBRecords(record.Id, DB);
            record.RogueingVolunteerCanola = RecordFactory.RogueingVCListHelper.GetDBRecords(record.Id, DB);
            record.RogueingWeed = RecordFactory.RogueingWeedListHelper.GetDBRecords(record.Id, DB);
            record.Tents = RecordFactory.TentListHelper.GetDBRecords(record.Id, DB);
            // Only the first herbicide drift row is kept, because the report holds a single
            // HerbicideDrift value rather than a list.
            record.HerbicideDrift = RecordFactory.HerbicideDriftListHelper.GetDBRecords(record.Id, DB).FirstOrDefault();
            return record;
        }
        #endregion
    }
}
