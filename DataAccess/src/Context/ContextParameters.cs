using System.Collections.Generic;
using System.Data.Common;

namespace DataAccess.Context
{
    /// <summary>
    /// The server settings kept in the ContextParameters.xml file beside the service: the connection
    /// to the database server (without a database), the company databases it serves and whether the
    /// service updates its own version.
    /// </summary>
    public class ContextParameters
    {
        public ContextParameters()
        {
            DatabaseNames = new List<string>();
        }

        public string ConnectionString { get; set; }

        public List<string> DatabaseNames { get; set; }

        public bool AtualizacaoAutomaticaDeVersao { get; set; }

        /// <summary>
        /// The connection string for one database: ConnectionString with that database. A name
        /// given in other case (the event queues upper-case it) is the configured database, as
        /// database names on SQL Server ignore case and on MariaDB do not.
        /// </summary>
        public string ConnectionStringDoBanco(string databaseName)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            builder["Database"] = DatabaseNames.Find(n => string.Equals(n, databaseName, System.StringComparison.OrdinalIgnoreCase)) ?? databaseName;
            return builder.ConnectionString;
        }
    }
}
