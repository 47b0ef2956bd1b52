/*
 * Projects each stored e-mail account, server settings and credentials included, into a DTO
 * through one shared query, which the public methods list by description or read by id.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the e-mail accounts used to send the system's messages.
    /// </summary>
    public class ContaDeEmailReader : BasicReader
    {
        /// <summary>
        /// A new query is built on each read of the property, so callers can add ordering or
        /// filters before it runs.
        /// </summary>
        private IQueryable<ContaDeEmailDTO> QueryContas
        {
            get
            {
                return from conta in Db.GetTable<ContaDeEmailEntity>()
                       select new ContaDeEmailDTO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           Descricao = conta.Descricao,
                           ServidorSMTP = conta.ServidorSMTP,
                           Porta = conta.Porta,
                           Dominio = conta.Dominio,
                           Usuario = conta.Usuario,
                           Senha = conta.Senha,
                           IsSslHabilitado = conta.IsSslHabilitado,
                           Token = conta.Token,
                           EmailParaResposta = conta.EmailParaResposta
                       };
            }
        }

        public List<ContaDeEmailDTO> ListaContas()
        {
            return QueryContas.OrderBy(c => c.Descricao).ToList();
        }

        public ContaDeEmailDTO ConsultaConta(int idConta)
        {
            // Null when no account has this id.
            return QueryContas.FirstOrDefault(c => c.Id == idConta);
        }
    }
}
