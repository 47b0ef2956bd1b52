/*
 * Produces the apportionment report in one grouped query. Postings are joined to their entry,
 * account, cost centre and company. Only realised postings of the year within the dates are kept,
 * and their values are split into debits, apportionment credits and other credits per company,
 * cost centre and account.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    public class RateiosReader : BasicReader
    {
        /// <summary>
        /// The realised postings with a cost centre in the agricultural year (within the dates when
        /// given), summed by company, cost centre and account: debits, credits of apportionment
        /// entries (Rateio, RateioPorCapacidade) and other credits.
        /// </summary>
        public RelatorioDeRateioDTO ConsultaRelatorio(int idAnoAgricola, DateTime? dataInicial, DateTime? dataFinal)
        {
            // With no start date, 1 January 1900 serves as the lower bound.
            var inicio = dataInicial.HasValue ? dataInicial.Value.Date : new DateTime(1900, 1, 1);
            // The end date gets one day added, so a final date of 31 March, at any time of day,
            // keeps postings dated before 1 April. With no end date, 31 December 9999 is the
            // bound.
            var fim = dataFinal.HasValue ? dataFinal.Value.Date.AddDays(1) : new DateTime(9999, 12, 31);
            // Joins are inner joins, so a posting whose cost centre, account or company has no row
            // is left out. Both the entry and the posting must be flagged as non-forecast.
            var itens = (from partida in Db.GetTable<PartidaContabilEntity>()
                         join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                         join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                         join centro in Db.GetTable<CentroDeCustoEntity>() on partida.IdCentroDeCusto equals centro.Id
                         join empresa in Db.GetTable<EmpresaEntity>() on lancamento.IdEmpresa equals empresa.Id
                         where lancamento.IdAnoAgricola == idAnoAgricola && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim
                               && !lancamento.IsPrevisao && !partida.IsPrevisao
                         group new { partida, lancamento.Origem } by new
                         {
                             // The key carries names, the business unit and the account's codes so
                             // they can be read straight from g.Key. Each company, centre and
                             // account combination gives one line, ordered by company name, centre
                             // name and account classification.
                             IdEmpresa = empresa.Id, NomeDaEmpresa = empresa.Nome, IdCentro = centro.Id, NomeDoCentro = centro.Nome,
                             centro.IdUnidadeDeNegocio, IdConta = conta.Id, conta.Classificacao, conta.CodigoReduzido, NomeDaConta = conta.Nome
                         } into g
                         orderby g.Key.NomeDaEmpresa, g.Key.NomeDoCentro, g.Key.Classificacao
                         select new RelatorioDeRateioDTO.Item
                         {
                             IdEmpresa = g.Key.IdEmpresa,
                             NomeDaEmpresa = g.Key.NomeDaEmpresa,
                             IdCentroDeCusto = g.Key.IdCentro,
                             NomeDoCentroDeCusto = g.Key.NomeDoCentro,
                             IdUnidadeDeNegocio = g.Key.IdUnidadeDeNegocio,
                             IdConta = g.Key.IdConta,
                             ClassificacaoDaConta = g.Key.Classificacao,
                             CodigoReduzidoDaConta = g.Key.CodigoReduzido,
                             NomeDaConta = g.Key.NomeDaConta,
                             Debitos = g.Sum(p => p.partida.Natureza == "DEBITO" ? p.partida.Valor : 0m),
                             CreditosDeRateio = g.Sum(p => p.partida.Natureza == "CREDITO" && (p.Origem == "Rateio" || p.Origem == "RateioPorCapacidade") ? p.partida.Valor : 0m),
                             OutrosCreditos = g.Sum(p => p.partida.Natureza == "CREDITO" && p.Origem != "Rateio" && p.Origem != "RateioPorCapacidade" ? p.partida.Valor : 0m)
                         }).ToList();
            // Itens is an empty list when no posting matches.
            return new RelatorioDeRateioDTO { Itens = itens };
        }
    }
}
