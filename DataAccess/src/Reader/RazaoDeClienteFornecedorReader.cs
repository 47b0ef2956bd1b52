/*
 * Builds the customer and supplier ledger grouped by account and customer or supplier. One query
 * reads every non-forecast posting that carries a customer or supplier and is dated before the
 * period end, filtered by companies, accounts and customers or suppliers, and sorted by account
 * classification, name, date and posting id. In memory the list is grouped, and each group yields
 * an opening-balance item from its postings before the start, then one item per period posting
 * with the running balance. Balances are debit minus credit whatever the account's nature.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The ledger of customers and suppliers: for each account and customer or supplier chosen (all
    /// when none), the balance before the period and then each entry in it with the running
    /// balance (debits add, credits subtract). Forecast entries are left out.
    /// </summary>
    public class RazaoDeClienteFornecedorReader : BasicReader
    {
        public RazaoDeClienteFornecedorDTO Consulta(FiltroDoRazaoDeClienteFornecedorDTO filtro)
        {
            // Without a start date the lower bound is a fixed early date, so only postings dated
            // before it feed the opening balance.
            var inicio = filtro.Periodo != null && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(1753, 1, 1);
            // A given end becomes the exclusive next midnight. Without one, a fixed far-future
            // date is the bound.
            var fim = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date.AddDays(1) : new DateTime(9999, 12, 31);
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var idsContas = filtro.IdsContasContabeis ?? new List<int>();
            var todasContas = !idsContas.Any();
            var idsClientes = filtro.IdsClientesFornecedores ?? new List<int>();
            var todosClientes = !idsClientes.Any();

            // Pre-period and period postings come back together and are split per group in memory.
            // The inner joins drop postings whose account or customer row is missing.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            where partida.IdClienteFornecedor != null && !partida.IsPrevisao && lancamento.DataReferencia < fim
                                  && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                  && (todasContas || idsContas.Contains(partida.IdContaContabil))
                                  && (todosClientes || idsClientes.Contains(partida.IdClienteFornecedor.Value))
                            join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on partida.IdClienteFornecedor equals cliente.Id
                            orderby conta.Classificacao, cliente.Nome, lancamento.DataReferencia, partida.Id
                            select new
                            {
                                partida.IdContaContabil,
                                NomeDaConta = conta.Nome,
                                IdCliente = cliente.Id,
                                NomeDoCliente = cliente.Nome,
                                lancamento.DataReferencia,
                                Historico = partida.Historico ?? lancamento.Historico,
                                IsDebito = partida.Natureza == "DEBITO",
                                partida.Valor
                            }).ToList();

            var itens = new List<RazaoDeClienteFornecedorDTO.Item>();
            // GroupBy over the sorted list keeps groups in order of first appearance and keeps
            // each group's postings in date and posting-id order, which the running balance relies
            // on.
            foreach (var grupo in partidas.GroupBy(p => new { p.IdContaContabil, p.NomeDaConta, p.IdCliente, p.NomeDoCliente }))
            {
                // An empty sum gives 0, e.g. earlier debits of 1000 and a credit of 400 open at
                // 600.
                var saldo = grupo.Where(p => p.DataReferencia < inicio).Sum(p => p.IsDebito ? p.Valor : -p.Valor);
                // Every group gets this row, so a pair with only earlier postings shows just its
                // opening balance.
                itens.Add(new RazaoDeClienteFornecedorDTO.Item
                {
                    IdContaContabil = grupo.Key.IdContaContabil,
                    NomeDaContaContabil = grupo.Key.NomeDaConta,
                    IdClienteFornecedor = grupo.Key.IdCliente,
                    NomeDoClienteFornecedor = grupo.Key.NomeDoCliente,
                    Historico = "SALDO ANTERIOR",
                    Saldo = saldo,
                    IsSaldoAnterior = true
                });
                foreach (var partida in grupo.Where(p => p.DataReferencia >= inicio))
                {
                    // Debits add and credits subtract, e.g. 600 followed by a credit of 250 gives
                    // 350.
                    saldo += partida.IsDebito ? partida.Valor : -partida.Valor;
                    itens.Add(new RazaoDeClienteFornecedorDTO.Item
                    {
                        IdContaContabil = grupo.Key.IdContaContabil,
                        NomeDaContaContabil = grupo.Key.NomeDaConta,
                        IdClienteFornecedor = grupo.Key.IdCliente,
                        NomeDoClienteFornecedor = grupo.Key.NomeDoCliente,
                        Data = partida.DataReferencia,
                        Historico = partida.Historico,
                        ValorDebito = partida.IsDebito ? partida.Valor : 0m,
                        ValorCredito = partida.IsDebito ? 0m : partida.Valor,
                        Saldo = saldo
                    });
                }
            }

            return new RazaoDeClienteFornecedorDTO { Itens = itens };
        }
    }
}
