using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What is still to pay, forecasts and titles apart, in each class of payables: a class holds
    /// the payables falling due between its first and last day counted from the reference date
    /// (today when none is given; an open end takes all beyond it, overdue ones count negative
    /// days). An empty choice of companies takes all.
    /// </summary>
    public class ResumoDeContasAPagarReader : BasicReader
    {
        public ResumoDeContasAPagarDTO ConsultaResumo(FiltroDoResumoDeContasAPagarDTO filtro)
        {
            var referencia = filtro.DataDeReferencia == default(DateTime) ? DateTime.Today : filtro.DataDeReferencia.Date;
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();

            var saldos = (from conta in Db.GetTable<ContaAPagar>()
                          where todasEmpresas || idsEmpresas.Contains(conta.IdEmpresa)
                          let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id)
                                       .Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                          select new
                          {
                              conta.DataVencimento,
                              IsPrevisao = conta.Tipo == "Previsao",
                              Saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                          }).ToList()
                         .Where(s => s.Saldo > 0m)
                         .Select(s => new { Dias = (s.DataVencimento.Date - referencia).Days, s.IsPrevisao, s.Saldo })
                         .ToList();

            var classes = Db.GetTable<ClasseDeContaAPagarEntity>().Select(c => new { c.Id, c.Nome, c.DiasInicial, c.DiasFinal }).ToList()
                .OrderBy(c => c.DiasInicial ?? int.MinValue).ThenBy(c => c.Id);

            return new ResumoDeContasAPagarDTO
            {
                Itens = classes.Select(c =>
                {
                    var daClasse = saldos.Where(s => (!c.DiasInicial.HasValue || s.Dias >= c.DiasInicial.Value) &&
                                                     (!c.DiasFinal.HasValue || s.Dias <= c.DiasFinal.Value)).ToList();
                    var previsoes = daClasse.Where(s => s.IsPrevisao).Sum(s => s.Saldo);
                    var titulos = daClasse.Where(s => !s.IsPrevisao).Sum(s => s.Saldo);
                    return new ResumoDeContasAPagarDTO.Item
                    {
                        IdClasse = c.Id,
                        NomeDaClasse = c.Nome,
                        DiasInicial = c.DiasInicial,
                        DiasFinal = c.DiasFinal,
                        Previsoes = previsoes,
                        Titulos = titulos,
                        PrevisoesETitulos = previsoes + titulos
                    };
                }).ToList()
            };
        }
    }
}
