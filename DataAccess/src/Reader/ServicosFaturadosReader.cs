/*
 * Lists each item of the service receipts that an invoice (fatura) has billed, filtered by the
 * invoice's issue date and by the due dates of its receivables, in one query ordered by invoice
 * date, invoice, receipt and item. A receipt's invoice is its own fatura id or, failing that, the
 * lowest invoice id among the invoice items that cite the receipt. A receipt with neither gets a
 * null key and is left out by the inner join.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ServicosFaturadosReader : BasicReader
    {
        /// <summary>
        /// The items of the service receipts billed by an invoice (fatura) issued in the billing
        /// period, whose receivables fall due in the due period (each bound is optional). Each line
        /// carries the invoice's net total, its earliest due date and the sum received on it.
        /// </summary>
        public List<ServicoFaturadoDTO> ListaServicosFaturados(DateTime? dataInicialDeFaturamento, DateTime? dataFinalDeFaturamento,
            DateTime? dataInicialDeVencimento, DateTime? dataFinalDeVencimento)
        {
            var inicioFaturamento = dataInicialDeFaturamento?.Date;
            // Each end bound is the start of the following day, compared with <, so the whole
            // final day is inside; a null bound drops that side of the filter.
            var fimFaturamento = dataFinalDeFaturamento?.Date.AddDays(1);
            var inicioVencimento = dataInicialDeVencimento?.Date;
            var fimVencimento = dataFinalDeVencimento?.Date.AddDays(1);

            var contas = Db.GetTable<ContaAReceber>();
            var recebimentos = Db.GetTable<RecebimentoDeTitulo>();

            // When either due bound is given, an invoice passes if at least one of its receivables
            // falls in the range; when both are null, the invoice needs no receivable at all.
            var servicos = from item in Db.GetTable<ItemDeReciboDeServicosEntity>()
                           join recibo in Db.GetTable<ReciboDeServicosEntity>() on item.IdRecibo equals recibo.Id
                           let idFatura = recibo.IdFatura ?? Db.GetTable<ItemDeFaturaEntity>()
                               .Where(i => i.TipoDeOrigem == "RECIBO DE SERVIÇOS" && i.IdOrigem == recibo.Id).Select(i => (int?)i.IdFatura).Min()
                           join fatura in Db.GetTable<FaturaEntity>() on idFatura equals fatura.Id
                           join cliente in Db.GetTable<ClienteFornecedorEntity>() on recibo.IdCliente equals cliente.Id
                           let vencimento = contas.Where(c => c.IdFatura == fatura.Id).Min(c => (DateTime?)c.DataVencimento)
                           where (inicioFaturamento == null || fatura.DataDeEmissao >= inicioFaturamento) &&
                                 (fimFaturamento == null || fatura.DataDeEmissao < fimFaturamento) &&
                                 ((inicioVencimento == null && fimVencimento == null) ||
                                  contas.Any(c => c.IdFatura == fatura.Id && (inicioVencimento == null || c.DataVencimento >= inicioVencimento) && (fimVencimento == null || c.DataVencimento < fimVencimento)))
                           orderby fatura.DataDeEmissao, fatura.Id, recibo.Id, item.Id
                           select new ServicoFaturadoDTO
                           {
                               // The due date is the invoice's earliest receivable, falling back
                               // to the receipt's own. The received sum covers all receivables of
                               // the invoice and repeats on every item line of it, so adding it up
                               // over lines counts it once per item.
                               IdRecibo = recibo.Id,
                               IdFatura = fatura.Id,
                               DataDeFaturamento = fatura.DataDeEmissao,
                               DataDeVencimento = vencimento ?? recibo.DataDeVencimento,
                               NomeDoCliente = cliente.Nome,
                               DescricaoDoServico = item.Descricao,
                               ValorDoServico = item.Valor,
                               ValorTotalDaFatura = fatura.ValorTotalLiquido,
                               ValorRecebido = (from recebimento in recebimentos
                                                join conta in contas on recebimento.IdContaAReceber equals conta.Id
                                                where conta.IdFatura == fatura.Id
                                                select (decimal?)recebimento.ValorRecebido).Sum() ?? 0
                           };
            return servicos.ToList();
        }
    }
}
