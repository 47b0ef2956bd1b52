/*
 * Reads purchase invoices as DTOs with their items. Every public method builds a filter on the
 * invoice table and passes it to Lista. Lista runs that filter ordered by entry date and Id, loads
 * the items of all returned invoices in one second query, groups them by invoice and stamps each
 * item with data from its invoice. The fleet lookup first turns service orders into purchase-order
 * item ids and then into invoice ids before calling Lista.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads purchase invoices with their items: one by Id, one by access key or by supplier,
    /// number and series, or several by Id.
    /// </summary>
    public class NotaFiscalDeCompraReader : BasicReader
    {
        /// <summary>
        /// Takes two queries however many invoices match: one for the headers and one for all their
        /// items. Ordering by DataDeEntrada and then Id keeps invoices entered on the same date in
        /// a stable order.
        /// </summary>
        private List<NotaFiscalDeCompraDTO> Lista(IQueryable<NotaFiscalDeCompraEntity> notas)
        {
            var dtos = (from nota in notas
                       orderby nota.DataDeEntrada, nota.Id
                       select new NotaFiscalDeCompraDTO
                       {
                           Id = nota.Id,
                           TimeStamp = nota.TimeStamp,
                           IdEmpresa = nota.IdEmpresa,
                           IdInscricaoEstadual = nota.IdInscricaoEstadual,
                           IdFornecedor = nota.IdFornecedor,
                           IdNotaDeDebito = nota.IdNotaDeDebito,
                           IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio,
                           IdPesagem = nota.IdPesagem,
                           IdAnoAgricola = nota.IdAnoAgricola,
                           IdTipoDeEntrada = nota.IdTipoDeEntrada,
                           DataDeEntrada = nota.DataDeEntrada,
                           DataDeEmissao = nota.DataDeEmissao,
                           DataDeVencimento = nota.DataDeVencimento,
                           NumeroNotaFiscal = nota.NumeroNotaFiscal,
                           SerieNotaFiscal = nota.SerieNotaFiscal,
                           ValorLiquido = nota.ValorLiquido,
                           Observacao = nota.Observacao,
                           InformacoesComplementares = nota.InformacoesComplementares,
                           ValorTotalDosProdutos = nota.ValorTotalDosProdutos,
                           ChaveDeAcesso = nota.ChaveDeAcesso,
                           NaturezaDaOperacao = nota.NaturezaDaOperacao,
                           SiglaDoEstadoDeOrigem = nota.SiglaDoEstadoDeOrigem,
                           SiglaDoEstadoDeDestino = nota.SiglaDoEstadoDeDestino,
                           TipoDeOperacao = nota.TipoDeOperacao,
                           ValorImpostosARecuperar = nota.ValorImpostosARecuperar,
                           ValorDoDesconto = nota.ValorDoDesconto,
                           Tag1 = nota.Tag1,
                           ValorTotalDasRetencoesPersistidas = nota.ValorTotalDasRetencoesPersistidas,
                           IdArquivoPdf = nota.IdArquivoPdf,
                           IdArquivoXml = nota.IdArquivoXml,
                           IdArquivoRSE = nota.IdArquivoRSE,
                           CodigoDocumentoFiscalIcms = nota.CodigoDocumentoFiscalIcms,
                           ModalidadeFrete = nota.ModalidadeFrete,
                           IdRemetente = nota.IdRemetente,
                           SituacaoDeCompraSemOrdem = nota.SituacaoDeCompraSemOrdem
                       }).ToList();

            // The ids come from the headers already read. With no invoices the list is empty, and
            // the item query then matches nothing.
            var idsNotas = dtos.Select(n => n.Id).ToList();
            // ToLookup groups the items by IdNota in memory, and each group keeps the Id order set
            // by the query.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                         where idsNotas.Contains(item.IdNota)
                         orderby item.Id
                         select new NotaFiscalDeCompraDTO.Item
                         {
                             Id = item.Id,
                             TimeStamp = item.TimeStamp,
                             IdNota = item.IdNota,
                             IdItem = item.IdItem,
                             IdUnidade = item.IdUnidade,
                             Quantidade = item.Quantidade,
                             QuantidadeDescontos = item.QuantidadeDescontos,
                             QuantidadeLiquida = item.QuantidadeLiquida,
                             Valor = item.Valor,
                             ValorUnitario = item.ValorUnitario,
                             IdItemDeOrdemDeCompra = item.IdItemDeOrdemDeCompra,
                             IdLocalDeArmazenagemDeOrigem = item.IdLocalDeArmazenagemDeOrigem,
                             IdLocalDeArmazenagem = item.IdLocalDeArmazenagem,
                             Especificacoes = item.Especificacoes,
                             ValorDesconto = item.ValorDesconto,
                             ValorLiquido = item.ValorLiquido,
                             Destino = item.Destino,
                             ValorFinalLiquido = item.ValorFinalLiquido,
                             ValorRateioFrete = item.ValorRateioFrete,
                             ValorIcms = item.ValorIcms,
                             ValorIcmsSt = item.ValorIcmsSt,
                             ValorIpi = item.ValorIpi,
                             ValorFrete = item.ValorFrete,
                             ValorSeguro = item.ValorSeguro,
                             ValorOutrasDespesas = item.ValorOutrasDespesas,
                             ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos,
                             CfopSaida = item.CfopSaida,
                             CfopEntrada = item.CfopEntrada,
                             GeraCreditoIcms = item.GeraCreditoIcms,
                             GeraCreditoIcmsSt = item.GeraCreditoIcmsSt,
                             GeraCreditoIpi = item.GeraCreditoIpi,
                             ValorLiquidoEmMoedaEstrangeira = item.ValorLiquidoEmMoedaEstrangeira,
                             IdCliente = item.IdCliente,
                             ValorNaoReembolsavel = item.ValorNaoReembolsavel,
                             ValorPis = item.ValorPis,
                             ValorPisSt = item.ValorPisSt,
                             ValorCofins = item.ValorCofins,
                             ValorCofinsSt = item.ValorCofinsSt,
                             CstIcmsOrigem = item.CstIcmsOrigem,
                             CstIcmsDestino = item.CstIcmsDestino,
                             CstPis = item.CstPis,
                             CstCofins = item.CstCofins,
                             ValorBcIcms = item.ValorBcIcms,
                             ValorBcIcmsSt = item.ValorBcIcmsSt,
                             ValorBcPis = item.ValorBcPis,
                             ValorBcPisSt = item.ValorBcPisSt,
                             ValorBcCofins = item.ValorBcCofins,
                             ValorBcCofinsSt = item.ValorBcCofinsSt,
                             AliquotaIcms = item.AliquotaIcms,
                             AliquotaIcmsSt = item.AliquotaIcmsSt,
                             AliquotaPis = item.AliquotaPis,
                             AliquotaPisSt = item.AliquotaPisSt,
                             AliquotaCofins = item.AliquotaCofins,
                             AliquotaCofinsSt = item.AliquotaCofinsSt,
                             CodigoDoProduto = item.CodigoDoProduto
                         }).ToLookup(i => i.IdNota);

            // A lookup returns an empty sequence for a missing key, so an invoice with no items
            // gets an empty list, not null.
            foreach (var dto in dtos)
            {
                dto.Itens = itens[dto.Id].ToList();
                foreach (var item in dto.Itens)
                {
                    item.DataDaNotaFiscal = dto.DataDeEmissao;
                    // Number 1234 with series "1" gives "1234-1". A null series gives "1234-",
                    // since string concatenation treats null as empty.
                    item.NumeroESerieDaNotaFiscal = dto.NumeroNotaFiscal + "-" + dto.SerieNotaFiscal;
                }
            }

            return dtos;
        }

        public NotaFiscalDeCompraDTO ConsultaNota(int id)
        {
            // Null when no invoice has this id.
            return Lista(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => n.Id == id)).FirstOrDefault();
        }

        /// <summary>
        /// By the access key when one is given, else by supplier, number and series.
        /// </summary>
        public NotaFiscalDeCompraDTO ConsultaNota(string chaveDeAcesso, int idFornecedor, int numeroDaNota, string serieDaNota)
        {
            var notas = Db.GetTable<NotaFiscalDeCompraEntity>();
            // A null, empty or whitespace key counts as absent, and only then are supplier, number
            // and series used. When a key is given, those three arguments are ignored. If several
            // invoices match, Lista's order returns the one with the earliest DataDeEntrada, then
            // the lowest Id.
            return string.IsNullOrWhiteSpace(chaveDeAcesso)
                ? Lista(notas.Where(n => n.IdFornecedor == idFornecedor && n.NumeroNotaFiscal == numeroDaNota && n.SerieNotaFiscal == serieDaNota)).FirstOrDefault()
                : Lista(notas.Where(n => n.ChaveDeAcesso == chaveDeAcesso)).FirstOrDefault();
        }

        public List<NotaFiscalDeCompraDTO> ListaNotas(IEnumerable<int> idsNotas)
        {
            // Copied once so the caller's sequence is read a single time before it is used as the
            // filter.
            var ids = idsNotas.ToList();
            return Lista(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => ids.Contains(n.Id)));
        }

        /// <summary>
        /// The invoices with an item bought against the parts or the services order item of one
        /// of the fleet service orders.
        /// </summary>
        public List<NotaFiscalDeCompraDTO> ListaNotasRelacionadasAOrdensDeServicosFrotas(List<int> idsOrdensDeServicos)
        {
            // Still only a query; it is used twice below, once for each item column.
            var ordens = Db.GetTable<OrdemDeServicoFrotasEntity>().Where(os => idsOrdensDeServicos.Contains(os.Id));
            // Collects the non-null parts and services purchase-order item ids of every order. An
            // order with parts item 10 and services item 11 adds both 10 and 11, and repeated ids
            // do no harm to the Contains filter.
            var idsItens = ordens.Where(os => os.IdItemDeOrdemDeCompraPecas != null).Select(os => os.IdItemDeOrdemDeCompraPecas)
                .Concat(ordens.Where(os => os.IdItemDeOrdemDeCompraServicos != null).Select(os => os.IdItemDeOrdemDeCompraServicos))
                .ToList();
            // Distinct keeps the id list short when several items of one invoice match. The
            // Contains filter below would list each invoice once either way.
            var idsNotas = Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                .Where(item => idsItens.Contains(item.IdItemDeOrdemDeCompra))
                .Select(item => item.IdNota)
                .Distinct()
                .ToList();
            // An empty order list, or orders with no linked items, gives an empty invoice list.
            return Lista(Db.GetTable<NotaFiscalDeCompraEntity>().Where(n => idsNotas.Contains(n.Id)));
        }
    }
}
