/*
 * Gathers what must be checked before billing one billable item. It reads the item and its
 * client's billing requirements. Only for an item whose origin is a fleet service order does it go
 * further: it finds purchase-invoice items pointing at either of the order's two purchase order
 * items and groups them per invoice, with separate parts and services totals. When an expected row
 * is missing, it returns early with what it has built so far.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class VerificacaoDeFaturavelReader : BasicReader
    {
        /// <summary>
        /// What must be checked before billing the item: its parts and services values, the
        /// documents its customer requires, and, for an item from a fleet service order, the
        /// supplier invoices entered against the order's purchase items (parts and services
        /// values of each, and its attached files). Null when there is no such item.
        /// </summary>
        public VerificacaoDeFaturavelDTO VerificaFaturavel(int idFaturavel)
        {
            var faturavel = Db.GetTable<FaturavelEntity>().FirstOrDefault(f => f.Id == idFaturavel);
            if (faturavel == null) return null;

            // A client with no requirements row requires nothing, so every Exige flag becomes
            // false.
            var requisitos = Db.GetTable<RequisitosParaFaturamentoEntity>().FirstOrDefault(r => r.IdCliente == faturavel.IdCliente);

            var dto = new VerificacaoDeFaturavelDTO
            {
                ValorPecas = faturavel.ValorMateriais,
                ValorServicos = faturavel.ValorServicos,
                ExigeNotaFiscalEmPdf = requisitos != null && requisitos.NotaFiscalEmPdf,
                ExigeNotaFiscalEmXml = requisitos != null && requisitos.NotaFiscalEmXml,
                ExigeRequisicaoDeServicoExterno = requisitos != null && requisitos.RequisicaoDeServicoExterno,
                ExigeAutorizacaoDeServico = requisitos != null && requisitos.AutorizacaoDeServico,
                NotasFiscais = new List<VerificacaoDeFaturavelDTO.NotaFiscal>()
            };

            // The origin is matched by exact text. Any other origin returns the DTO with an empty
            // invoice list.
            if (faturavel.Origem != "Ordem de serviço") return dto;

            var ordem = Db.GetTable<OrdemDeServicoFrotasEntity>().FirstOrDefault(o => o.Id == faturavel.IdOrigem);
            if (ordem == null) return dto;

            var idPecas = ordem.IdItemDeOrdemDeCompraPecas;
            var idServicos = ordem.IdItemDeOrdemDeCompraServicos;
            // The != null test keeps items with no purchase order item out of the result, even
            // when one of the order's two ids is null.
            var itens = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                         join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id
                         where item.IdItemDeOrdemDeCompra != null && (item.IdItemDeOrdemDeCompra == idPecas || item.IdItemDeOrdemDeCompra == idServicos)
                         select new
                         {
                             nota.Id,
                             nota.NumeroNotaFiscal,
                             nota.DataDeEntrada,
                             NomeDoFornecedor = fornecedor.Nome,
                             CnpjDoFornecedor = fornecedor.Cnpj,
                             nota.IdArquivoPdf,
                             nota.IdArquivoXml,
                             nota.IdArquivoRSE,
                             item.IdItemDeOrdemDeCompra,
                             item.ValorLiquido
                         }).ToList();

            // Grouping per invoice happens in memory, and header fields come from the first row.
            // Each item counts toward parts or services depending on which purchase order item it
            // points at, so one invoice can carry both totals. For example, rows of 300 (parts)
            // and 120 (services) give ValorPecas 300 and ValorServicos 120.
            dto.NotasFiscais = itens.GroupBy(i => i.Id)
                .Select(g => new VerificacaoDeFaturavelDTO.NotaFiscal
                {
                    IdNota = g.Key,
                    NumeroDaNota = g.First().NumeroNotaFiscal,
                    DataDeEntrada = g.First().DataDeEntrada,
                    NomeDoFornecedor = g.First().NomeDoFornecedor,
                    CnpjDoFornecedor = g.First().CnpjDoFornecedor,
                    ValorPecas = g.Where(i => i.IdItemDeOrdemDeCompra == idPecas).Sum(i => i.ValorLiquido),
                    ValorServicos = g.Where(i => i.IdItemDeOrdemDeCompra == idServicos).Sum(i => i.ValorLiquido),
                    IdArquivoPdf = g.First().IdArquivoPdf,
                    IdArquivoXml = g.First().IdArquivoXml,
                    IdArquivoRSE = g.First().IdArquivoRSE,
                    ExigeNotaFiscalEmPdf = dto.ExigeNotaFiscalEmPdf,
                    ExigeNotaFiscalEmXml = dto.ExigeNotaFiscalEmXml,
                    ExigeRequisicaoDeServicoExterno = dto.ExigeRequisicaoDeServicoExterno
                })
                .OrderBy(n => n.DataDeEntrada)
                .ToList();
            return dto;
        }
    }
}
