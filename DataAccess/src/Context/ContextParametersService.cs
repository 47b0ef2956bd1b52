using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace DataAccess.Context
{
    /// <summary>
    /// Reads and writes the ContextParameters.xml file of the service's folder (another path may be
    /// set in the appSetting "ContextParameters"). Without the file, the connection comes from the
    /// connection string "AppDataContext" of the App.config and no database is configured.
    /// </summary>
    public class ContextParametersService
    {
        private static readonly object trava = new object();
        private static readonly XmlSerializer serializador = new XmlSerializer(typeof(ContextParameters));

        private static string arquivo
        {
            get
            {
                return ConfigurationManager.AppSettings["ContextParameters"]
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContextParameters.xml");
            }
        }

        public ContextParameters Read()
        {
            lock (trava)
            {
                if (!File.Exists(arquivo))
                {
                    var conexao = ConfigurationManager.ConnectionStrings["AppDataContext"];
                    return new ContextParameters { ConnectionString = conexao == null ? null : conexao.ConnectionString };
                }
                using (var stream = File.OpenRead(arquivo))
                    return (ContextParameters)serializador.Deserialize(stream);
            }
        }

        /// <summary>
        /// Adds a database to the configured ones (a name already there, in any case, is not repeated).
        /// </summary>
        public void AddDatabase(string databaseName)
        {
            lock (trava)
            {
                var parametros = Read();
                if (parametros.DatabaseNames.Any(n => string.Equals(n, databaseName, StringComparison.OrdinalIgnoreCase)))
                    return;
                parametros.DatabaseNames.Add(databaseName);
                using (var stream = File.Create(arquivo))
                    serializador.Serialize(stream, parametros);
            }
        }
    }
}
