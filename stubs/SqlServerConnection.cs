// SQL Server stand-in: a DbConnection over MariaDB (MySqlConnection) in sql_mode MSSQL, whose commands translate the T-SQL they are given.
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Stubs.SqlServer
{
    /// <summary>
    /// Takes a MySQL connection string. Every open session runs in sql_mode MSSQL, so [names] and
    /// @p parameters pass; the rest of the T-SQL is rewritten by <see cref="SqlServerTranslator"/>.
    /// </summary>
    public class SqlServerConnection : DbConnection
    {
        private readonly MySqlConnection conexao;

        public SqlServerConnection(string connectionString)
        {
            conexao = new MySqlConnection(semAlistamento(connectionString));
        }

        /// <summary>
        /// Mono's ServiceHost.Open leaves an ambient System.Transactions transaction on the thread
        /// that opened the hosts; the program uses its own connection transactions only, so the
        /// connection joins no ambient one (AutoEnlist off, EnlistTransaction does nothing).
        /// </summary>
        private static string semAlistamento(string connectionString)
        {
            return string.IsNullOrEmpty(connectionString) ? connectionString
                : new MySqlConnectionStringBuilder(connectionString) { AutoEnlist = false }.ConnectionString;
        }

        public override void EnlistTransaction(System.Transactions.Transaction transaction)
        {
        }

        internal MySqlConnection Conexao { get { return conexao; } }

        public override string ConnectionString
        {
            get { return conexao.ConnectionString; }
            set { conexao.ConnectionString = semAlistamento(value); }
        }

        public override string Database { get { return conexao.Database; } }

        public override string DataSource { get { return conexao.DataSource; } }

        public override string ServerVersion { get { return conexao.ServerVersion; } }

        public override ConnectionState State { get { return conexao.State; } }

        public override int ConnectionTimeout { get { return conexao.ConnectionTimeout; } }

        public override void ChangeDatabase(string databaseName)
        {
            conexao.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            conexao.Open();
            using (var comando = conexao.CreateCommand())
            {
                comando.CommandText = "SET SESSION sql_mode = 'MSSQL,STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO'";
                comando.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            conexao.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (isolationLevel == IsolationLevel.Unspecified)
                isolationLevel = IsolationLevel.ReadCommitted;
            return new SqlServerTransaction(this, conexao.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand(this, conexao.CreateCommand());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                conexao.Dispose();
            base.Dispose(disposing);
        }
    }
}
