/*
 * Merges, rescales and copies the debit and credit lines (partidas) of an accounting entry.
 * ConsolidaPartidas folds lines that share a side, account, cost center, business unit and
 * client/supplier into a single line, then lists debits before credits. RecalculaPartidas splits
 * an entry's lines by side and passes each group to RecalculaDebitos or RecalculaCreditos, which
 * rescale the group to the entry's Valor. The class keeps no state, so its methods can be called
 * in any order.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DataTransfer.DTO;
using System.Linq;
using Domain.ContabilidadeGerencial;
using System;

namespace Domain.service {
    public class LancamentoContabilFacilities {

        /// <summary>
        /// Mutates partidasConsolidadas in place and never changes the source partidas themselves,
        /// because new lines are added as clones.
        /// </summary>
        public void ConsolidaPartidas(BindingList<LancamentoContabilDTO.Partida> partidasConsolidadas, IEnumerable<LancamentoContabilDTO.Partida> partidas)
        {
            foreach (LancamentoContabilDTO.Partida partida in partidas)
            {
                // A match needs the same side (both debits null or both credits null) plus equal
                // account, cost center, business unit and client/supplier ids; the first match
                // wins.
                LancamentoContabilDTO.Partida partidaDestino =  partidasConsolidadas.Where(p => (p.ValorDebito == null && partida.ValorDebito == null || p.ValorCredito == null && partida.ValorCredito == null) 
                    && p.IdContaContabil == partida.IdContaContabil && p.IdCentroDeCustos == partida.IdCentroDeCustos
                    && p.IdUnidadeDeNegocios == partida.IdUnidadeDeNegocios && p.IdClienteFornecedor == partida.IdClienteFornecedor).FirstOrDefault();
                if (partidaDestino == null)
                {
                    partidaDestino = partida.Clona();
                    // The copy is given Id 0 and a null TimeStamp, so it does not carry the source
                    // line's identity.
                    partidaDestino.Id = 0;
                    partidaDestino.TimeStamp = null;
                    partidasConsolidadas.Add(partidaDestino);
                }
                else
                {
                    // The amount is added to whichever side the existing line already holds.
                    if (partidaDestino.ValorDebito != null)
                        partidaDestino.ValorDebito += partida.ValorDebito;
                    else
                        partidaDestino.ValorCredito += partida.ValorCredito;
                }
            }

            // The list is rebuilt with every debit line first, then every credit line, each group
            // in its earlier order.
            List<LancamentoContabilDTO.Partida> ValorConsolidadoDebito = partidasConsolidadas.Where(partida => partida.ValorDebito.HasValue).ToList();
            List<LancamentoContabilDTO.Partida> ValorConsolidadoCredito = partidasConsolidadas.Where(partida => partida.ValorCredito.HasValue).ToList();
            partidasConsolidadas.Clear();
            foreach (LancamentoContabilDTO.Partida partida in ValorConsolidadoDebito)
            {
                partidasConsolidadas.Add(partida);
            }
            foreach (LancamentoContabilDTO.Partida partida in ValorConsolidadoCredito)
            {
                partidasConsolidadas.Add(partida);
            }
        }

        public void RecalculaPartidas(LancamentoContabilDTO lancamento)
        {
            if (lancamento.Partidas == null)
                return;

            // Valor.Value throws InvalidOperationException when the entry has lines but no Valor.
            List<LancamentoContabilDTO.Partida> Debitos = lancamento.Partidas.Where(p => p.ValorDebito.HasValue).ToList();
            List<LancamentoContabilDTO.Partida> Creditos = lancamento.Partidas.Where(p => p.ValorCredito.HasValue).ToList();
            RecalculaDebitos(Debitos, lancamento.Valor.Value);
            RecalculaCreditos(Creditos, lancamento.Valor.Value);
        }

        /// <summary>
        /// Rescales the debits in proportion so that they sum to valorDeReferencia. Example: debits
        /// 1, 1, 1 and a reference of 100 give 33.33 each, which sums to 99.99, so the last line
        /// becomes 33.34.
        /// </summary>
        public void RecalculaDebitos(List<LancamentoContabilDTO.Partida> debitos, decimal valorDeReferencia)
        {
            if (!debitos.Any())
                return;

            if (valorDeReferencia == 0)
                return;

            decimal soma = debitos.Select(p => p.ValorDebito.Value).Sum();

            foreach (LancamentoContabilDTO.Partida partida in debitos)
            {
                // Math.Round on a decimal uses banker's rounding by default. When soma is 0, every
                // line becomes 0, and the whole reference value then goes to the last line.
                partida.ValorDebito = soma == 0 ? 0 : Math.Round(partida.ValorDebito.Value / soma * valorDeReferencia, 2);
            }

            soma = debitos.Select(p => p.ValorDebito.Value).Sum();

            decimal diferenca = valorDeReferencia - soma;

            if (diferenca == 0)
                return;

            // The last line absorbs the rounding remainder, so the group's total equals the
            // reference exactly.
            LancamentoContabilDTO.Partida ultimaPartida = debitos.Last();
            ultimaPartida.ValorDebito += diferenca;
        }

        /// <summary>
        /// Works like RecalculaDebitos, but on ValorCredito.
        /// </summary>
        public void RecalculaCreditos(List<LancamentoContabilDTO.Partida> creditos, decimal valorDeReferencia)
        {
            if (!creditos.Any())
                return;

            if (valorDeReferencia == 0)
                return;

            decimal soma = creditos.Select(p => p.ValorCredito.Value).Sum();

            foreach (LancamentoContabilDTO.Partida partida in creditos)
            {
                partida.ValorCredito = soma == 0 ? 0 : Math.Round(partida.ValorCredito.Value / soma * valorDeReferencia, 2);
            }

            soma = creditos.Select(p => p.ValorCredito.Value).Sum();

            decimal diferenca = valorDeReferencia - soma;

            if (diferenca == 0)
                return;

            LancamentoContabilDTO.Partida ultimaPartida = creditos.Last();
            ultimaPartida.ValorCredito += diferenca;
        }

        /// <summary>
        /// Returns a new list of Clona copies. Unlike ConsolidaPartidas, it keeps each copy's Id.
        /// An empty input gives an empty list.
        /// </summary>
        public List<LancamentoContabilDTO.Partida> ClonaPartidas(List<LancamentoContabilDTO.Partida> partidas)
        {
            List<LancamentoContabilDTO.Partida> partidasClonadas = new List<LancamentoContabilDTO.Partida>();
            foreach (LancamentoContabilDTO.Partida partida in partidas)
            {
                partidasClonadas.Add(partida.Clona());
            }
            return partidasClonadas;
        }

        /// <summary>
        /// Sums the debit values posted to the given account. It returns 0 for a null account, a
        /// null list or no matching debits.
        /// </summary>
        public decimal ValorDespesasAReembolsar(ContaContabilBO contaDeDespesasAReembolsar, BindingList<LancamentoContabilDTO.Partida> partidas)
        {
            if (contaDeDespesasAReembolsar == null)
                return 0;

            if (partidas == null)
                return 0;

            return partidas.Where(p => p.ValorDebito != null && p.IdContaContabil == contaDeDespesasAReembolsar.Id).Select(p => p.ValorDebito.Value).Sum();
        }
    }
}
