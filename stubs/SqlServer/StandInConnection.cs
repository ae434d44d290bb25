// Stand-in for SQL Server (can't be had here): an ADO.NET provider that runs the T-SQL that LINQ to
// SQL emits on PostgreSQL through Npgsql. A config names it by its invariant name in
// <system.data><DbProviderFactories> and as a connection string's providerName; the connection
// string is Npgsql's. Commands turn [name] into "name", a leading TOP (n) into LIMIT n, a bit
// compared with 1 or 0 into a boolean comparison and SELECT CONVERT(Int,SCOPE_IDENTITY()) into
// SELECT lastval().
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
    public class StandInClientFactory : DbProviderFactory
    {
        public static readonly StandInClientFactory Instance = new StandInClientFactory();

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }
    }

    public class StandInConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new StandInTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>LINQ to SQL checks that a transaction's Connection is the connection it began on.</summary>
    public class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection _connection;
        internal readonly NpgsqlTransaction Inner;

        public StandInTransaction(StandInConnection connection, NpgsqlTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return _connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class StandInCommand : DbCommand
    {
        private readonly NpgsqlCommand _inner = new NpgsqlCommand();
        private StandInConnection _connection;

        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = ToPostgreSql(value); }
        }

        public override int CommandTimeout { get { return _inner.CommandTimeout; } set { _inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return _inner.CommandType; } set { _inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return _inner.UpdatedRowSource; } set { _inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (StandInConnection)value;
                _inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        private StandInTransaction _transaction;

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = (StandInTransaction)value;
                _inner.Transaction = _transaction == null ? null : _transaction.Inner;
            }
        }

        public override void Cancel() { _inner.Cancel(); }
        public override void Prepare() { _inner.Prepare(); }
        public override int ExecuteNonQuery() { return _inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return _inner.ExecuteScalar(); }
        protected override DbParameter CreateDbParameter() { return _inner.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return _inner.ExecuteReader(behavior); }

        public static string ToPostgreSql(string sql)
        {
            sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
            Match top = Regex.Match(sql, @"^SELECT TOP \((\d+)\) ");
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            // LINQ to SQL sends every value as a parameter but a bit's, which it writes as 1 or 0.
            sql = Regex.Replace(sql, @"(""\w+"") = ([01])\b", m => m.Groups[1].Value + (m.Groups[2].Value == "1" ? " = true" : " = false"));
            // T-SQL runs the INSERT and the SELECT of the new identity as two statements without a ";".
            return Regex.Replace(sql, @"\s*SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\)", ";\nSELECT lastval()");
        }
    }
}
