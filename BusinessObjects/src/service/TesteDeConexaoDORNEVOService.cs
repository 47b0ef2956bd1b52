/*
 * Checks that the MySQL source described by an Origem is reachable by opening, then closing, a
 * connection built from its fields.
 */
using System;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;

namespace BusinessObjects.service
{
    public class TesteDeConexaoDORNEVOService
    {
        public void TestaConexaoComBancoDeDadosDeOrigem(ParametrosDeIntegracaoFrotasDTO.Origem origem)
        {
            MySqlConnection conn = null;

            try
            {
                string connectionStream = string.Format(
                    "server={0}; port={1}; database={2}; uid={3}; pwd={4}",
                    origem.NomeDoServidor, origem.Porta,
                    origem.NomeDoBancoDeDados, origem.NomeDoUsuario, origem.Senha
                );

                conn = new MySqlConnection(connectionStream);
                conn.Open();
            }
            catch (Exception err)
            {
                // Rethrows with the inner exception's message when there is one, otherwise with
                // the error's own message.
                throw new Exception(err.InnerException == null ? err.Message : err.InnerException.Message);
            }
            finally
            {
                // Errors from closing, including conn still being null, are swallowed.
                try { conn.Close(); }
                catch { }
            }
        }
    }
}
