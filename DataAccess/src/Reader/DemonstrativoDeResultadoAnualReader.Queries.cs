/*
 * Reads the realised accounting entries behind the annual result statement. queryPartidas composes
 * a single query of debit and credit entries joined with their posting and account. Both listing
 * methods run that query, and the second also applies the project and cost-centre filters in the
 * database before keeping only the Partida. ListaFaturasDoFinanceiro fetches contract dates for a
 * set of invoice ids.
 */
using DataAccess.DBView;
using DataAccess.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader {
  public partial class DemonstrativoDeResultadoAnualReader {
    /// <summary>
    /// Realised debit and credit entries of the year, companies and period, in the chosen business
    /// units (and those without a unit when asked). Balance-transfer (closing) entries and
    /// transfer entries are left out unless asked for. The scenario only applies to the stock
    /// projection, not to these entries.
    /// </summary>
    List<Partida> ConsultaPartidasDebitoOuCredito(int idAnoAgricola, List<int> idsEmpresas, List<int> idsUnidadesDeNegocio, bool incluirLancamentosSemUnidadeDefinida, int idCenario, DateTime dataInicial, DateTime dataFinal, bool incluirLancamentosDeFechamento, bool incluirLancamentosTransitorios) {
      // The dimension fields are dropped here and ToList runs the query.
      return queryPartidas(idAnoAgricola, idsEmpresas, idsUnidadesDeNegocio, incluirLancamentosSemUnidadeDefinida, dataInicial, dataFinal, incluirLancamentosDeFechamento, incluirLancamentosTransitorios)
        .Select(p => p.Partida)
        .ToList();
    }

    /// <summary>
    /// The same entries narrowed to the chosen projects and cost centres; with an ApenasDemais
    /// flag the choice is inverted, keeping the entries outside the listed ones.
    /// </summary>
    List<Partida> ConsultaPartidasDebitoOuCreditoComFiltroDimensional(int idAnoAgricola, List<int> idsEmpresas, List<int> idsUnidadesDeNegocio, bool incluirLancamentosSemUnidadeDefinida, int idCenario, DateTime dataInicial, DateTime dataFinal, List<int> idsProjetos, List<int> idsCentrosDeCusto, bool apenasDemaisProjetos, bool apenasDemaisCentrosDeCusto, bool incluirLancamentosDeFechamento, bool incluirLancamentosTransitorios) {
      // An empty list switches off its filter, so the ApenasDemais flags only matter when ids are
      // given.
      var filtrarProjetos = idsProjetos.Any();
      var filtrarCentros = idsCentrosDeCusto.Any();
      // With project 7 listed and apenasDemaisProjetos set, an entry is kept when it is not linked
      // to project 7, including entries with no project link at all.
      return queryPartidas(idAnoAgricola, idsEmpresas, idsUnidadesDeNegocio, incluirLancamentosSemUnidadeDefinida, dataInicial, dataFinal, incluirLancamentosDeFechamento, incluirLancamentosTransitorios)
        .Where(p =>
          (!filtrarProjetos || (apenasDemaisProjetos
            ? !(p.TipoDeVinculo == "Projeto" && p.IdVinculo != null && idsProjetos.Contains(p.IdVinculo.Value))
            : (p.TipoDeVinculo == "Projeto" && p.IdVinculo != null && idsProjetos.Contains(p.IdVinculo.Value)))) &&
          (!filtrarCentros || (apenasDemaisCentrosDeCusto
            ? !(p.IdCentroDeCusto != null && idsCentrosDeCusto.Contains(p.IdCentroDeCusto.Value))
            : (p.IdCentroDeCusto != null && idsCentrosDeCusto.Contains(p.IdCentroDeCusto.Value)))))
        .Select(p => p.Partida)
        .ToList();
    }

    IQueryable<PartidaComDimensoes> queryPartidas(int idAnoAgricola, List<int> idsEmpresas, List<int> idsUnidadesDeNegocio, bool incluirLancamentosSemUnidadeDefinida, DateTime dataInicial, DateTime dataFinal, bool incluirLancamentosDeFechamento, bool incluirLancamentosTransitorios) {
      var inicio = dataInicial.Date;
      // The end bound is exclusive and falls on the day after dataFinal, so the whole final day is
      // included whatever its time.
      var fimExclusivo = dataFinal.Date.AddDays(1);
      // An entry without a business unit passes only when incluirLancamentosSemUnidadeDefinida is
      // set; the explicit null test on Origem keeps entries without an origin among the
      // non-transfer ones.
      return from partida in Db.GetTable<PartidaContabilEntity>()
             join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
             join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
             where lancamento.IdAnoAgricola == idAnoAgricola &&
                   idsEmpresas.Contains(lancamento.IdEmpresa) &&
                   !lancamento.IsPrevisao && !partida.IsPrevisao &&
                   lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fimExclusivo &&
                   (partida.IdUnidadeDeNegocio == null ? incluirLancamentosSemUnidadeDefinida : idsUnidadesDeNegocio.Contains(partida.IdUnidadeDeNegocio.Value)) &&
                   (incluirLancamentosDeFechamento || !lancamento.IsTransferenciaDeSaldo) &&
                   (incluirLancamentosTransitorios || lancamento.Origem == null || lancamento.Origem != "Transferência") &&
                   (partida.Natureza == "DEBITO" || partida.Natureza == "CREDITO")
             select new PartidaComDimensoes {
               // IdFatura is filled only for entries linked as "Fatura", taking the link id.
               TipoDeVinculo = partida.TipoDeVinculo,
               IdVinculo = partida.IdVinculo,
               IdCentroDeCusto = partida.IdCentroDeCusto,
               Partida = new Partida {
                 DataReferencia = lancamento.DataReferencia,
                 IdConta = partida.IdContaContabil,
                 IdFatura = partida.TipoDeVinculo == "Fatura" ? partida.IdVinculo : null,
                 Origem = lancamento.Origem,
                 GrupoDoDRE = conta.GrupoDoDRE,
                 Natureza = partida.Natureza,
                 Valor = partida.Valor
               }
             };
    }

    /// <summary>
    /// Invoice ids not found in the view are simply absent from the result.
    /// </summary>
    List<Fatura> ListaFaturasDoFinanceiro(List<int> idsFaturas) {
      return Db.GetTable<FaturaDoFinanceiroDBView>()
        .Where(f => idsFaturas.Contains(f.IdFatura))
        .Select(f => new Fatura { IdFatura = f.IdFatura, DataDoContrato = f.DataDoContrato })
        .ToList();
    }

    /// <summary>
    /// Keeps the link and cost-centre fields next to the Partida so the dimensional filter can run
    /// in the query before they are projected away.
    /// </summary>
    class PartidaComDimensoes {
      public string TipoDeVinculo { get; set; }
      public int? IdVinculo { get; set; }
      public int? IdCentroDeCusto { get; set; }
      public Partida Partida { get; set; }
    }
  }
}
