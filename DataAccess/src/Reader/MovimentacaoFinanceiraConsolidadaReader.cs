/*
 * Builds a consolidated statement of checking-account movements. It first picks the accounts by
 * the company and account filters, then sums each account's movements before the period into an
 * opening balance. Next it loads the period's movements with the payee's CNPJ or CPF, ordered by
 * account, date and id. It walks them account by account with a running balance that is stored on
 * every item. The result also carries dictionaries of the chosen accounts and their companies; the
 * business units dictionary is returned empty.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The movements of the checking accounts of the chosen companies and accounts in a period,
    /// account by account, each with the account's balance after it; the balance starts from the
    /// movements before the period. An empty choice takes all.
    /// </summary>
    public class MovimentacaoFinanceiraConsolidadaReader : BasicReader
    {
        public MovimentacaoFinanceiraConsolidadaDTO Lista(FiltroMovimentacaoFinanceiraConsolidadaDTO filtro)
        {
            // With no start date, a fixed early date is used, so every movement before the end
            // counts as inside the period.
            var inicio = filtro.Periodo != null && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(1753, 1, 1);
            // The end is exclusive: a final date of the 10th becomes the 11th at 00:00, so
            // movements at any time on the 10th are kept.
            var fim = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date.AddDays(1) : new DateTime(9999, 12, 31);
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // A null or empty list means no filter on companies; the same holds for accounts
            // below.
            var todasEmpresas = !idsEmpresas.Any();
            var idsContas = filtro.IdsContasCorrentes ?? new List<int>();
            var todasContas = !idsContas.Any();

            var contas = Db.GetTable<ContaCorrenteEntity>()
                .Where(c => (todasEmpresas || idsEmpresas.Contains(c.IdEmpresa)) && (todasContas || idsContas.Contains(c.Id)))
                .Select(c => new { c.Id, c.Nome, c.IdEmpresa })
                .ToList();
            var ids = contas.Select(c => c.Id).ToList();

            // The opening balance adds ENTRADA values and subtracts SAIDA values; any other nature
            // counts as zero. For example, entries of 500 and an exit of 200 before the start give
            // 300.
            var saldosIniciais = Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => ids.Contains(m.IdContaCorrente) && m.Data < inicio)
                .GroupBy(m => m.IdContaCorrente)
                .Select(g => new { IdConta = g.Key, Saldo = g.Sum(m => m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m) })
                .ToList().ToDictionary(s => s.IdConta, s => s.Saldo);

            // The payee join is a left join, so movements without a payee are kept. The order by
            // account, date and id matters, because the loop below builds the running balance in
            // this order.
            var movimentacoes = (from m in Db.GetTable<MovimentacaoFinanceiraEntity>()
                                 where ids.Contains(m.IdContaCorrente) && m.Data >= inicio && m.Data < fim
                                 join favorecido in Db.GetTable<ClienteFornecedorEntity>() on m.IdClienteFornecedor equals favorecido.Id into favorecidos
                                 from favorecido in favorecidos.DefaultIfEmpty()
                                 orderby m.IdContaCorrente, m.Data, m.Id
                                 select new { m, Cnpj = favorecido.Juridica ? favorecido.Cnpj : favorecido.Cpf }).ToList();

            var empresas = Db.GetTable<EmpresaEntity>().Select(e => new { e.Id, e.Nome }).ToList().ToDictionary(e => e.Id, e => e.Nome);
            var nomesDasContas = contas.ToDictionary(c => c.Id, c => c.Nome);

            var itens = new List<MovimentacaoFinanceiraConsolidadaDTO.Item>();
            // GroupBy keeps the query's order inside each account. An account with no movement in
            // the period produces no items, even if it has an opening balance.
            foreach (var daConta in movimentacoes.GroupBy(l => l.m.IdContaCorrente))
            {
                decimal saldo;
                // When the account had no earlier movement, TryGetValue leaves saldo at zero.
                saldosIniciais.TryGetValue(daConta.Key, out saldo);
                foreach (var linha in daConta)
                {
                    var m = linha.m;
                    var isEntrada = m.Natureza == "ENTRADA";
                    var isSaida = m.Natureza == "SAIDA";
                    // For example, an opening balance of 300 followed by an entry of 50 gives 350;
                    // an exit of 100 after that gives 250.
                    saldo += isEntrada ? m.Valor : isSaida ? -m.Valor : 0m;
                    itens.Add(new MovimentacaoFinanceiraConsolidadaDTO.Item
                    {
                        IdMovimentacao = m.Id,
                        IdContaCorrente = m.IdContaCorrente,
                        IdEmpresa = m.IdEmpresa,
                        DataEmissao = m.Data,
                        DataVencimento = m.DataVencimento,
                        NomeFavorecido = m.NomeFavorecido,
                        Descricao = m.Descricao,
                        NumeroDoDocumento = m.NumeroDoDocumento,
                        ValorEntrada = isEntrada ? m.Valor : null,
                        ValorSaida = isSaida ? m.Valor : null,
                        ValorSaldo = saldo,
                        UnidadesDeNegocioVinculadas = new List<MovimentacaoFinanceiraConsolidadaDTO.UnidadeDeNegocioVinculada>(),
                        CnpjCpfFavorecido = linha.Cnpj,
                        NomeContaCorrente = nomesDasContas[m.IdContaCorrente],
                        NomeEmpresa = empresas.ContainsKey(m.IdEmpresa) ? empresas[m.IdEmpresa] : null,
                        Origem = m.Origem
                    });
                }
            }

            // Empresas holds only the companies that own a chosen account and exist in the company
            // table.
            return new MovimentacaoFinanceiraConsolidadaDTO
            {
                Itens = itens,
                Empresas = contas.Select(c => c.IdEmpresa).Distinct().Where(empresas.ContainsKey).ToDictionary(id => id, id => new MovimentacaoFinanceiraConsolidadaDTO.Empresa { Id = id, Nome = empresas[id] }),
                ContasCorrentes = contas.ToDictionary(c => c.Id, c => new MovimentacaoFinanceiraConsolidadaDTO.ContaCorrente { Id = c.Id, Nome = c.Nome }),
                UnidadesDeNegocio = new Dictionary<int, MovimentacaoFinanceiraConsolidadaDTO.UnidadeDeNegocio>()
            };
        }
    }
}
