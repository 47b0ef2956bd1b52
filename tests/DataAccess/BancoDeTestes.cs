using System;
using System.IO;
using DataAccess.Context;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// A company database of its own on the local MariaDB, brought to the schema by
    /// AppDataContext.CheckSchemas as the service does at start.
    /// </summary>
    public class BancoDeTestes
    {
        /// <summary>The test database; VELDEVIK_TESTDB names another, so that two checkouts can test at once.</summary>
        public static readonly string Nome = Environment.GetEnvironmentVariable("VELDEVIK_TESTDB") ?? "veldevik_testes_dataaccess";
        public const string Servidor = "Server=localhost;Uid=veldevik;Pwd=veldevik;SslMode=None";

        public BancoDeTestes()
        {
            using (var servidor = new Stubs.SqlServer.SqlServerConnection(Servidor))
            {
                servidor.Open();
                var comando = servidor.CreateCommand();
                comando.CommandText = "DROP DATABASE IF EXISTS " + Nome;
                comando.ExecuteNonQuery();
            }
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContextParameters.xml"),
                "<ContextParameters><ConnectionString>" + Servidor + "</ConnectionString><DatabaseNames /></ContextParameters>");
            new ContextParametersService().AddDatabase(Nome);
            AppDataContext.CheckSchemas();
        }
    }

    [CollectionDefinition("MariaDB")]
    public class ColecaoMariaDB : ICollectionFixture<BancoDeTestes>
    {
    }
}
