// Stand-in that lets the SQL Server EF6 model run on PostgreSQL: EF's SQL Server provider writes the SQL, Npgsql runs it rewritten.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.SqlServer;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerOnPostgres
{
    public sealed class PostgresProviderServices : DbProviderServices, IProviderInvariantName
    {
        public static readonly PostgresProviderServices Instance = new PostgresProviderServices();

        // EF sets the store connection's string through its interception dispatcher, so the connection strings' stand-in part goes in with the provider.
        private PostgresProviderServices()
        {
            DbInterception.Add(new SqlServerConnectionStrings());
        }

        public string Name
        {
            get { return "System.Data.SqlClient"; }
        }

        // Npgsql's factory for the SQL Server invariant name, and that name for Npgsql's factory (Mono's DbProviderFactories keeps its own SqlClient).
        public override object GetService(Type type, object key)
        {
            if (type == typeof(DbProviderFactory) && Name.Equals(key))
            {
                return NpgsqlFactory.Instance;
            }
            if (type == typeof(IProviderInvariantName) && key is NpgsqlFactory)
            {
                return this;
            }
            return base.GetService(type, key);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new PostgresCommandDefinition(SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand());
        }
    }

    public sealed class PostgresCommandDefinition : DbCommandDefinition
    {
        private readonly DbCommand _sqlServerCommand;
        private readonly string _commandText;

        public PostgresCommandDefinition(DbCommand sqlServerCommand)
        {
            _sqlServerCommand = sqlServerCommand;
            _commandText = TSqlToPostgres.Rewrite(sqlServerCommand.CommandText);
        }

        // Npgsql command with the rewritten text and the SQL Server command's parameters copied over by type.
        public override DbCommand CreateCommand()
        {
            var command = new NpgsqlCommand(_commandText) { CommandType = _sqlServerCommand.CommandType, CommandTimeout = _sqlServerCommand.CommandTimeout };
            foreach (DbParameter source in _sqlServerCommand.Parameters)
            {
                var parameter = new NpgsqlParameter(source.ParameterName.TrimStart('@'), ToNpgsqlDbType(source.DbType));
                parameter.Direction = source.Direction;
                parameter.IsNullable = source.IsNullable;
                parameter.Value = source.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        // The PostgreSQL type for a SQL Server parameter's DbType.
        private static NpgsqlDbType ToNpgsqlDbType(DbType type)
        {
            switch (type)
            {
                case DbType.Boolean: return NpgsqlDbType.Boolean;
                case DbType.Byte:
                case DbType.SByte:
                case DbType.Int16: return NpgsqlDbType.Smallint;
                case DbType.Int32: return NpgsqlDbType.Integer;
                case DbType.Int64: return NpgsqlDbType.Bigint;
                case DbType.Single: return NpgsqlDbType.Real;
                case DbType.Double: return NpgsqlDbType.Double;
                case DbType.Currency:
                case DbType.VarNumeric:
                case DbType.Decimal: return NpgsqlDbType.Numeric;
                case DbType.Date: return NpgsqlDbType.Date;
                case DbType.Time: return NpgsqlDbType.Time;
                case DbType.DateTime:
                case DbType.DateTime2: return NpgsqlDbType.Timestamp;
                case DbType.DateTimeOffset: return NpgsqlDbType.TimestampTz;
                case DbType.Guid: return NpgsqlDbType.Uuid;
                case DbType.Binary: return NpgsqlDbType.Bytea;
                default: return NpgsqlDbType.Text;
            }
        }
    }
}
