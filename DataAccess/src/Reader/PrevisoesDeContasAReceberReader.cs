/*
 * Returns one client's forecast receivables, limited to the company ids from the
 * permitted-companies lookup and ordered by due date, then Id. Each row becomes a DTO whose value
 * is the principal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public class PrevisoesDeContasAReceberReader : BasicReader
    {
        /// <summary>
        /// Lists forecast receivables of one client, restricted to the companies the permission
        /// lookup returns. Only rows of type "Previsao" are included.
        /// </summary>
        public List<PrevisaoDeContaAReceberDTO> ListaPrevisoesDeCliente(int idCliente)
        {
            // These ids are fetched before the query is built, and an empty list lets no row
            // through.
            var idsEmpresas = new DataAccess.Repository.EmpresaRepository().ListaIdsDasEmpresasPermitidas();

            // Sorting before the filter gives the same rows and order as filtering first, and Id
            // breaks ties between receivables due on the same date.
            var contasAReceber = Db.GetTable<Domain.entity.ContaAReceber>()
                .OrderBy(contaAReceber => contaAReceber.DataVencimento)
                .ThenBy(contaAReceber => contaAReceber.Id)
                .Where(contaAReceber => idsEmpresas.Contains(contaAReceber.IdEmpresa) && contaAReceber.IdCliente == idCliente && contaAReceber.Tipo == "Previsao")
                .Select(contaAReceber => new PrevisaoDeContaAReceberDTO()
                {
                    DataVencimento = contaAReceber.DataVencimento,
                    Id = contaAReceber.Id,
                    IdEmpresa = contaAReceber.IdEmpresa,
                    Observacoes = contaAReceber.Observacoes,
                    Valor = contaAReceber.ValorPrincipal
                });

            // The query runs only here, when ToList reads the table.
            return contasAReceber.ToList();
        }
    }
}
