using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The fleet system's (DORNEVO) own MySQL database of an integration origin, opened with the
    /// origin's server, port, database, user and password (see stubs/DornevoFrotas.sql).
    /// </summary>
    internal static class BancoDeDadosDeOrigemFrotas
    {
        private static MySqlConnection abre(string servidor, int porta, string banco, string usuario, string senha)
        {
            var conn = new MySqlConnection(string.Format("server={0}; port={1}; database={2}; uid={3}; pwd={4}", servidor, porta, banco, usuario, senha));
            conn.Open();
            return conn;
        }

        private static void parametriza(MySqlCommand comando, object[] valores)
        {
            for (var i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
        }

        /// <summary>
        /// Runs the statement once per row of values (@p0, @p1, ...), all rows in one transaction;
        /// nothing is opened when there are no rows.
        /// </summary>
        public static void Executa(string servidor, int porta, string banco, string usuario, string senha, string sql, IEnumerable<object[]> linhas)
        {
            var valores = linhas.ToList();
            if (!valores.Any()) return;

            using (var conn = abre(servidor, porta, banco, usuario, senha))
            using (var transacao = conn.BeginTransaction())
            {
                foreach (var linha in valores)
                    using (var comando = new MySqlCommand(sql, conn, transacao))
                    {
                        parametriza(comando, linha);
                        comando.ExecuteNonQuery();
                    }
                transacao.Commit();
            }
        }

        /// <summary>
        /// Reads the query's rows (values @p0, @p1, ...) and makes one result of each.
        /// </summary>
        public static List<T> Consulta<T>(string servidor, int porta, string banco, string usuario, string senha, string sql, Func<IDataRecord, T> cria, params object[] valores)
        {
            var resultado = new List<T>();
            using (var conn = abre(servidor, porta, banco, usuario, senha))
            using (var comando = new MySqlCommand(sql, conn))
            {
                parametriza(comando, valores);
                using (var leitor = comando.ExecuteReader())
                    while (leitor.Read()) resultado.Add(cria(leitor));
            }
            return resultado;
        }
    }
}
