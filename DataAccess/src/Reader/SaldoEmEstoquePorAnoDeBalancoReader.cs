/*
 * Computes year-end stock balances in two steps. The database groups the movements by account,
 * item, place, unit and calendar year, summing signed quantities into each year's net change. In
 * memory, a running total per position across its years then turns those changes into balances,
 * and years ending at zero are dropped.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class SaldoEmEstoquePorAnoDeBalancoReader : BasicReader, ISaldoEmEstoquePorAnoDeBalancoReader
    {
        /// <summary>
        /// The stock of the crop's items in the company's storage places at the end of each calendar
        /// year that has movements, by item, place and unit, with the stock group's account; places
        /// whose balance is zero are left out.
        /// </summary>
        public List<SaldoEmEstoquePorAnoDeBalancoDTO> ListaSaldos(int idEmpresa, int idCultura)
        {
            // An "ENTRADA" movement adds its quantity, and every other nature subtracts it. The
            // stock group's account is part of the key, so it travels with each position.
            var movimentos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                              join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                              join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                              join local in Db.GetTable<LocalDeArmazenagemEntity>() on movimento.IdLocal equals local.Id
                              where item.IdCultura == idCultura && local.IdEmpresa == idEmpresa
                              group movimento by new { grupo.IdContaContabil, movimento.IdItem, movimento.IdLocal, movimento.IdUnidadeDeMedida, movimento.DataEHora.Year } into grupos
                              select new SaldoEmEstoquePorAnoDeBalancoDTO
                              {
                                  IdContaContabil = grupos.Key.IdContaContabil,
                                  IdItem = grupos.Key.IdItem,
                                  IdLocal = grupos.Key.IdLocal,
                                  IdUnidadeDeMedida = grupos.Key.IdUnidadeDeMedida,
                                  AnoDeBalanco = grupos.Key.Year,
                                  Saldo = grupos.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade)
                              }).ToList();

            var saldos = new List<SaldoEmEstoquePorAnoDeBalancoDTO>();
            // A position is the same account, item, place and unit. Its years are summed in
            // ascending order.
            foreach (var posicao in movimentos.GroupBy(m => new { m.IdContaContabil, m.IdItem, m.IdLocal, m.IdUnidadeDeMedida }))
            {
                decimal saldo = 0;
                // For example, net changes of +100, -100 and +30 over three consecutive years give
                // balances of 100, 0 (omitted) and 30.
                foreach (var ano in posicao.OrderBy(m => m.AnoDeBalanco))
                {
                    saldo += ano.Saldo;
                    // Each DTO's Saldo is overwritten in place, turning a yearly change into a
                    // year-end balance.
                    ano.Saldo = saldo;
                    // A year with no movements has no row, even when the carried balance is
                    // non-zero.
                    if (saldo != 0) saldos.Add(ano);
                }
            }
            // The result is ordered by year, then item, then place, regardless of the grouping
            // order above.
            return saldos.OrderBy(s => s.AnoDeBalanco).ThenBy(s => s.IdItem).ThenBy(s => s.IdLocal).ToList();
        }
    }
}
