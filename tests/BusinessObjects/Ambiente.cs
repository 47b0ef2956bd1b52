using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DataAccess.Context;

namespace Tests.BusinessObjects
{
    /// <summary>
    /// What the jobs read besides the test database: app settings, and units of work on the
    /// database of Tests.DataAccess.BancoDeTestes.
    /// </summary>
    internal static class Ambiente
    {
        /// <summary>
        /// Runs the work in an application domain of its own whose configuration is this run's
        /// plus one app setting, as the service's App.config would hold it (the settings of a
        /// running domain cannot change).
        /// </summary>
        public static void ComConfiguracao(string chave, string valor, CrossAppDomainDelegate trabalho)
        {
            var arquivoAtual = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var configuracao = File.Exists(arquivoAtual) ? XDocument.Load(arquivoAtual) : new XDocument(new XElement("configuration"));
            var appSettings = configuracao.Root.Element("appSettings");
            if (appSettings == null)
                configuracao.Root.AddFirst(appSettings = new XElement("appSettings"));
            appSettings.Elements("add").Where(a => (string)a.Attribute("key") == chave).Remove();
            appSettings.Add(new XElement("add", new XAttribute("key", chave), new XAttribute("value", valor)));

            var arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.BusinessObjects." + chave + ".config");
            configuracao.Save(arquivo);

            var dominio = AppDomain.CreateDomain(chave, null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = arquivo
            });
            try
            {
                dominio.DoCallBack(trabalho);
            }
            finally
            {
                AppDomain.Unload(dominio);
            }
        }

        /// <summary>
        /// A fleet system's database made anew on the local MariaDB from stubs/DornevoFrotas.sql,
        /// with the statements given after it; the origins of the tests point at it.
        /// </summary>
        public static void BancoDeFrotas(string nome, params string[] comandos)
        {
            var pasta = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(pasta.FullName, "stubs", "DornevoFrotas.sql")))
                pasta = pasta.Parent;
            var esquema = File.ReadAllLines(Path.Combine(pasta.FullName, "stubs", "DornevoFrotas.sql")).Where(l => !l.StartsWith("--"));
            using (var conexao = new MySql.Data.MySqlClient.MySqlConnection(Tests.DataAccess.BancoDeTestes.Servidor))
            {
                conexao.Open();
                var comando = conexao.CreateCommand();
                foreach (var sql in new[] { "DROP DATABASE IF EXISTS " + nome, "CREATE DATABASE " + nome, "USE " + nome }.Concat(esquema).Concat(comandos))
                {
                    comando.CommandText = sql;
                    comando.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The first column of the first row of a query on a fleet system's database.
        /// </summary>
        public static object NoBancoDeFrotas(string nome, string consulta)
        {
            using (var conexao = new MySql.Data.MySqlClient.MySqlConnection(Tests.DataAccess.BancoDeTestes.Servidor + ";Database=" + nome))
            {
                conexao.Open();
                var comando = conexao.CreateCommand();
                comando.CommandText = consulta;
                return comando.ExecuteScalar();
            }
        }

        /// <summary>
        /// Runs the work in a unit of work of its own on the test database and commits it.
        /// </summary>
        public static T NoBanco<T>(Func<AppDataContext, T> trabalho)
        {
            WorkingUnit.InitWithoutSession(Tests.DataAccess.BancoDeTestes.Nome);
            try
            {
                WorkingUnit.StartTransaction();
                var resultado = trabalho(WorkingUnit.GetDb());
                WorkingUnit.GetDb().SubmitChanges();
                WorkingUnit.CommitTransaction();
                return resultado;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
