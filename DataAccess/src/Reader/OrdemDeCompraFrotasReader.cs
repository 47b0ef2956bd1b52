/*
 * Finds fleet service orders whose purchase order is not cancelled. The query is narrowed by one
 * search option, OS number or a supplier field. Each OS is then turned into up to two rows: one
 * for its parts purchase-order item and one for its services item. The value already invoiced on
 * each item comes from purchase-invoice items, summed per item. The two public methods filter
 * these rows, one for ordinary values and one for loss values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Constants.Constants;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the purchase-order items of fleet service orders (one for parts, one for services)
    /// that still have a value to be invoiced, found by OS number or by the supplier's name, trade
    /// name or CNPJ.
    /// </summary>
    public class OrdemDeCompraFrotasReader : BasicReader
    {
        /// <summary>
        /// Keeps only the rows whose ValorAFaturar is positive.
        /// </summary>
        public List<OrdemDeCompraFrotasDTO> ListaOrdensAVincular(string opcaoDeBusca, string argumentoBusca)
        {
            return Lista(opcaoDeBusca, argumentoBusca, false).Where(o => o.ValorAFaturar > 0).ToList();
        }

        /// <summary>
        /// The same items, with the gross and net values of the losses (the expenses the client
        /// does not refund) in place of the order's values; only those with such a loss.
        /// </summary>
        public List<OrdemDeCompraFrotasDTO> ListaOrdensAVincularDespesasNaoReembolsaveis(string opcaoDeBusca, string argumentoBusca)
        {
            // The rows are built with the loss values in ValorBruto and ValorLiquido.
            // ValorNaoReembolsavel carries the net loss in both modes, and this method also
            // requires it to be positive.
            return Lista(opcaoDeBusca, argumentoBusca, true).Where(o => o.ValorNaoReembolsavel > 0 && o.ValorAFaturar > 0).ToList();
        }

        private List<OrdemDeCompraFrotasDTO> Lista(string opcaoDeBusca, string argumentoBusca, bool prejuizos)
        {
            // The inner joins leave out any OS that has no purchase order or no supplier row.
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            var query = from os in Db.GetTable<OrdemDeServicoFrotasEntity>()
                        join ordem in Db.GetTable<OrdemDeCompraEntity>() on os.IdOrdemDeCompra equals ordem.Id
                        join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id
                        where ordem.Situacao != cancelada
                        select new { os, ordem, fornecedor };

            // A null argument is treated as empty text, and surrounding spaces are removed before
            // any comparison.
            var argumento = (argumentoBusca ?? "").Trim();
            switch (opcaoDeBusca)
            {
                // Text that is not a number returns an empty list without running any query.
                case OpcoesDeBuscaOrdemDeCompraDORNEVO.NumeroDaOS:
                    int numero;
                    if (!int.TryParse(argumento, out numero)) return new List<OrdemDeCompraFrotasDTO>();
                    query = query.Where(q => q.os.Numero == numero);
                    break;
                case OpcoesDeBuscaOrdemDeCompraDORNEVO.RazaoSocialDoFornecedor:
                    query = query.Where(q => q.fornecedor.Nome.Contains(argumento));
                    break;
                case OpcoesDeBuscaOrdemDeCompraDORNEVO.NomeFantasiaDoFornecedor:
                    query = query.Where(q => q.fornecedor.NomeFantasia.Contains(argumento));
                    break;
                case OpcoesDeBuscaOrdemDeCompraDORNEVO.CNPJDoFornecedor:
                    // Both the digits-only form and the trimmed input are compared. A masked input
                    // therefore matches a CNPJ stored either as digits only or with the same mask.
                    var cnpj = new string(argumento.Where(char.IsDigit).ToArray());
                    query = query.Where(q => q.fornecedor.Cnpj == cnpj || q.fornecedor.Cnpj == argumento);
                    break;
                default:
                    // An unknown option, including a null one, falls into this default branch and
                    // throws.
                    throw new Exception("Opção de busca inválida: " + opcaoDeBusca);
            }

            // Only the needed columns are read, and the list is materialized so the per-item
            // lookups below run in memory.
            var ordens = query.Select(q => new
            {
                q.os.Numero,
                q.os.Medicao,
                q.os.NumeroDoOrcamento,
                q.os.PlacaOuIdentificacao,
                q.os.IdCliente,
                q.os.IdItemDeOrdemDeCompraPecas,
                q.os.IdItemDeOrdemDeCompraServicos,
                q.os.ValorBrutoPecas,
                q.os.ValorLiquidoPecas,
                q.os.ValorBrutoServicos,
                q.os.ValorLiquidoServicos,
                q.os.ValorBrutoPrejuizoPecas,
                q.os.ValorLiquidoPrejuizoPecas,
                q.os.ValorBrutoPrejuizoServicos,
                q.os.ValorLiquidoPrejuizoServicos,
                IdOrdem = q.ordem.Id,
                q.ordem.IdFornecedor,
                q.ordem.DataDeElaboracao,
                q.ordem.Situacao
            }).ToList();

            // Parts and services item Ids are combined, nulls are dropped and duplicates removed,
            // so each purchase-order item is fetched once.
            var idsItens = ordens.Select(o => o.IdItemDeOrdemDeCompraPecas).Concat(ordens.Select(o => o.IdItemDeOrdemDeCompraServicos))
                .Where(id => id.HasValue).Select(id => id.Value).Distinct().ToList();
            var itens = Db.GetTable<ItemDeOrdemDeCompraEntity>().Where(i => idsItens.Contains(i.Id)).ToList().ToDictionary(i => i.Id);
            // Invoice item values are summed per purchase-order item inside the query. An item
            // that has no invoice gets no entry.
            var faturados = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                .Where(i => i.IdItemDeOrdemDeCompra != null && idsItens.Contains(i.IdItemDeOrdemDeCompra.Value))
                .GroupBy(i => i.IdItemDeOrdemDeCompra.Value)
                .Select(g => new { IdItem = g.Key, Valor = g.Sum(i => i.Valor) })
                .ToList().ToDictionary(f => f.IdItem, f => f.Valor);

            var dtos = new List<OrdemDeCompraFrotasDTO>();
            foreach (var ordem in ordens)
            {
                var partes = new[]
                {
                    new { IdItem = ordem.IdItemDeOrdemDeCompraPecas, Bruto = ordem.ValorBrutoPecas ?? 0, Liquido = ordem.ValorLiquidoPecas ?? 0, BrutoPrejuizo = ordem.ValorBrutoPrejuizoPecas ?? 0, LiquidoPrejuizo = ordem.ValorLiquidoPrejuizoPecas ?? 0 },
                    new { IdItem = ordem.IdItemDeOrdemDeCompraServicos, Bruto = ordem.ValorBrutoServicos ?? 0, Liquido = ordem.ValorLiquidoServicos ?? 0, BrutoPrejuizo = ordem.ValorBrutoPrejuizoServicos ?? 0, LiquidoPrejuizo = ordem.ValorLiquidoPrejuizoServicos ?? 0 }
                };
                foreach (var parte in partes)
                {
                    // A part without a purchase-order item produces no row, so one OS yields zero,
                    // one or two rows.
                    if (!parte.IdItem.HasValue) continue;
                    ItemDeOrdemDeCompraEntity item;
                    // When no match exists, TryGetValue leaves item null and faturado at 0. A
                    // missing item then gives a null IdItemDeEstoque, and an uninvoiced item shows
                    // 0 invoiced.
                    itens.TryGetValue(parte.IdItem.Value, out item);
                    decimal faturado;
                    faturados.TryGetValue(parte.IdItem.Value, out faturado);
                    // The prejuizos flag chooses between the loss values and the ordinary values.
                    // Null amounts were already turned into 0 in partes.
                    var bruto = prejuizos ? parte.BrutoPrejuizo : parte.Bruto;
                    var liquido = prejuizos ? parte.LiquidoPrejuizo : parte.Liquido;
                    // ValorDosDescontos is gross minus net; for example, 1000 gross and 900 net
                    // gives 100.
                    dtos.Add(new OrdemDeCompraFrotasDTO
                    {
                        IdItemDeOrdem = parte.IdItem.Value,
                        IdOrdem = ordem.IdOrdem,
                        IdFornecedor = ordem.IdFornecedor,
                        IdItemDeEstoque = item == null ? null : item.IdItemDeEstoque,
                        NumeroDaOS = ordem.Numero,
                        Medicao = ordem.Medicao,
                        NumeroDoOrcamento = ordem.NumeroDoOrcamento,
                        PlacaOuIdentificacao = ordem.PlacaOuIdentificacao,
                        DataDeElaboracao = ordem.DataDeElaboracao,
                        ValorBruto = bruto,
                        ValorDosDescontos = bruto - liquido,
                        ValorLiquido = liquido,
                        ValorFaturado = faturado,
                        IdCliente = ordem.IdCliente,
                        ValorNaoReembolsavel = parte.LiquidoPrejuizo,
                        Situacao = ordem.Situacao
                    });
                }
            }

            // Rows are sorted by OS number, with parts and services of the same OS ordered by
            // their item Id.
            return dtos.OrderBy(d => d.NumeroDaOS).ThenBy(d => d.IdItemDeOrdem).ToList();
        }
    }
}
