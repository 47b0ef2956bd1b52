/*
 * Reads the payroll parameters, either as a full list or as one parameter by id, each with the
 * code and name of its ledger account and the supplier's name. Both reads are built on one shared
 * query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the payroll parameters with the names of their ledger account and supplier.
    /// </summary>
    public class ParametroDeFolhaDePagamentoReader : BasicReader
    {
        /// <summary>
        /// Inner joins drop any parameter whose ledger account or supplier row is absent, and rows
        /// come ordered by the account's short code.
        /// </summary>
        private IQueryable<ParametroDeFolhaDePagamentoDTO> QueryParametros
        {
            get
            {
                return from parametro in Db.GetTable<ParametroDeFolhaDePagamentoEntity>()
                       join conta in Db.GetTable<ContaContabilEntity>() on parametro.IdContaContabil equals conta.Id
                       join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on parametro.IdFornecedor equals fornecedor.Id
                       orderby conta.CodigoReduzido
                       select new ParametroDeFolhaDePagamentoDTO
                       {
                           Id = parametro.Id,
                           TimeStamp = parametro.TimeStamp,
                           IdContaContabil = parametro.IdContaContabil,
                           CodigoReduzidoDaContaContabil = conta.CodigoReduzido,
                           NomeDaContaContabil = conta.Nome,
                           IdFornecedor = parametro.IdFornecedor,
                           NomeDoFornecedor = fornecedor.Nome,
                           IsAgruparPorCEI = parametro.IsAgruparPorCEI
                       };
            }
        }

        /// <summary>
        /// Runs the shared query as is, in short-code order.
        /// </summary>
        public List<ParametroDeFolhaDePagamentoDTO> ListaParametros()
        {
            return QueryParametros.ToList();
        }

        public ParametroDeFolhaDePagamentoDTO ConsultaParametro(int id)
        {
            // Returns null when no parameter with that id survives the joins.
            return QueryParametros.FirstOrDefault(p => p.Id == id);
        }
    }
}
