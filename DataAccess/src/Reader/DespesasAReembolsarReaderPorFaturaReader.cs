/*
 * Builds a client's expense statement for one company, grouped by invoice, with a running balance.
 * QueryLancamentos projects rows of DespesaAReembolsarDBView into Lancamento objects, and
 * ListaDespesas filters them and groups the non-advance entries by IdFatura. It then slots each
 * advance into an invoice by date and re-sorts each invoice by date. Finally it frames each
 * invoice with an opening-balance row and a closing-balance row, carrying a non-negative closing
 * balance into the next invoice.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccess.DBView;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;
using Infra;

namespace DataAccess.Reader
{
    public class DespesasAReembolsarReaderPorFaturaReader : BasicReader
    {
        /// <summary>
        /// Stays an IQueryable, so the filter and ordering applied by ListaDespesas can run in the
        /// database before ToList loads the rows.
        /// </summary>
        private IQueryable<DespesasAReembolsarPorFaturaDTO.Lancamento> QueryLancamentos
        {
            get
            {
                var despesas = from lancamento in Db.GetTable<DespesaAReembolsarDBView>()
                               select new DespesasAReembolsarPorFaturaDTO.Lancamento
                               {
                                   DataDoDocumento = lancamento.DataDoDocumento,
                                   Descricao = lancamento.Descricao,
                                   Id = lancamento.Id,
                                   IdCliente = lancamento.IdCliente,
                                   IdEmpresa = lancamento.IdEmpresa,
                                   IdFatura = lancamento.IdFatura,
                                   IdFornecedor = lancamento.IdFornecedor,
                                   IdNotaDeDebito = lancamento.IdNotaDeDebito,
                                   IdOrigem = lancamento.IdOrigem,
                                   NomeDoFornecedor = lancamento.NomeDoFornecedor,
                                   NumeroDoDocumento = lancamento.NumeroDoDocumento,
                                   Origem = lancamento.Origem,
                                   Tipo = lancamento.Tipo,
                                   ValorDebito = lancamento.ValorDebito,
                                   ValorCredito = lancamento.ValorCredito
                               };

                return despesas;
            }
        }

        public DespesasAReembolsarPorFaturaDTO ListaDespesas(int idEmpresa, int idCliente)
        {
            var despesasAReembolsar = new DespesasAReembolsarPorFaturaDTO();

            var queryLancamentos = QueryLancamentos
                .Where(l => l.IdEmpresa == idEmpresa && l.IdCliente == idCliente)
                .OrderBy(l => l.DataDoDocumento);
            // After this point all grouping and balance work runs in memory on the date-ordered
            // list.
            var lista = queryLancamentos.ToList();

            // ToLookup keeps keys in order of first appearance, so the invoices follow the date of
            // their earliest entry.
            var t = lista
                .Where(l => !l.IsAdiantamento)
                .ToLookup(l => l.IdFatura);

            despesasAReembolsar.Faturas = new List<DespesasAReembolsarPorFaturaDTO.Fatura>();
            foreach (var l in t)
            {
                var f = new DespesasAReembolsarPorFaturaDTO.Fatura
                {
                    IdFatura = l.Key,
                    Lancamentos = l
                        .Where(l1 => !l1.IsAdiantamento)
                        .OrderBy(l1 => l1.DataDoDocumento)
                        .ToList()
                };

                // Each group holds at least one entry, and its entries are sorted by date, so
                // First and Last give the invoice's date range.
                f.MenorData = f.Lancamentos.First().DataDoDocumento;
                f.MaiorData = f.Lancamentos.Last().DataDoDocumento;

                despesasAReembolsar.Faturas.Add(f);
            }

            var adiantamentos = lista.Where(l => l.IsAdiantamento).ToList();
            foreach (var l in adiantamentos)
            {
                // With no invoices, no advance can be placed, so all advances are left out.
                if (despesasAReembolsar.Faturas.Count == 0)
                    break;

                // Faturas.First() is the invoice with the earliest entry. An advance dated before
                // it goes there, not into a range search.
                if (l.DataDoDocumento < despesasAReembolsar.Faturas.First().MenorData)
                {
                    despesasAReembolsar.Faturas.First().Lancamentos.Add(l);
                    continue;
                }

                var alocado = false;
                // The first invoice with a null IdFatura, or whose date range contains the
                // advance's date, takes it. The range check includes both ends.
                foreach (var f in despesasAReembolsar.Faturas)
                    if (f.IdFatura == null || (l.DataDoDocumento >= f.MenorData && l.DataDoDocumento <= f.MaiorData))
                    {
                        f.Lancamentos.Add(l);
                        alocado = true;
                        break;
                    }

                // An advance dated after every invoice's MaiorData goes to the last invoice. An
                // advance that fits none of these cases is left out of the result.
                if (!alocado && l.DataDoDocumento > despesasAReembolsar.Faturas.Max(fa => fa.MaiorData))
                    despesasAReembolsar.Faturas.Last().Lancamentos.Add(l);
            }

            // Re-sorting is needed because advances were appended after the invoice's own entries.
            foreach (var fatura in despesasAReembolsar.Faturas)
                fatura.Lancamentos = fatura.Lancamentos.OrderBy(l => l.DataDoDocumento).ToList();

            DespesasAReembolsarPorFaturaDTO.Fatura faturaAnterior = null;
            foreach (var fatura in despesasAReembolsar.Faturas)
            {
                var saldoInicial = new DespesasAReembolsarPorFaturaDTO.Lancamento
                {
                    DataDoDocumento = fatura.MenorData,
                    Descricao = "SALDO DA FATURA ANTERIOR",
                    IdCliente = idCliente,
                    IdEmpresa = idEmpresa,
                    IdFatura = fatura.IdFatura,
                    ValorSaldo = faturaAnterior != null && faturaAnterior.Lancamentos.Last().ValorSaldo >= 0
                        ? faturaAnterior.Lancamentos.Last().ValorSaldo
                        : 0
                };
                fatura.Lancamentos.Insert(0, saldoInicial);

                var total = saldoInicial.ValorSaldo;
                foreach (var l in fatura.Lancamentos)
                {
                    // Credits add and debits subtract. For example, an opening of 50, then credit
                    // 100, then debit 30 gives balances of 150 and 120.
                    total = total + l.ValorCredito - l.ValorDebito;
                    l.ValorSaldo = total;
                }

                // Closes the invoice at its MaiorData with the last running balance. This row is
                // added after the loop, so it is not counted again.
                var saldoFinal = new DespesasAReembolsarPorFaturaDTO.Lancamento
                {
                    DataDoDocumento = fatura.MaiorData,
                    Descricao = "SALDO FINAL",
                    IdCliente = idCliente,
                    IdEmpresa = idEmpresa,
                    IdFatura = fatura.IdFatura,
                    ValorSaldo = fatura.Lancamentos.Last().ValorSaldo
                };
                fatura.Lancamentos.Add(saldoFinal);

                // Invoices are walked in list order, so each carries its balance into the next.
                faturaAnterior = fatura;
            }

            return despesasAReembolsar;
        }
    }
}
