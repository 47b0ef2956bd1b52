using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What has been paid of the accounts payable that the payrolls generated.
    /// </summary>
    public class ValorPagoPorFolhaDePagamentoReader : BasicReader
    {
        /// <summary>
        /// One line per payroll with some payment: payrolls with nothing paid are left out.
        /// </summary>
        public List<ValorPagoPorFolhaDePagamentoDTO> ListaValoresPagos(IEnumerable<int> idsFolhas)
        {
            var ids = idsFolhas.Distinct().ToList();
            var origem = Constants.Constants.OrigemDeContaAPagar.FolhaPgto;
            return (from pagamento in Db.GetTable<PagamentoDeTitulo>()
                    join conta in Db.GetTable<ContaAPagar>() on pagamento.IdContaAPagar equals conta.Id
                    where conta.Origem == origem && conta.IdOrigem != null && ids.Contains(conta.IdOrigem.Value)
                    group pagamento by conta.IdOrigem.Value into g
                    select new ValorPagoPorFolhaDePagamentoDTO
                    {
                        IdFolha = g.Key,
                        ValorPago = g.Sum(p => p.ValorPago)
                    }).ToList().Where(v => v.ValorPago != 0).ToList();
        }
    }
}
