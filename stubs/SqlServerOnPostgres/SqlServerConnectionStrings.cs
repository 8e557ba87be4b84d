// Stand-in part: lets Npgsql take a SQL Server connection string, as SqlConnectionStringBuilder writes it, by naming its keywords as Npgsql does.
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using Npgsql;

namespace SqlServerOnPostgres
{
    public sealed class SqlServerConnectionStrings : IDbConnectionInterceptor
    {
        // A SQL Server keyword and Npgsql's name for it.
        private static readonly string[,] Keywords = { { "Data Source", "Host" }, { "Initial Catalog", "Database" } };

        /// <summary>
        /// Renames only Data Source and Initial Catalog; every other keyword, including SQL
        /// Server's login and security ones, reaches Npgsql as written, and a keyword absent from
        /// the string is not added.
        /// </summary>
        private static string ToNpgsql(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            for (int i = 0; i < Keywords.GetLength(0); i++)
            {
                object value;
                if (builder.TryGetValue(Keywords[i, 0], out value))
                {
                    builder.Remove(Keywords[i, 0]);
                    builder[Keywords[i, 1]] = value;
                }
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Rewrites only for Npgsql connections with a non-null value: EF's own set is suppressed
        /// and the rewritten string is assigned instead; other connections keep the string
        /// unchanged.
        /// </summary>
        public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext)
        {
            if (connection is NpgsqlConnection && interceptionContext.Value != null)
            {
                interceptionContext.SuppressExecution();
                connection.ConnectionString = ToNpgsql(interceptionContext.Value);
            }
        }

        public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
        public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
        public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
        public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
        public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
        public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
        public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
        public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
        public void StateGot(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
    }
}
