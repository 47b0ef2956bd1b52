using System.Data;
using System.Data.Linq;
using Stubs.SqlServer;

namespace DataAccess.Context
{
    /// <summary>
    /// A data context on the database server itself, with no company database chosen: for the
    /// commands that create and look up databases.
    /// </summary>
    public class SystemDataContext : DataContext
    {
        public SystemDataContext(IDbConnection connection) : base(connection)
        {
        }

        public static SystemDataContext CriaDataContext()
        {
            return new SystemDataContext(new SqlServerConnection(new ContextParametersService().Read().ConnectionString));
        }
    }
}
