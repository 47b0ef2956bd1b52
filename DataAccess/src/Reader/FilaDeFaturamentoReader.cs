/*
 * Reads the billing queue. Lista builds one deferred query from the filter and runs it at ToList.
 * It then passes the list it read to completaOrdensDeServicos, which fills the service order
 * fields of the items in place. Last, it reads the billing requirements of the customers present
 * and copies each customer's flags onto that customer's items. The order and requirement lookups
 * are separate queries keyed on ids taken from the items already read, so they can only run after
 * the main query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The billing queue as the billing screen shows it: the billable items chosen by the filter,
    /// with the names of their company, customer and payer, the receipt that billed them, the
    /// fleet service order they come from (its number, measurement, quote and supplier invoices)
    /// and the billing requirements of their customers.
    /// </summary>
    public class FilaDeFaturamentoReader : BasicReader
    {
        /// <summary>
        /// Each filter criterion narrows the queryable only when it is set, so an empty filter
        /// returns every billable item. The result carries the items and the requirement rows used
        /// to flag them.
        /// </summary>
        public FilaDeFaturamentoDTO Lista(FiltroDeFaturaveisDTO filtro)
        {
            var faturaveis = Db.GetTable<FaturavelEntity>().AsQueryable();

            // A null or empty id list means no restriction, not an empty result.
            if (filtro.IdsEmpresas != null && filtro.IdsEmpresas.Any())
                faturaveis = faturaveis.Where(f => filtro.IdsEmpresas.Contains(f.IdEmpresa));
            if (filtro.IdsClientes != null && filtro.IdsClientes.Any())
                faturaveis = faturaveis.Where(f => filtro.IdsClientes.Contains(f.IdCliente));
            if (filtro.Origens != null && filtro.Origens.Any())
                faturaveis = faturaveis.Where(f => filtro.Origens.Contains(f.Origem));

            // A null period, or one whose flags are off, leaves creation dates unrestricted. Each
            // bound is checked on its own.
            var criacao = filtro.PeriodoDeCriacao;
            if (criacao != null && criacao.ConsiderarDataInicial)
            {
                var inicio = criacao.DataInicial.Date;
                faturaveis = faturaveis.Where(f => f.DataDeCriacao >= inicio);
            }
            if (criacao != null && criacao.ConsiderarDataFinal)
            {
                // Using the start of the next day with a strict "<" keeps the whole final day even
                // when the filter's date has a time part. If DataFinal is a day at 15:30, fim is
                // 00:00 of the following day, so an item created at 23:59 on that day is still
                // included.
                var fim = criacao.DataFinal.Date.AddDays(1);
                faturaveis = faturaveis.Where(f => f.DataDeCriacao < fim);
            }

            var vencimento = filtro.PeriodoDeVencimento;
            if (vencimento != null && vencimento.ConsiderarDataInicial)
            {
                var inicio = vencimento.DataInicial.Date;
                faturaveis = faturaveis.Where(f => f.DataDeVencimento >= inicio);
            }
            if (vencimento != null && vencimento.ConsiderarDataFinal)
            {
                var fim = vencimento.DataFinal.Date.AddDays(1);
                faturaveis = faturaveis.Where(f => f.DataDeVencimento < fim);
            }

            // Only statuses whose flag is set are accepted. If no flag is set and
            // ConsiderarQualquerSituacao is false, the list stays empty and the query matches no
            // item.
            if (!filtro.ConsiderarQualquerSituacao)
            {
                var situacoes = new List<string>();
                if (filtro.ConsiderarAguardandoEncaminhamento) situacoes.Add("Aguardando encaminhamento");
                if (filtro.ConsiderarAguardandoAutorizacao) situacoes.Add("Aguardando autorização");
                if (filtro.ConsiderarFaturamentoAutorizado) situacoes.Add("Faturamento autorizado");
                if (filtro.ConsiderarFaturado) situacoes.Add("Faturado");
                if (filtro.ConsiderarRecebidoPorAdiantamento) situacoes.Add("Recebido por adiantamento");
                if (filtro.ConsiderarCompensado) situacoes.Add("Compensado");
                if (filtro.ConsiderarCancelado) situacoes.Add("Cancelado");
                // The status names must match the stored Situacao text exactly, accents included.
                faturaveis = faturaveis.Where(f => situacoes.Contains(f.Situacao));
            }

            // Company and customer are inner joins, so an item whose company or customer row is
            // missing is dropped. Payer and receipt item are left joins, so items without them are
            // kept. Ordering by due date, then by Id, gives a fixed order among items due on the
            // same day.
            var itens = (from f in faturaveis
                         join empresa in Db.GetTable<EmpresaEntity>() on f.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on f.IdCliente equals cliente.Id
                         join sacado in Db.GetTable<ClienteFornecedorEntity>() on f.IdSacado equals sacado.Id into sacados
                         from sacado in sacados.DefaultIfEmpty()
                         join itemDeRecibo in Db.GetTable<ItemDeReciboDeServicosEntity>() on f.IdItemDeRecibo equals itemDeRecibo.Id into itensDeRecibos
                         from itemDeRecibo in itensDeRecibos.DefaultIfEmpty()
                         orderby f.DataDeVencimento, f.Id
                         select new FilaDeFaturamentoDTO.Item
                         {
                             // PossuiObservacoes is true only for text that is neither null nor
                             // empty. NumeroDoRecibo comes from the receipt item's IdRecibo.
                             Id = f.Id,
                             TimeStamp = f.TimeStamp,
                             IdEmpresa = f.IdEmpresa,
                             IdCliente = f.IdCliente,
                             IdOrigem = f.IdOrigem,
                             Descricao = f.Descricao,
                             Quantidade = f.Quantidade,
                             UnidadeDeMedida = f.UnidadeDeMedida,
                             ValorUnitario = f.ValorUnitario,
                             ValorTotal = f.ValorTotal,
                             DataDeVencimento = f.DataDeVencimento,
                             IdItemDeNotaFiscal = f.IdItemDeNotaFiscal,
                             IdItemDeRecibo = f.IdItemDeRecibo,
                             NumeroDoRecibo = itemDeRecibo.IdRecibo,
                             SaldoFaturamentoAntecipado = f.SaldoFaturamentoAntecipado,
                             ValorMateriais = f.ValorMateriais,
                             ValorServicos = f.ValorServicos,
                             PlacaOuIdentificacao = f.PlacaOuIdentificacao,
                             DataDeCriacao = f.DataDeCriacao,
                             Observacoes = f.Observacoes,
                             PossuiObservacoes = f.Observacoes != null && f.Observacoes != "",
                             ValorAjuste = f.ValorAjuste,
                             NomeDaEmpresa = empresa.Nome,
                             NomeDoCliente = cliente.Nome,
                             NomeDoSacado = sacado.Nome,
                             Origem = f.Origem,
                             Situacao = f.Situacao,
                             NumeroDaNotaDeEmpenho = f.NumeroDaNotaDeEmpenho,
                             NumeroDaDotacao = f.NumeroDaDotacao,
                             NomeDoDepartamento = f.NomeDoDepartamento,
                             NomeDaUnidade = f.NomeDaUnidade,
                             NomeDoCentroDeCustos = f.NomeDoCentroDeCustos
                         }).ToList();

            // Changes the items already in the list, so it has to run after ToList and before the
            // list is returned.
            completaOrdensDeServicos(itens);

            // Requirements are read only for customers that appear among the items. With no items
            // the id list is empty and no requirement rows come back.
            var idsClientes = itens.Select(i => i.IdCliente).Distinct().ToList();
            // The inner join with the customer table drops requirement rows whose customer row is
            // missing.
            var requisitos = (from r in Db.GetTable<RequisitosParaFaturamentoEntity>()
                              join cliente in Db.GetTable<ClienteFornecedorEntity>() on r.IdCliente equals cliente.Id
                              where idsClientes.Contains(r.IdCliente)
                              select new RequisitosParaFaturamentoDTO
                              {
                                  IdCliente = r.IdCliente,
                                  NomeDoCliente = cliente.Nome,
                                  AutorizacaoDeServico = r.AutorizacaoDeServico,
                                  NotaFiscalEmPdf = r.NotaFiscalEmPdf,
                                  NotaFiscalEmXml = r.NotaFiscalEmXml,
                                  RequisicaoDeServicoExterno = r.RequisicaoDeServicoExterno
                              }).ToList();
            foreach (var item in itens)
            {
                // If a customer has several requirement rows, the first one found sets the flags.
                var requisito = requisitos.FirstOrDefault(r => r.IdCliente == item.IdCliente);
                // An item whose customer has no requirement row keeps whatever Exige values it
                // already had.
                if (requisito == null) continue;
                item.ExigeNotaFiscalEmPdf = requisito.NotaFiscalEmPdf;
                item.ExigeNotaFiscalEmXml = requisito.NotaFiscalEmXml;
                item.ExigeRequisicaoDeServicoExterno = requisito.RequisicaoDeServicoExterno;
                item.ExigeAutorizacaoDeServico = requisito.AutorizacaoDeServico;
            }

            return new FilaDeFaturamentoDTO { Itens = itens, RequisitosParaFaturamento = requisitos };
        }

        /// <summary>
        /// The items from fleet service orders get the order's number, measurement and quote, its
        /// supplier, and the numbers, values and files of the supplier invoices entered against
        /// the order's parts and services purchase items.
        /// </summary>
        private void completaOrdensDeServicos(List<FilaDeFaturamentoDTO.Item> itens)
        {
            // Only items whose Origem is exactly "Ordem de serviço" are treated as coming from an
            // order, and for them IdOrigem is taken as the order's Id.
            var idsOrdens = itens.Where(i => i.Origem == "Ordem de serviço").Select(i => i.IdOrigem).Distinct().ToList();
            // With no such items, the method returns before running either database query.
            if (!idsOrdens.Any()) return;

            // The supplier is a left join, so an order without a supplier still comes back, with
            // null supplier name and CNPJ. The dictionary is keyed by order Id for lookups from
            // each item.
            var ordens = (from ordem in Db.GetTable<OrdemDeServicoFrotasEntity>()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          where idsOrdens.Contains(ordem.Id)
                          select new
                          {
                              ordem.Id,
                              ordem.Numero,
                              ordem.Medicao,
                              ordem.NumeroDoOrcamento,
                              ordem.IdItemDeOrdemDeCompraPecas,
                              ordem.IdItemDeOrdemDeCompraServicos,
                              NomeDoFornecedor = fornecedor.Nome,
                              CnpjDoFornecedor = fornecedor.Cnpj
                          }).ToDictionary(o => o.Id);

            // Gathers the parts and services purchase item ids of every order and drops the
            // orders' missing ones. Two orders sharing a purchase item add its id only once.
            var idsItensDeCompra = ordens.Values.SelectMany(o => new[] { o.IdItemDeOrdemDeCompraPecas, o.IdItemDeOrdemDeCompraServicos })
                .Where(i => i != null).Select(i => i.Value).Distinct().ToList();
            // Each row is one invoice item tied to a purchase item, so an invoice with several
            // matching items appears once per item. Values are summed per item row, while invoice
            // numbers are de-duplicated later.
            var notas = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                         join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                         where item.IdItemDeOrdemDeCompra != null && idsItensDeCompra.Contains(item.IdItemDeOrdemDeCompra.Value)
                         select new
                         {
                             nota.Id,
                             nota.NumeroNotaFiscal,
                             nota.IdArquivoPdf,
                             nota.IdArquivoXml,
                             nota.IdArquivoRSE,
                             IdItemDeOrdemDeCompra = item.IdItemDeOrdemDeCompra.Value,
                             item.Valor,
                             item.ValorLiquido
                         }).ToList();

            // Walks the same filtered items again and changes each one in place.
            foreach (var item in itens.Where(i => i.Origem == "Ordem de serviço"))
            {
                // Skips an item whose order was not found, leaving its order fields unset.
                if (!ordens.ContainsKey(item.IdOrigem)) continue;
                var ordem = ordens[item.IdOrigem];
                item.NumeroDaOS = ordem.Numero;
                item.Medicao = ordem.Medicao;
                item.NumeroDoOrcamento = ordem.NumeroDoOrcamento;
                item.NomeDoFornecedor = ordem.NomeDoFornecedor;
                item.CnpjDoFornecedor = ordem.CnpjDoFornecedor;

                // A null purchase item id on the order never equals an invoice's id, so an order
                // without a parts or services item gets an empty list for that side.
                var pecas = notas.Where(n => n.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraPecas).ToList();
                var servicos = notas.Where(n => n.IdItemDeOrdemDeCompra == ordem.IdItemDeOrdemDeCompraServicos).ToList();
                var todas = pecas.Concat(servicos).ToList();
                // Repeated numbers from several items of one invoice are joined once, such as
                // "1201, 1305". With no invoices the result is an empty string.
                item.NumeroNFPecas = string.Join(", ", pecas.Select(n => n.NumeroNotaFiscal).Distinct());
                item.NumeroNFServicos = string.Join(", ", servicos.Select(n => n.NumeroNotaFiscal).Distinct());
                item.ValorNFPecas = pecas.Sum(n => n.Valor);
                item.ValorNFServicos = servicos.Sum(n => n.Valor);
                // Retentions are the gross value minus the net value over all rows. For example,
                // rows of 1000/950 and 500/480 give 50 + 20 = 70.
                item.ValorRetencoes = todas.Sum(n => n.Valor - n.ValorLiquido);
                // Takes the first number, parts before services. The cast to int? makes the result
                // null rather than 0 when there are no invoices.
                item.NumeroDaNotaFiscalDeEntrada = todas.Select(n => (int?)n.NumeroNotaFiscal).FirstOrDefault();
                // All is true on an empty list, so the Any check keeps an order with no invoices
                // from showing the PDF, XML and RSE flags as present.
                item.PossuiNFPdf = todas.Any() && todas.All(n => n.IdArquivoPdf != null);
                item.PossuiNFXml = todas.Any() && todas.All(n => n.IdArquivoXml != null);
                item.PossuiRSE = todas.Any() && todas.All(n => n.IdArquivoRSE != null);
            }
        }
    }
}
