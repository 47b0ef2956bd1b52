/*
 * Produces the accounting journal: the realised entries of a date range, each with its postings.
 * ListaLancamentos runs two queries with the same date and company limits, one for entries and one
 * for postings, then attaches the postings to their entries through a lookup keyed by entry id.
 * Consulta passes an empty company list, which here means every company, and adds a description of
 * the period.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DiarioContabilReader : BasicReader
    {
        /// <summary>
        /// The realised entries of every company in the period; apportionment entries only when asked.
        /// </summary>
        public DiarioContabilDTO Consulta(DateTime dataInicial, DateTime dataFinal, bool incluirRateios)
        {
            return new DiarioContabilDTO
            {
                Periodo = DescrevePeriodo(dataInicial, dataFinal),
                Lancamentos = ListaLancamentos(dataInicial, dataFinal, new List<int>(), incluirRateios)
            };
        }

        /// <summary>
        /// The realised entries of the companies (all when none) dated in the period, by date, each
        /// with its realised postings and their accounts and cost centres.
        /// </summary>
        internal List<DiarioContabilDTO.Lancamento> ListaLancamentos(DateTime dataInicial, DateTime dataFinal, List<int> idsEmpresas, bool incluirRateios)
        {
            // Both dates are cut to midnight and the end moved to the next day, so the range
            // covers the whole of both days.
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            // In this method an empty list means every company, not none.
            var todasEmpresas = !idsEmpresas.Any();
            // Left join to companies, so an entry whose company row is missing is still listed
            // with no company name.
            var lancamentos = (from lancamento in Db.GetTable<LancamentoContabilEntity>()
                               join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id into empresas
                               from empresa in empresas.DefaultIfEmpty()
                               where lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim && !lancamento.IsPrevisao
                                     && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                     && (incluirRateios || lancamento.Origem == null || (lancamento.Origem != "Rateio" && lancamento.Origem != "RateioPorCapacidade"))
                               orderby lancamento.DataReferencia, lancamento.Id
                               select new DiarioContabilDTO.Lancamento
                               {
                                   Id = lancamento.Id,
                                   Data = lancamento.DataReferencia,
                                   IdEmpresa = lancamento.IdEmpresa,
                                   NomeDaEmpresa = empresa.Nome,
                                   NumeroDocumento = lancamento.NumeroDocumento,
                                   Historico = lancamento.Historico,
                                   Origem = lancamento.Origem,
                                   Valor = lancamento.Valor
                               }).ToList();

            // This query has no apportionment filter, but postings are attached only to entries in
            // the list above, so postings of excluded entries are dropped. The inner join to
            // accounts drops postings without an account row; the left join keeps postings that
            // have no cost centre.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                            join centro in Db.GetTable<CentroDeCustoEntity>() on partida.IdCentroDeCusto equals centro.Id into centros
                            from centro in centros.DefaultIfEmpty()
                            where lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim && !lancamento.IsPrevisao && !partida.IsPrevisao
                                  && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                            orderby partida.Id
                            select new DiarioContabilDTO.Partida
                            {
                                Id = partida.Id,
                                IdLancamento = partida.IdLancamento,
                                IdConta = conta.Id,
                                CodigoReduzidoDaConta = conta.CodigoReduzido,
                                ClassificacaoDaConta = conta.Classificacao,
                                NomeDaConta = conta.Nome,
                                Natureza = partida.Natureza,
                                Valor = partida.Valor,
                                Historico = partida.Historico,
                                NomeDoCentroDeCusto = centro.Nome
                            }).ToList().ToLookup(p => p.IdLancamento);
            // A lookup returns an empty sequence for a missing key, so an entry without postings
            // gets an empty list instead of an error.
            foreach (var lancamento in lancamentos) lancamento.Partidas = partidas[lancamento.Id].ToList();
            return lancamentos;
        }
    }
}
