using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Reflection;
using Domain.entity;

namespace DataAccess.Context
{
    /// <summary>
    /// The LINQ to SQL data context of one company database, mapped by the attributes of the
    /// entities (Domain.entity and DataAccess.Entity). WorkingUnit makes one per unit of work.
    /// </summary>
    public class AppDataContext : DataContext
    {
        private static readonly MappingSource mapeamento = new AttributeMappingSource();

        public AppDataContext(IDbConnection connection) : base(connection, mapeamento)
        {
            InicioDaConexao = DateTime.Now;
            // The entities override the Id that BasicEntity declares, and a query on "Id == value"
            // names BasicEntity.Id, which LINQ to SQL's lookup of already loaded objects by key
            // cannot map. The lookup is only a shortcut: without it the query goes to the database
            // and still returns the loaded object.
            var provedor = typeof(DataContext).GetProperty("Provider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this, null);
            provedor.GetType().GetProperty("EnableCacheLookup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(provedor, false, null);
        }

        /// <summary>
        /// When this context was made, i.e. when its unit of work began.
        /// </summary>
        public DateTime InicioDaConexao { get; private set; }

        public Table<ContaAPagar> ContasAPagar
        {
            get { return GetTable<ContaAPagar>(); }
        }

        /// <summary>
        /// The configured server connection and databases, read afresh on each use.
        /// </summary>
        public static ContextParameters Parameters
        {
            get { return new ContextParametersService().Read(); }
        }

        /// <summary>
        /// Brings every configured database to the schema of the mapped entities: creates the
        /// database, the missing tables and columns and the triggers of the version columns.
        /// </summary>
        public static void CheckSchemas()
        {
            var parametros = Parameters;
            var esquema = new Esquema(mapeamento.GetModel(typeof(AppDataContext)));
            foreach (var databaseName in parametros.DatabaseNames)
                esquema.Atualiza(parametros, databaseName);
        }
    }
}
