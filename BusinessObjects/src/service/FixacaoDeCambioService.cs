/*
 * Applies a fixed exchange rate to documents named in a FixacaoDeCambioDTO: payables, receivables
 * or purchase orders. For payables and receivables, it loads the documents and their stored
 * exchange-variation ledger entries, then copies the DTO's variation onto each document. It then
 * deletes the stored entry when nothing is left to realize, or rebuilds it under the stored ids.
 * All changes go through one shared Repositorio, which is submitted before the IRPF entries of the
 * rebuilt ledger entries are updated. Purchase orders only get new values and are submitted
 * through WorkingUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects.manager;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.interfaces;
using Domain.IRPF;

namespace BusinessObjects.service
{
    public class FixacaoDeCambioService
    {
        private readonly Repositorio repositorio = new Repositorio();

        public void AtualizaContasAPagar(FixacaoDeCambioDTO fixacao)
        {
            var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();

            // ToDictionary throws if two DTO documents share an IdDocumento.
            var documentos = fixacao.Documentos.ToDictionary(d => d.IdDocumento);
            var ids = fixacao.Documentos.Select(d => d.IdDocumento).ToList();
            var contasAPagar = new ContaAPagarDAO().Lista(ids);
            // Any id that does not resolve to a payable aborts the whole operation before anything
            // is changed.
            if (contasAPagar.Count != fixacao.Documentos.Count)
                throw new Exception("Uma ou mais contas a pagar não foram localizadas!");

            new ContasAPagarManager().CarregaLancamentosContabeis(contasAPagar, false);
            // Keyed by origin document, so a stored variation entry is found by payable id; two
            // entries with the same origin make ToDictionary throw.
            var lancamentos = new LancamentoContabilRepository()
                .Lista("Variação cambial de conta a pagar", ids)
                .ToDictionary(l => l.IdOrigem);
            var lancamentosAtualizados = new List<LancamentoContabilBO>();
            foreach (var conta in contasAPagar)
            {
                if (!documentos.ContainsKey(conta.Id)) continue;

                var doc = documentos[conta.Id];

                conta.ValorDaVariacaoCambial = doc.ValorDaVariacaoCambialTotal;
                // Total is rebuilt from its parts, e.g. principal 1000 + fine 10 + paid interest 5
                // - discount 15 + variation 50 = 1050.
                conta.Valor = conta.ValorPrincipal + conta.ValorDaMulta + conta.ValorDosJurosPagos + conta.ValorDosJurosProvisionados + conta.ValorDeOutrosAcrescimos - conta.ValorDosDescontos + conta.ValorDaVariacaoCambial;
                
                // When the new variation equals what was already paid, the stored entry is
                // deleted. If IRPF is enabled and the entry's reference date is after the IRPF
                // closing date, its IRPF entry is deleted too.
                if (conta.ValorDaVariacaoCambial - conta.ValorDaVariacaoCambialPaga == decimal.Zero && lancamentos.ContainsKey(conta.Id))
                {
                    repositorio.LancamentosContabeis.Exclui(lancamentos[conta.Id].Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentos[conta.Id].DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentos[conta.Id].Id);
                }
                else
                {
                    if (conta.LancamentoContabil == null) continue;
                    var novo = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(conta, contasParametrizadas);
                    novo.Repositorio = repositorio;
                    // Only payables with a stored entry get a rebuilt one. A zero variation
                    // without a stored entry also reaches this point and is skipped without
                    // saving.
                    if (!lancamentos.ContainsKey(conta.Id)) continue;

                    // Carries the stored ids and timestamps over so the rebuilt entry takes the
                    // place of the stored one.
                    reaproveitaIds(lancamentos[conta.Id], novo);
                    repositorio.LancamentosContabeis.Salva(novo);
                    lancamentosAtualizados.Add(novo);
                }
            }
            repositorio.SubmitChanges();
            // Receives only rebuilt entries; deleted ones were handled above.
            new LancamentoIRPFService(repositorio).AtualizaLancamentoIRPF(lancamentosAtualizados);
        }

        public void AtualizaContasAReceber(FixacaoDeCambioDTO fixacao)
        {
            var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();

            var documentos = fixacao.Documentos.ToDictionary(d => d.IdDocumento);
            var ids = fixacao.Documentos.Select(d => d.IdDocumento).ToList();
            // Same flow as for payables, except that the total is not recomputed.
            var contasAReceber = new ContaAReceberDAO().Lista(ids);
            if (contasAReceber.Count != fixacao.Documentos.Count)
                throw new Exception("Uma ou mais contas a receber não foram localizadas!");

            new ContasAReceberManager().CarregaLancamentosContabeis(contasAReceber, false);
            var lancamentos = new LancamentoContabilRepository()
                .Lista("Variação cambial de conta a receber", ids)
                .ToDictionary(l => l.IdOrigem);
            var lancamentosAtualizados = new List<LancamentoContabilBO>();
            foreach (var conta in contasAReceber)
            {
                if (!documentos.ContainsKey(conta.Id)) continue;

                var doc = documentos[conta.Id];

                conta.ValorDaVariacaoCambial = doc.ValorDaVariacaoCambialTotal;

                // The deletion case depends on ValorDaVariacaoCambialAReceber rather than on the
                // difference between total and paid variation.
                if (conta.ValorDaVariacaoCambialAReceber == decimal.Zero && lancamentos.ContainsKey(conta.Id))
                {
                    repositorio.LancamentosContabeis.Exclui(lancamentos[conta.Id].Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentos[conta.Id].DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentos[conta.Id].Id);
                }
                else
                {
                    if (conta.LancamentoContabil == null) continue;
                    var novo = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(conta, contasParametrizadas);
                    novo.Repositorio = repositorio;
                    if (!lancamentos.ContainsKey(conta.Id)) continue;

                    reaproveitaIds(lancamentos[conta.Id], novo);
                    repositorio.LancamentosContabeis.Salva(novo);
                    lancamentosAtualizados.Add(novo);
                }
            }
            repositorio.SubmitChanges();
            new LancamentoIRPFService(repositorio).AtualizaLancamentoIRPF(lancamentosAtualizados);
        }

        /// <summary>
        /// Only updates values; no ledger or IRPF entries are involved.
        /// </summary>
        public void AtualizaOrdensDeCompra(FixacaoDeCambioDTO fixacao)
        {
            var documentos = fixacao.Documentos.ToDictionary(d => d.IdDocumento);
            var ids = fixacao.Documentos.Select(d => d.IdDocumento).ToList();
            var ocs = new OrdemDeCompraDAO().Lista(ids);
            if (ocs.Count != fixacao.Documentos.Count)
                throw new Exception("Uma ou mais ordens de compra não foram localizadas!");

            foreach (var oc in ocs)
            {
                if (!documentos.ContainsKey(oc.Id)) continue;
                var doc = documentos[oc.Id];

                oc.ValorAtualEmMoedaCorrente = doc.ValorTotalAoCambioFinal;
                oc.ValorDaVariacaoCambial = doc.ValorDaVariacaoCambialTotal;
            }
            // Submits through WorkingUnit's context instead of the repositorio field used by the
            // other two methods.
            WorkingUnit.GetDb().SubmitChanges();
        }

        /// <summary>
        /// Copies the stored entry's identity onto the rebuilt one. The first two partidas are
        /// matched by position and copied only when both entries have that position: if the new
        /// entry has two partidas and the old one has one, only index 0 is copied.
        /// </summary>
        private void reaproveitaIds(LancamentoContabilBO lancamentoAnterior, LancamentoContabilBO lancamento)
        {
            lancamento.Id = lancamentoAnterior.Id;
            lancamento.TimeStamp = lancamentoAnterior.TimeStamp;

            if (lancamento.Partidas.Count >= 1 && lancamentoAnterior.Partidas.Count >= 1)
            {
                lancamento.Partidas[0].Id = lancamentoAnterior.Partidas[0].Id;
                lancamento.Partidas[0].TimeStamp = lancamentoAnterior.Partidas[0].TimeStamp;
                lancamento.Partidas[0].IdLancamento = lancamentoAnterior.Partidas[0].IdLancamento;
            }
            if (lancamento.Partidas.Count >= 2 && lancamentoAnterior.Partidas.Count >= 2)
            {
                lancamento.Partidas[1].Id = lancamentoAnterior.Partidas[1].Id;
                lancamento.Partidas[1].TimeStamp = lancamentoAnterior.Partidas[1].TimeStamp;
                lancamento.Partidas[1].IdLancamento = lancamentoAnterior.Partidas[1].IdLancamento;
            }
        }
    }
}
