/*
 * Builds one Entity Framework context per factory instance and gives derived factories access to
 * it, along with two ways to save. The context is not created until DB or DB_Debug is first read.
 * It is built from the "BraleRixEntities" connection string, with the read-only flag deciding the
 * SQL Enlist setting. SaveChanges commits in its own new transaction, while
 * SaveChangesNonTransacted saves in whatever transaction context the caller has.
 */
using System;
using System.Configuration;
using System.Data.Entity.Core;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Transactions;
using ca.PriveRen.BraleRix.DataAccess;


namespace ca.PriveRen.BraleRix.BusinessLogic
{
    public class BaseFactory
    {
        /// <summary>
        /// Created on first access and then reused; nothing in this class disposes it, so callers
        /// such as AccountFactory wrap DB in a using block.
        /// </summary>
        private ca.PriveRen.BraleRix.DataAccess.BraleRixEntities _db;
        private bool _readOnly;


        /// <summary>
        /// The default is read-only, which makes the built connection string carry Enlist=false.
        /// </summary>
        public BaseFactory()
        {
            _readOnly = true;
        }


        /// <summary>
        /// Runs the parameterless constructor first, then overwrites the flag.
        /// </summary>
        public BaseFactory(bool readOnly):this()
        {
            _readOnly = readOnly;
        }


        /// <summary>
        /// Internal, so only factories in this assembly reach the context through it.
        /// </summary>
        internal BraleRixEntities DB
        {
            get
            {
                if (_db == null)
                {
                    CreateInnerContext();
                }

                return _db;
            }

        }


        /// <summary>
        /// Returns the same lazily created instance as DB, but publicly.
        /// </summary>
        public BraleRixEntities DB_Debug { 
            get{
                if (_db == null)
                {
                    CreateInnerContext();
                }

                return _db;
            }
        }



        public void CreateInnerContext()
        {
            const string conKey = "BraleRixEntities";

            try
            {
                if (ConfigurationManager.ConnectionStrings[conKey] != null)
                {
                    // The provider connection string is taken out of the entity connection string,
                    // edited, and written back before the context is built.
                    EntityConnectionStringBuilder entityCsb = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings[conKey].ToString());
                    SqlConnectionStringBuilder sqlBuilder = new SqlConnectionStringBuilder(entityCsb.ProviderConnectionString);
                    // A read-only factory's connection does not enlist in the caller's transaction.
                    sqlBuilder.Enlist = !_readOnly;
                    entityCsb.ProviderConnectionString = sqlBuilder.ConnectionString;

                    _db = new BraleRixEntities(entityCsb.ConnectionString);
                }
                else
                    throw new ApplicationException(string.Format("Entity connection string named {0} not defined in web.config (null)", conKey));
            }
            catch (Exception e)
            {
                // Both a missing connection string and any construction failure reach the caller
                // as an ApplicationException whose inner exception holds the cause.
                throw new ApplicationException("", e);
            }
        }


        //Wrapper method for DBcontext.SaveChanges in a new transaction scope
        public int SaveChanges()
        {
            int result;

            // RequiresNew gives the save its own transaction even when the caller has an ambient
            // one; if Complete is not reached, disposing the scope rolls the save back.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew))
            {
                // Opening the connection first keeps SaveChanges on this single connection inside
                // the scope; it is closed again whether or not SaveChanges throws.
                DB.Database.Connection.Open();
                try
                {
                    result = DB.SaveChanges();

                    // Reached only when SaveChanges returned without throwing.
                    scope.Complete();
                }
                finally
                {
                    DB.Database.Connection.Close();
                }
            }
            return result;
        }


        //Wrapper method for DBcontext.SaveChanges with no transaction scope
        public int SaveChangesNonTransacted()
        {
            // No scope is created here, so the save takes part in the caller's ambient transaction
            // only if the connection enlists.
            return DB.SaveChanges();
        }
    }
}
