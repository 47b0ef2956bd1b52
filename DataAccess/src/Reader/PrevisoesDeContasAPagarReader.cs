/*
 * Lists one supplier's forecast payables, limited to the companies allowed by the permission
 * lookup and sorted by due date.
 */
using System.Collections.Generic;
using System.Linq;

using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    public class PrevisoesDeContasAPagarReader : BasicReader
    {
        /// <summary>
        /// Lists forecast payables of one supplier, restricted to the companies the permission
        /// lookup returns. Only rows of type "Previsao" are included.
        /// </summary>
        public List<PrevisaoDeContaAPagarProxy> ListaPrevisoesDeFornecedor(int idFornecedor)
        {
            // The allowed company ids are loaded first and passed into the query as a list, so an
            // empty list yields no rows.
            var idsEmpresas = new DataAccess.Repository.EmpresaRepository().ListaIdsDasEmpresasPermitidas();

            // Ordering before the filter does not change the result. Id breaks ties between
            // payables due on the same date, which keeps the order stable. Valor carries the
            // principal value only.
            var contasAPagar = Db.GetTable<Domain.entity.ContaAPagar>()
                .OrderBy(contaAPagar => contaAPagar.DataVencimento)
                .ThenBy(contaAPagar => contaAPagar.Id)
                .Where(contaAPagar => idsEmpresas.Contains(contaAPagar.IdEmpresa) && contaAPagar.IdFornecedor == idFornecedor && contaAPagar.Tipo == "Previsao")
                .Select(contaAPagar => new PrevisaoDeContaAPagarProxy()
                {
                    DataVencimento = contaAPagar.DataVencimento,
                    Id = contaAPagar.Id,
                    IdEmpresa = contaAPagar.IdEmpresa,
                    FormaDeBaixa = contaAPagar.FormaDeBaixaDaPrevisao,
                    Valor = contaAPagar.ValorPrincipal
                });

            // Returns an empty list when the supplier has no forecast in an allowed company.
            return contasAPagar.ToList();
        }
    }
}
