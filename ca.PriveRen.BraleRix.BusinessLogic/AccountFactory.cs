using ca.PriveRen.BraleRix.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using ca.PriveRen.BraleRix.DataAccess;
using ca.PriveRen.BraleRix.Common;
using System.Web.Mvc;

namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class AccountFactory : BaseFactory
    {
        public AccountFactory() : base() { }
        public AccountFactory(bool readOnly) : base(readOnly) { }


        #region Account Methods
        /// <summary>
        /// Gets a handler model containing a list of ClientListItems,
        /// each of which is a model of the Client database object
        /// </summary>
        /// <param name="deletedOnly">send true for deleted clients only</param>
        /// <returns>ClientListModel containing a list of ClientListItem</returns>
        public static ClientListModel GetClientListModel(bool deletedOnly = false)
        {
            ClientListModel clm = new ClientListModel();
            List<ClientListItem> clis = GetClients(deletedOnly);
            clm.ClientList.AddRange(clis.ToList());
            clm.Deleted = deletedOnly;

            return clm;
        }


        /// <summary>
        /// Gets a list of clients only
        /// </summary>
        /// <param name="deletedOnly">send true for deleted clients only</param>
        /// <returns>list of ClientListItem</returns>
        public static List<ClientListItem> GetClients(bool deletedOnly = false)
        {
            // The deleted filter applies to each user's newest record only, so a user whose latest
            // record is deleted drops out even if older records are not.
            return LatestClientList().Where(c => c.IsDeleted == deletedOnly).OrderBy(c => c.UserName).ToList(); 
        }


        //Get latest list of 'clients' from Client Group table
        //Latest defined as most recent createdDate for each userId
        private static IEnumerable<ClientListItem> LatestClientList()
        {
            // The factory is created here and never disposed, so its context lives as long as the
            // returned enumeration is used.
            AccountFactory af = new AccountFactory();

            // Grouping by userId keeps one row per user, the record with the newest createdDate,
            // so older records of a recreated client never show up.
            return from grpUsr in af.DB.Clients.GroupBy(c => c.userId)
                   select new
                   {
                       grpUsr.Key,
                       newest = (from c2 in grpUsr
                                where c2.userId == grpUsr.Key
                                orderby c2.createdDate descending
                                select c2
                               ).FirstOrDefault()
                   }
                    into user
                    select new ClientListItem
                    {
                        Id = user.newest.Id,
                        UserId = user.newest.userId,
                        UserName = user.newest.UserName,
                        IsDeleted = user.newest.isDeleted,
                        CreatedDate = user.newest.createdDate,
                        DeletedDate = user.newest.deletedDate
                    };
        }


        
        /// <summary>
        /// Gets a single ClientListItem by client_id in Database
        /// </summary>
        /// <param name="clientId">client Id</param>
        /// <returns></returns>
        public static ClientListItem GetClient(int clientId)
        {
            AccountFactory af = new AccountFactory();
            // Reads one row by its own Id with no latest-record or deleted filter, so an older or
            // deleted record can be returned; null when the Id is missing.
            return af.DB.Clients
                .Where(c => c.Id == clientId)
                .Select(c => new ClientListItem
                {
                    Id = c.Id,
                    UserId = c.userId,
                    UserName = c.UserName,
                    IsDeleted = c.isDeleted,
                    CreatedDate = c.createdDate,
                    DeletedDate = c.deletedDate
                })
                .FirstOrDefault();
        }



        /// <summary>
        /// Gets a list of clients to be used in a select dropdown list
        /// </summary>
        /// <param name="deletedOnly">send true for deleted clients only</param>
        /// <returns>list of SelectListItem where Text==username and Value==username</returns>
        public static List<SelectListItem> GetClientsDropdownList(bool deletedOnly = false)
        {
            // Same latest-record rule as GetClients, so the dropdown and the client list always
            // agree on who is shown.
            var clients = LatestClientList().Where(c => c.IsDeleted == deletedOnly).OrderBy(c => c.UserName);

            List<SelectListItem> sli = new List<SelectListItem>();
            foreach (ClientListItem c in clients)
            {
                // The username is used as the value, so whatever handles the posted selection
                // receives a name rather than an Id or userId.
                sli.Add(new SelectListItem() { Text = c.UserName, Value = c.UserName, Selected = false });
            }

            // The input is already sorted by UserName and Text equals UserName, so this second
            // sort leaves the order unchanged.
            return sli.OrderBy(i => i.Text).ToList();
        }



        /// <summary>
        /// Deleted all user accounts where userId == userId parameter
        /// NOTE--- This does not actually delete the records from the database
        ///         It simply marks these records as deleted so they are supressed (from view)
        /// </summary>
        /// <param name="userId">Id of user to delete</param>
        public static int DeleteClient(Guid userId)
        {
            // Client.userId is stored as a string, so the Guid is compared in its default ToString
            // form (lowercase, with hyphens).
            string uid = userId.ToString();
            int retVal = 0;

            AccountFactory af = new AccountFactory(false);
            using (af.DB)
            {
                // Every record of the user is marked, not just the latest, so the user stays
                // hidden whichever record is newest.
                foreach (Client c in af.DB.Clients.Where(c => c.userId == uid).ToList())
                {
                    c.isDeleted = true;
                    c.deletedDate = DateTime.UtcNow;
                }
                // Returns the number of rows written, which is zero when the user has no records.
                retVal = af.SaveChanges();
            }
            return retVal;
        }


        /// <summary>
        /// Marks all user accounts where userId == userId parameter
        /// as un-deleted and re-sets the UTC date to 1753/01/01
        /// </summary>
        /// <param name="userId">Id of user to un-delete</param>
        /// <returns>int number of records affected</returns>
        public static int UnDeleteClient(Guid userId)
        {
            string uid = userId.ToString();
            int retVal = 0;

            AccountFactory af = new AccountFactory(false);
            using (af.DB)
            {
                // Restores every record of the user, so the latest record becomes visible again.
                foreach (Client c in af.DB.Clients.Where(c => c.userId == uid).ToList())
                {
                    c.isDeleted = false;
                    // SqlDateTime.MinValue is the earliest date SQL Server datetime accepts, used
                    // here as the "not deleted" marker.
                    c.deletedDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
                }
                retVal = af.SaveChanges();
            }
            return retVal;
        }

        #endregion

        #region Client Methods

        /// <summary>
        /// creates a new client in the database
        /// </summary>
        /// <param name="userId">user id of client</param>
        /// <param name="userName">user name of client</param>
        /// <returns>number of records affected</returns>
        public static int CreateClient(string userId, string userName)
        {
            AccountFactory af = new AccountFactory(false);
            int retVal = 0;
            using (af.DB)
            {
                // A new row is added each time rather than updating an existing one; the
                // latest-record query then makes this row win for the user.
                Client client = new Client
                {
                    userId = userId,
                    UserName = userName,
                    createdDate = DateTime.UtcNow,
                    deletedDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value,
                    isDeleted = false
                };

                af.DB.Clients.Add(client);
                retVal = af.SaveChanges();
            }
            return retVal; 
        }
        #endregion
    }


}
