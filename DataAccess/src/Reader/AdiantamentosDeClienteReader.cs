/*
 * Builds a running-balance statement of one customer at one company from ledger entries that are
 * not forecasts. When a period is requested, it opens with the balance before the period and lists
 * only that period's entries. Otherwise it starts from zero and lists every entry.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The statement of a customer's advances at a company, from the ledger entries of the customer
    /// on the account named by CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES: credits (advances
    /// received) raise the balance and debits (settlements) lower it; forecasts are left out.
    /// </summary>
    public class AdiantamentosDeClienteReader : BasicReader
    {
        public AdiantamentosDeClienteDTO ListaAdiantamentos(FiltroDeAdiantamentosDeClienteDTO filtro)
        {
            var conta = new ContaContabilRepository().ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");
            // When the parameterized account is not found, id 0 is used, and the query then
            // matches only entries recorded under account id 0.
            var idConta = conta == null ? 0 : conta.Id;
            var partidas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           where partida.IdContaContabil == idConta && partida.IdClienteFornecedor == filtro.IdCliente
                                 && lancamento.IdEmpresa == filtro.IdEmpresa && !partida.IsPrevisao && !lancamento.IsPrevisao
                           select new { lancamento.Id, lancamento.DataReferencia, lancamento.NumeroDocumento, partida.Historico, partida.Natureza, partida.Valor };

            // With no period filter, the balance starts at 0 and no SALDO ANTERIOR line is added.
            var saldo = 0m;
            var itens = new List<AdiantamentosDeClienteDTO.Item>();
            if (filtro.IsFiltrarPeriodo)
            {
                var inicio = filtro.Periodo.DataInicial.Date;
                // The end bound is exclusive at midnight of the next day, so entries at any time
                // on the last day are included. For example, a period ending on the 31st keeps
                // entries before the 1st at 00:00.
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                // The opening balance is credits minus debits dated before the start, and 0 when
                // there are none.
                saldo = partidas.Where(p => p.DataReferencia < inicio).Sum(p => (decimal?)(p.Natureza == "CREDITO" ? p.Valor : -p.Valor)) ?? 0m;
                itens.Add(new AdiantamentosDeClienteDTO.Item { Historico = "SALDO ANTERIOR", Saldo = saldo });
                partidas = partidas.Where(p => p.DataReferencia >= inicio && p.DataReferencia < fim);
            }
            // Sorting by date and then by entry id keeps same-day rows in a stable order, and the
            // running balance accumulates in that order. For example, opening 100, a credit of 50
            // and then a debit of 30 give 150 and then 120.
            foreach (var partida in partidas.OrderBy(p => p.DataReferencia).ThenBy(p => p.Id).ToList())
            {
                var isCredito = partida.Natureza == "CREDITO";
                saldo += isCredito ? partida.Valor : -partida.Valor;
                itens.Add(new AdiantamentosDeClienteDTO.Item
                {
                    Data = partida.DataReferencia,
                    IdLancamento = partida.Id,
                    NumeroDocumento = partida.NumeroDocumento,
                    Historico = partida.Historico,
                    ValorCredito = isCredito ? partida.Valor : null,
                    ValorDebito = isCredito ? null : partida.Valor,
                    Saldo = saldo
                });
            }
            return new AdiantamentosDeClienteDTO { Itens = itens };
        }
    }
}
