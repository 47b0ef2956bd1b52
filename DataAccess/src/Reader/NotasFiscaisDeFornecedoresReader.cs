/*
 * Reads supplier (purchase) invoices for display. Each public method only builds a filter over the
 * purchase invoice table and hands the unexecuted query to Lista. Lista adds names from
 * left-joined tables and the integrated total, then runs the query. A second query fetches the
 * purchase orders behind those invoices, and their numbers are joined into text fields on each
 * proxy. Each call makes two database round trips, and the results are ordered by entry date, then
 * by id.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists supplier invoices as short lines: with company, supplier, state registration and
    /// business unit names, the purchase orders they bought against and how much of them is
    /// already linked (integrated).
    /// </summary>
    public class NotasFiscaisDeFornecedoresReader : BasicReader
    {
        /// <summary>
        /// The supplier invoices that return one of the given sales invoices (those referring to
        /// them).
        /// </summary>
        public List<NotaFiscalDeFornecedorProxy> ListaNotasDeDevolucoesDeVendas(IEnumerable<int> idsNotasFiscaisDeSaida)
        {
            // A null argument becomes an empty list, so no reference matches and the method
            // returns an empty list.
            var ids = (idsNotasFiscaisDeSaida ?? Enumerable.Empty<int>()).ToList();
            // References with no referenced outgoing invoice are skipped. If one supplier invoice
            // refers to several of the given ids, its id appears here more than once, but the
            // Contains filter in the next query still lists it only once.
            var idsNotas = Db.GetTable<NotaReferenciadaEntity>()
                .Where(r => r.IdNotaDeSaidaReferenciada != null && ids.Contains(r.IdNotaDeSaidaReferenciada.Value))
                .Select(r => r.IdNota).ToList();
            return Lista(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => idsNotas.Contains(n.Id)));
        }

        /// <summary>
        /// The supplier's invoices with the same number, to warn of a repeated entry.
        /// </summary>
        public List<NotaFiscalDeFornecedorProxy> ListaNotasSemelhantes(int idFornecedor, int numeroNotaFiscal)
        {
            // Only supplier and number are compared, not the series. The same number in another
            // series therefore still counts as similar.
            return Lista(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.IdFornecedor == idFornecedor && n.NumeroNotaFiscal == numeroNotaFiscal));
        }

        /// <summary>
        /// The incoming query is only composed here, not run. Its filter becomes part of the single
        /// SQL statement that ToList runs.
        /// </summary>
        private List<NotaFiscalDeFornecedorProxy> Lista(IQueryable<NotaFiscalDeCompraEntity> notas)
        {
            var integracoes = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>();
            // The into/DefaultIfEmpty joins are left joins, so an invoice with no matching
            // company, supplier, registration or unit is still listed, with null names. The
            // (decimal?) cast makes the sum null when there are no integration rows, and ?? turns
            // that into 0. For example, a net value of 1000 with integrations of 300 and 200 gives
            // ValorIntegrado 500 and SaldoAIntegrarComFinanceiro 500.
            var proxies = (from nota in notas
                           join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id into empresas
                           from empresa in empresas.DefaultIfEmpty()
                           join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id into fornecedores
                           from fornecedor in fornecedores.DefaultIfEmpty()
                           join inscricao in Db.GetTable<InscricaoEstadualEntity>() on nota.IdInscricaoEstadual equals inscricao.Id into inscricoes
                           from inscricao in inscricoes.DefaultIfEmpty()
                           join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on nota.IdUnidadeDeNegocio equals unidade.Id into unidades
                           from unidade in unidades.DefaultIfEmpty()
                           let integrado = integracoes.Where(i => i.IdNotaFiscal == nota.Id).Sum(i => (decimal?)i.Valor) ?? 0
                           orderby nota.DataDeEntrada, nota.Id
                           select new NotaFiscalDeFornecedorProxy
                           {
                               // A null company id becomes 0. The supplier's CPF is used only when
                               // the CNPJ is null.
                               Id = nota.Id,
                               IdEmpresa = nota.IdEmpresa ?? 0,
                               NomeDaEmpresa = empresa.Nome,
                               IdFornecedor = nota.IdFornecedor,
                               DataDeEmissao = nota.DataDeEmissao,
                               DataDeEntrada = nota.DataDeEntrada,
                               DataDeVencimento = nota.DataDeVencimento,
                               NumeroNotaFiscal = nota.NumeroNotaFiscal,
                               SerieNotaFiscal = nota.SerieNotaFiscal,
                               ValorBruto = nota.ValorTotalDosProdutos,
                               ValorLiquido = nota.ValorLiquido,
                               NomeDoFornecedor = fornecedor.Nome,
                               NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                               CnpjCpfDoFornecedor = fornecedor.Cnpj ?? fornecedor.Cpf,
                               InscricaoEstadualDoFornecedor = fornecedor.InscricaoEstadual,
                               NomeDaUnidadeDeNegocio = unidade.Nome,
                               ValorIntegrado = integrado,
                               SaldoAIntegrarComFinanceiro = nota.ValorLiquido - integrado,
                               Tag1 = nota.Tag1,
                               IdTipoDeEntrada = nota.IdTipoDeEntrada,
                               NumeroDaInscricaoEstadual = inscricao.Numero,
                               CodigoDocumentoFiscalIcms = nota.CodigoDocumentoFiscalIcms,
                               ModalidadeFrete = nota.ModalidadeFrete,
                               ChaveDeAcesso = nota.ChaveDeAcesso
                           }).ToList();

            // The purchase orders each invoice bought against, by number and by order reference.
            var idsNotas = proxies.Select(p => p.Id).ToList();
            // The inner joins keep only items tied to a purchase order item. Distinct collapses
            // several items of the same order into one row per invoice and order. ToList runs the
            // query, and ToLookup then groups the rows by invoice in memory.
            var ordens = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                          where idsNotas.Contains(item.IdNota)
                          join itemDaOrdem in Db.GetTable<ItemDeOrdemDeCompraEntity>() on item.IdItemDeOrdemDeCompra equals itemDaOrdem.Id
                          join ordem in Db.GetTable<OrdemDeCompraEntity>() on itemDaOrdem.IdOrdem equals ordem.Id
                          select new { item.IdNota, ordem.Id, ordem.NumeroDoPedido }).Distinct().ToList().ToLookup(o => o.IdNota);
            foreach (var proxy in proxies)
            {
                // The lookup yields an empty sequence for an invoice with no orders, so both text
                // fields become empty strings. Sorting by order id makes orders 12 and 7 read "7,
                // 12".
                var daNota = ordens[proxy.Id].OrderBy(o => o.Id).ToList();
                proxy.NumerosDasOrdensDeCompra = string.Join(", ", daNota.Select(o => o.Id));
                // Blank or whitespace order numbers are left out, so this list can be shorter than
                // the list of order ids.
                proxy.NumerosDosPedidos = string.Join(", ", daNota.Where(o => !string.IsNullOrWhiteSpace(o.NumeroDoPedido)).Select(o => o.NumeroDoPedido));
            }

            return proxies;
        }
    }
}
