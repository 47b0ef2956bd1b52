/*
 * Lists fleet service-order purchases by the date their purchase order was drawn up. It reports
 * gross values and rebates, where a rebate is gross minus net. One query brings the service-order
 * fields, the purchase-order fields and the optional supplier fields; the subtractions and the
 * text conversions happen in memory afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the purchases made for fleet service orders (DORNEVO) whose purchase order was drawn
    /// up between two dates, both days included: the gross values of parts and services and the
    /// rebates on them (gross less net), with the supplier's way of taking rebates.
    /// </summary>
    public class ComprasDORNEVOReader : BasicReader
    {
        public List<CompraFrotasDTO> ListaCompras(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The end is the exclusive midnight of the day after dataFinal, so every time on the
            // last day counts. If dataFinal falls before dataInicial, the list is empty.
            var fim = dataFinal.Date.AddDays(1);

            // The inner join drops service orders whose purchase order is missing. The supplier is
            // a left join, so an order whose supplier has no registration is still listed.
            var compras = (from os in Db.GetTable<OrdemDeServicoFrotasEntity>()
                           join ordem in Db.GetTable<OrdemDeCompraEntity>() on os.IdOrdemDeCompra equals ordem.Id
                           where ordem.DataDeElaboracao >= inicio && ordem.DataDeElaboracao < fim
                           join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                           from fornecedor in fornecedores.DefaultIfEmpty()
                           orderby ordem.DataDeElaboracao, os.Numero
                           select new
                           {
                               // Null gross or net values become 0 so that the rebates can be
                               // computed. A gross of 500 with a null net therefore gives a rebate
                               // of 500.
                               IdOrdem = ordem.Id,
                               ordem.DataDeElaboracao,
                               os.Numero,
                               os.Situacao,
                               os.NumeroDoOrcamento,
                               ordem.IdFornecedor,
                               fornecedor.FormaDeLancamentoDosRebates,
                               BrutoPecas = os.ValorBrutoPecas ?? 0,
                               LiquidoPecas = os.ValorLiquidoPecas ?? 0,
                               BrutoServicos = os.ValorBrutoServicos ?? 0,
                               LiquidoServicos = os.ValorLiquidoServicos ?? 0
                           }).ToList();

            // The numbers become strings here, in memory. A missing budget number stays null, not
            // an empty string.
            return compras.Select(c => new CompraFrotasDTO
            {
                IdOrdemDeCompra = c.IdOrdem,
                DataDeElaboracao = c.DataDeElaboracao,
                NumeroDaOS = c.Numero.ToString(),
                Situacao = c.Situacao,
                NumeroDoOrcamento = c.NumeroDoOrcamento.HasValue ? c.NumeroDoOrcamento.Value.ToString() : null,
                IdFornecedor = c.IdFornecedor,
                FormaDeLancamentoDosRebates = c.FormaDeLancamentoDosRebates,
                ValorBrutoDosMateriais = c.BrutoPecas,
                ValorBrutoDosServicos = c.BrutoServicos,
                ValorRebateDosMateriais = c.BrutoPecas - c.LiquidoPecas,
                ValorRebateDosServicos = c.BrutoServicos - c.LiquidoServicos
            }).ToList();
        }
    }
}
