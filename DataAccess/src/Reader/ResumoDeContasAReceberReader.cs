/*
 * Loads every receivable with what was received on it subtracted in one query, keeps only positive
 * balances in memory, and turns each due date into days from today. Each class then filters that
 * same list on its own and sums forecasts and titles separately, so overlapping ranges count a
 * receivable in each class and gaps count it in none.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What is still to receive, forecasts and titles apart, in each class of receivables: a class
    /// holds the receivables falling due between its first and last day counted from today (an
    /// open end takes all beyond it, overdue ones count negative days). The companies restrict
    /// the receivables only when the filter says so.
    /// </summary>
    public class ResumoDeContasAReceberReader : BasicReader
    {
        public ResumoDeContasAReceberDTO ListaResumo(FiltroDoResumoDeContasAReceberDTO filtro)
        {
            var referencia = DateTime.Today;
            // A null filter means no company restriction.
            var filtrarEmpresas = filtro != null && filtro.IsFiltrarEmpresas;
            // With IsFiltrarEmpresas set but no ids, this empty list matches no company, so every
            // class sums to zero.
            var idsEmpresas = filtro?.IdsEmpresas ?? new List<int>();

            // Received is principal plus exchange variation of the receipts; with no receipts the
            // nullable sum is null and becomes 0.
            var saldos = (from conta in Db.GetTable<ContaAReceber>()
                          where !filtrarEmpresas || idsEmpresas.Contains(conta.IdEmpresa)
                          let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id)
                                           .Sum(r => (decimal?)(r.ValorPrincipal + r.ValorDaVariacaoCambial)) ?? 0m
                          select new
                          {
                              // Balances of zero or below (fully or over received) are dropped
                              // after the query.
                              conta.DataVencimento,
                              IsPrevisao = conta.Tipo == "Previsao",
                              Saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - recebido
                          }).ToList()
                         .Where(s => s.Saldo > 0m)
                         .Select(s => new { Dias = (s.DataVencimento.Date - referencia).Days, s.IsPrevisao, s.Saldo })
                         .ToList();

            // Classes with an open start sort first via int.MinValue; equal starts fall back to
            // Id.
            var classes = Db.GetTable<ClasseDeContaAReceberEntity>().Select(c => new { c.Id, c.Nome, c.DiasInicial, c.DiasFinal }).ToList()
                .OrderBy(c => c.DiasInicial ?? int.MinValue).ThenBy(c => c.Id);

            return new ResumoDeContasAReceberDTO
            {
                Itens = classes.Select(c =>
                {
                    // Both bounds are inclusive: due in 3 days gives Dias 3, inside a 0 to 30
                    // class; overdue by 2 gives -2, outside it.
                    var daClasse = saldos.Where(s => (!c.DiasInicial.HasValue || s.Dias >= c.DiasInicial.Value) &&
                                                     (!c.DiasFinal.HasValue || s.Dias <= c.DiasFinal.Value)).ToList();
                    var previsoes = daClasse.Where(s => s.IsPrevisao).Sum(s => s.Saldo);
                    var titulos = daClasse.Where(s => !s.IsPrevisao).Sum(s => s.Saldo);
                    return new ResumoDeContasAReceberDTO.Item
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
