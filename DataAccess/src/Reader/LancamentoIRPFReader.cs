/*
 * Reads rural income-tax entries with their postings and builds an unsaved year-end closing entry.
 * The query property yields entries with their company name, ordered by date and Id. Each lookup
 * filters it, runs it and passes the list to monta, which loads the postings of all those entries
 * in one query and assigns them. ConsultaLancamentoParaEncerramentoDeExercicio instead sums the
 * year's postings per account and returns a new DTO whose Id is never assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the entries of the rural income-tax book (LancamentoIRPF) with their postings (PartidaIRPF).
    /// </summary>
    public class LancamentoIRPFReader : BasicReader
    {
        public LancamentoIRPFDTO ConsultaLancamento(int idLancamento)
        {
            // Null when no entry has this id.
            return monta(query.Where(l => l.Id == idLancamento).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The company's year-end closing entry of that year, if the year was closed.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(int ano, int idEmpresa)
        {
            // The year runs from 1 January up to, but not including, the next 1 January, so
            // entries at any time of the last day count. Among several closing entries of that
            // year, ordering by descending Id makes Take(1) keep the highest Id.
            var inicio = new DateTime(ano, 1, 1);
            var fim = inicio.AddYears(1);
            return monta(query.Where(l => l.IdEmpresa == idEmpresa && l.IsEncerramentoDeExercicio && l.DataReferencia >= inicio && l.DataReferencia < fim)
                .OrderByDescending(l => l.Id).Take(1).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// The year-end closing entry the company's year calls for, not yet saved: dated 31
        /// December, it brings to zero the year's balance of each account that names a destination
        /// classification and carries the sum to the destination account.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoParaEncerramentoDeExercicio(int ano, int idEmpresa)
        {
            var inicio = new DateTime(ano, 1, 1);
            var fim = inicio.AddYears(1);
            // All accounts are loaded once so each balance can find its account and its
            // destination in memory.
            var contas = Db.GetTable<ContaIRPFEntity>().ToList();
            // The balance of each account is its debits minus its credits over the company's
            // postings of the year. Earlier closing entries are left out, so a year that was
            // already closed is not netted against its own closing. A positive balance is a debit
            // balance and a negative one a credit balance.
            var saldos = (from partida in Db.GetTable<PartidaIRPFEntity>()
                          join lancamento in Db.GetTable<LancamentoIRPFEntity>() on partida.IdLancamento equals lancamento.Id
                          where lancamento.IdEmpresa == idEmpresa && !lancamento.IsEncerramentoDeExercicio
                                && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim
                          group partida by partida.IdContaIRPF into g
                          select new { IdConta = g.Key, Saldo = g.Sum(p => (p.ValorDebito ?? 0) - (p.ValorCredito ?? 0)) }).ToList();
            var partidas = new List<LancamentoIRPFDTO.Partida>();
            // Zero balances are skipped. Accounts without ClassificacaoDestino are skipped too and
            // keep their balance. A destination classification with no account stops the whole
            // build with an exception.
            foreach (var saldo in saldos.Where(s => s.Saldo != 0))
            {
                var conta = contas.FirstOrDefault(c => c.Id == saldo.IdConta);
                if (conta == null || string.IsNullOrWhiteSpace(conta.ClassificacaoDestino)) continue;
                var destino = contas.FirstOrDefault(c => c.Classificacao == conta.ClassificacaoDestino);
                if (destino == null) throw new Exception($"Conta de destino {conta.ClassificacaoDestino} não encontrada!");
                // The account receives the opposite of its balance and the destination receives
                // the balance itself. A debit balance of 150 gives a credit of 150 on the account
                // and a debit of 150 on the destination.
                partidas.Add(partidaDeEncerramento(conta, -saldo.Saldo));
                partidas.Add(partidaDeEncerramento(destino, saldo.Saldo));
            }
            // Postings are netted per account, so a destination that receives several balances, or
            // that is itself being closed, ends with one posting. Example: A has a debit balance
            // of 150 and B a credit balance of 40, both closing into D. A gets credit 150 and B
            // gets debit 40. D gets debit 150 and credit 40, netted to debit 110. Accounts whose
            // net is zero are dropped.
            partidas = partidas.GroupBy(p => p.IdContaIRPF)
                .Select(g => partidaDeEncerramento(contas.First(c => c.Id == g.Key), g.Sum(p => (p.ValorDebito ?? 0) - (p.ValorCredito ?? 0))))
                .Where(p => (p.ValorDebito ?? 0) != 0 || (p.ValorCredito ?? 0) != 0).ToList();
            // Valor is the total of the debits, in the example B's 40 plus D's 110 = 150, which
            // matches A's credit of 150. The date is the last day of the year.
            return new LancamentoIRPFDTO
            {
                IdEmpresa = idEmpresa,
                NomeDaEmpresa = Db.GetTable<EmpresaEntity>().Where(e => e.Id == idEmpresa).Select(e => e.Nome).FirstOrDefault(),
                DataReferencia = fim.AddDays(-1),
                Historico = $"Encerramento do exercício de {ano}",
                IsEncerramentoDeExercicio = true,
                Valor = partidas.Sum(p => p.ValorDebito ?? 0),
                Partidas = partidas
            };
        }

        private static LancamentoIRPFDTO.Partida partidaDeEncerramento(ContaIRPFEntity conta, decimal valor)
        {
            // A positive amount goes to debit and a negative one to credit as its absolute value.
            // Zero leaves both sides null.
            return new LancamentoIRPFDTO.Partida
            {
                IdContaIRPF = conta.Id,
                CodigoReduzidoDaConta = conta.CodigoReduzido,
                NomeDaConta = conta.Nome,
                ValorDebito = valor > 0 ? valor : null,
                ValorCredito = valor < 0 ? -valor : null
            };
        }

        /// <summary>
        /// The entries of the filter's companies (all, when it names none) whose reference date falls
        /// within the filter's days; each date bound applies only when its Considerar flag is set.
        /// </summary>
        public List<LancamentoIRPFDTO> ListaLancamentos(FiltroDeLancamentosIRPFDTO filtro)
        {
            // A null filter yields an empty list without querying.
            if (filtro == null) return new List<LancamentoIRPFDTO>();
            var lancamentos = query;
            if (filtro.IsConsiderarDataInicial)
            {
                var inicio = filtro.DataInicial.Date;
                lancamentos = lancamentos.Where(l => l.DataReferencia >= inicio);
            }
            if (filtro.IsConsiderarDataFinal)
            {
                // The final day is included whole, because the bound is the next midnight and
                // exclusive.
                var fim = filtro.DataFinal.Date.AddDays(1);
                lancamentos = lancamentos.Where(l => l.DataReferencia < fim);
            }
            if (filtro.IdsEmpresas != null && filtro.IdsEmpresas.Any())
            {
                var idsEmpresas = filtro.IdsEmpresas;
                lancamentos = lancamentos.Where(l => idsEmpresas.Contains(l.IdEmpresa));
            }
            // The order set by query, date then Id, is kept.
            return monta(lancamentos.ToList());
        }

        private List<LancamentoIRPFDTO> monta(List<LancamentoIRPFDTO> lancamentos)
        {
            var ids = lancamentos.Select(l => l.Id).ToList();
            // With no entries, the postings query is skipped.
            if (!ids.Any()) return lancamentos;
            // The client is a left join, so postings without one are kept with no client name.
            // Postings are ordered by Id, and each entry takes its own by filtering this list; an
            // entry with none gets an empty list.
            var partidas = (from partida in Db.GetTable<PartidaIRPFEntity>()
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on partida.IdClienteFornecedor equals cliente.Id into clientes
                            from cliente in clientes.DefaultIfEmpty()
                            where ids.Contains(partida.IdLancamento)
                            orderby partida.Id
                            select new LancamentoIRPFDTO.Partida
                            {
                                Id = partida.Id,
                                IdLancamento = partida.IdLancamento,
                                IdLancamentoProvisao = partida.IdLancamentoProvisao,
                                IdPartidaProvisao = partida.IdPartidaProvisao,
                                IdContaIRPF = partida.IdContaIRPF,
                                IdClienteFornecedor = partida.IdClienteFornecedor,
                                NomeDoClienteFornecedor = cliente.Nome,
                                IdImovelRural = partida.IdImovelRural,
                                ValorDebito = partida.ValorDebito,
                                ValorCredito = partida.ValorCredito,
                                Historico = partida.Historico
                            }).ToList();
            foreach (var lancamento in lancamentos)
                lancamento.Partidas = partidas.Where(p => p.IdLancamento == lancamento.Id).ToList();
            return lancamentos;
        }

        /// <summary>
        /// The company is a left join, so an entry whose company is missing is still returned,
        /// without a name. The query is not executed until a caller adds its filter and calls
        /// ToList.
        /// </summary>
        private IQueryable<LancamentoIRPFDTO> query
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoIRPFEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id into empresas
                       from empresa in empresas.DefaultIfEmpty()
                       orderby lancamento.DataReferencia, lancamento.Id
                       select new LancamentoIRPFDTO
                       {
                           Id = lancamento.Id,
                           TimeStamp = lancamento.TimeStamp,
                           IdEmpresa = lancamento.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           DataReferencia = lancamento.DataReferencia,
                           Historico = lancamento.Historico,
                           IdOrigem = lancamento.IdOrigem,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Valor = lancamento.Valor,
                           IsEncerramentoDeExercicio = lancamento.IsEncerramentoDeExercicio
                       };
            }
        }
    }
}
