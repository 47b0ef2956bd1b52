/*
 * Recomputes the exchange variation of open foreign-currency documents against one quotation of a
 * currency, in three passes: payables, receivables and purchase orders. Each pass loads its open
 * documents and their foreign-currency records, skips those already at the quotation's date and
 * rate, recalculates the rest and saves them. Payables and purchase orders use the sell rate;
 * receivables use the buy rate. For receivables it also rewrites or creates an accounting entry
 * between the client and the "to be realized" income or expense account. Every pass shares the one
 * repository field, and each pass commits on its own before the final commit.
 */
using Constants.VO;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;

namespace BusinessObjects.service
{
    /// <summary>
    /// Entry point for exchange revaluation of one currency; a new instance holds its own
    /// repository, so the entities loaded by one pass stay tracked for the later passes.
    /// </summary>
    public class AtualizadorDeValoresEmMoedaEstrangeira
    {
        /// <summary>
        /// Shared unit of work: entities attached with Associa and saved through its
        /// sub-repositories are only written when SubmitChanges is called.
        /// </summary>
        private readonly Repositorio repositorio = new Repositorio();

        /// <summary>
        /// Looks up today's quotation for the currency and runs the full revaluation with it.
        /// </summary>
        public void Atualiza(int idMoeda)
        {
            // A currency with no quotation for today ends the call with nothing changed and no
            // error.
            ValorDeMoedaDTO valorDeMoeda = new ValorDeMoedaReader().ConsultaValor(idMoeda, DateTime.Today);

            if (valorDeMoeda == null)
                return;

            // Both parametrized accounts are looked up before any pass runs, so a missing one
            // throws before any document is touched.
            ContaContabilBO contaDespesasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL");

            if (contaDespesasARealizar == null)
                throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");

            ContaContabilBO contaReceitasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL");

            if (contaReceitasARealizar == null)
                throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");

            // Each pass commits on its own; if a later pass throws, the earlier ones stay saved.
            atualizaContasAPagar(valorDeMoeda);
            atualizaContasAReceber(valorDeMoeda, contaDespesasARealizar, contaReceitasARealizar);
            atualizaOrdensDeCompra(valorDeMoeda);

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Same flow as the overload above, but for a quotation the caller already holds, with any
        /// date; the argument is not checked for null.
        /// </summary>
        public void Atualiza(ValorDeMoedaDTO valorDeMoeda)
        {
            ContaContabilBO contaDespesasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL");

            if (contaDespesasARealizar == null)
                throw new Exception("Conta contábil de despesas de variação cambial a realizar não encontrada!");

            ContaContabilBO contaReceitasARealizar = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL");

            if (contaReceitasARealizar == null)
                throw new Exception("Conta contábil de receitas de variação cambial a realizar não encontrada!");

            atualizaContasAPagar(valorDeMoeda);
            atualizaContasAReceber(valorDeMoeda, contaDespesasARealizar, contaReceitasARealizar);
            atualizaOrdensDeCompra(valorDeMoeda);

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Payables: each one updates its own variation and hands back the entry to save, if any.
        /// </summary>
        private void atualizaContasAPagar(ValorDeMoedaDTO valorDeMoeda)
        {
            var contasAPagar = repositorio.ContasAPagar.ListaContasAPagarComCambioEmAberto(valorDeMoeda.IdMoeda);

            // No open payables or no matching foreign-currency records ends the pass before
            // anything is saved.
            if (!contasAPagar.Any())
                return;
            
            repositorio.Associa(contasAPagar);

            var documentosEmMoedaEstrangeira = repositorio.DocumentosEmMoedaEstrangeira.Lista("Conta a Pagar", valorDeMoeda.IdMoeda).ToDictionary(d => d.IdDocumento);

            if (!documentosEmMoedaEstrangeira.Any())
                return;

            repositorio.Associa(documentosEmMoedaEstrangeira.Values);
            // The records, the existing variation entries and the accounting provisions are all
            // loaded before the loop, which reads each payable's record and provisions.
            repositorio.DocumentosEmMoedaEstrangeira.CarregaPool(documentosEmMoedaEstrangeira.Values.ToList());

            // Grouped by the payable id, because one payable can have several variation entries
            // over time.
            var lancamentos = repositorio.LancamentosContabeis.ListaLancamentosDeVariacaoCambialARealizar("Conta a Pagar", "Variação cambial de conta a pagar", valorDeMoeda.IdMoeda).ToLookup(c => c.IdOrigem);

            repositorio.Associa(lancamentos.SelectMany(group => group).ToList());

            var ids = contasAPagar.Select(c => c.Id).ToList();

            repositorio.ContasAPagar.CarregaPoolDeProvisoesContabeis(repositorio.ContasAPagar.ListaProvisoesContabeis(ids).ToLookup(c => c.IdContaAPagar));

            List<LancamentoContabilBO> lancamentosAAtualizar = new List<LancamentoContabilBO>();

            foreach (ContaAPagarBO contaAPagar in contasAPagar)
            {
                // A payable whose record is already at this quotation's date and sell rate is left
                // as it is.
                if (DateTime.Compare(contaAPagar.DocumentoEmMoedaEstrangeira.DataDoCambioFinal, valorDeMoeda.Data) == 0 && contaAPagar.DocumentoEmMoedaEstrangeira.TaxaDeCambioFinal == valorDeMoeda.ValorVenda)
                    continue;

                // Only the newest entry (highest Id) is handed on for the payable to update; older
                // entries stay unchanged.
                LancamentoContabilBO lancamentoJaRealizado = lancamentos.Contains(contaAPagar.Id) ? lancamentos[contaAPagar.Id].OrderByDescending(l => l.Id).First() : null;

                LancamentoContabilBO lancamentoAAtualizar = contaAPagar.AtualizaVariacaoCambialARealizar(valorDeMoeda.Data, valorDeMoeda.ValorVenda, lancamentoJaRealizado);

                // A null result means the payable produced no entry to save for this quotation.
                if (lancamentoAAtualizar == null)
                    continue;

                lancamentosAAtualizar.Add(lancamentoAAtualizar);
            }

            // All loaded payables and records are saved, including the skipped ones.
            repositorio.ContasAPagar.Salva(contasAPagar);
            repositorio.DocumentosEmMoedaEstrangeira.Salva(documentosEmMoedaEstrangeira.Values);
            repositorio.LancamentosContabeis.Salva(lancamentosAAtualizar);

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Receivables: unlike payables, this method itself sets the rate, recalculates the record
        /// and builds the accounting entry.
        /// </summary>
        private void atualizaContasAReceber(ValorDeMoedaDTO valorDeMoeda, ContaContabilBO contaDespesasARealizar, ContaContabilBO contaReceitasARealizar)
        {
            var contasAReceber = repositorio.ContasAReceber.ListaContasAReceberComCambioEmAberto(valorDeMoeda.IdMoeda);

            if (!contasAReceber.Any())
                return;

            repositorio.Associa(contasAReceber);

            // Only records in the open exchange situation are listed; they are keyed by
            // IdDocumento, which is matched against the receivable's Id.
            var documentosEmMoedaEstrangeira = repositorio.DocumentosEmMoedaEstrangeira.Lista("Conta a Receber", valorDeMoeda.IdMoeda, SituacaoDeCambioVO.EmAberto.Id).ToDictionary(d => d.IdDocumento);

            if (!documentosEmMoedaEstrangeira.Any())
                return;

            repositorio.Associa(documentosEmMoedaEstrangeira.Values);

            var lancamentos = repositorio.LancamentosContabeis.ListaLancamentosDeVariacaoCambialARealizar("Conta a Receber", "Variação cambial de conta a receber", valorDeMoeda.IdMoeda).ToLookup(c => c.IdOrigem);

            var ids = contasAReceber.Select(c => c.Id).ToList();

            var provisoes = repositorio.ContasAReceber.ListaPartidasContabeis(ids).ToLookup(c => c.IdContaAReceber);

            List<LancamentoContabilBO> lancamentosAAtualizar = new List<LancamentoContabilBO>();

            foreach (ContaAReceberBO contaAReceber in contasAReceber)
            {
                // A receivable with no open record is skipped.
                if (!documentosEmMoedaEstrangeira.ContainsKey(contaAReceber.Id)) continue;

                DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira = documentosEmMoedaEstrangeira[contaAReceber.Id];

                // Already at this quotation's date and buy rate: nothing to change.
                if (DateTime.Compare(documentoEmMoedaEstrangeira.DataDoCambioFinal, valorDeMoeda.Data) == 0 && documentoEmMoedaEstrangeira.TaxaDeCambioFinal == valorDeMoeda.ValorCompra) continue;

                documentoEmMoedaEstrangeira.TaxaDeCambioFinal = valorDeMoeda.ValorCompra;
                documentoEmMoedaEstrangeira.DataDoCambioFinal = valorDeMoeda.Data;
                // Calcula recomputes the record's totals from the new final rate; the receivable
                // takes its total variation, whose sign picks the accounts below.
                documentoEmMoedaEstrangeira.Calcula();

                contaAReceber.ValorDaVariacaoCambial = documentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;

                // If the receivable already has a variation entry, its newest one is rewritten in
                // place; otherwise a new entry is built.
                if (lancamentos.Contains(contaAReceber.Id))
                {
                    var lancamento = lancamentos[contaAReceber.Id].OrderByDescending(l => l.Id).First();
                    // The entry came from the lookup without Associa, so it is given the shared
                    // repository here.
                    lancamento.Repositorio = repositorio;

                    LancamentoContabilBO lancamentoAAtualizar = atualizaValoresDoLancamento(contaAReceber, lancamento, contaDespesasARealizar, contaReceitasARealizar, provisoes);
                    lancamentosAAtualizar.Add(lancamentoAAtualizar);
                }
                else
                {
                    var lancamentoAAtualizar = criaLancamento(contaAReceber, contaDespesasARealizar, contaReceitasARealizar, provisoes);
                    lancamentosAAtualizar.Add(lancamentoAAtualizar);
                }

            }

            repositorio.ContasAReceber.Salva(contasAReceber);
            repositorio.DocumentosEmMoedaEstrangeira.Salva(documentosEmMoedaEstrangeira.Values);
            repositorio.LancamentosContabeis.Salva(lancamentosAAtualizar);

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Rewrites both legs of an existing entry to match the new variation. Example: a variation
        /// of 150 sets Valor to 150, debits the client leg with 150 and credits 150 to the income
        /// account; -80 credits the client with 80 and debits 80 to the expense account.
        /// </summary>
        private LancamentoContabilBO atualizaValoresDoLancamento(ContaAReceberBO contaAReceber, LancamentoContabilBO lancamento, ContaContabilBO contaDespesasARealizar, ContaContabilBO contaReceitasARealizar, ILookup<int, PartidaContabilDeContaAReceberDTO> provisoes)
        {
            // The reference date moves to today, whatever date the entry had before.
            lancamento.DataReferencia = DateTime.Today;
            lancamento.Valor = Math.Abs(contaAReceber.ValorDaVariacaoCambial);

            // The client leg is the partida whose IdClienteFornecedor equals the receivable's
            // client.
            var partidaCliente = lancamento.Partidas.FirstOrDefault(p => p.IdClienteFornecedor == contaAReceber.IdCliente);

            if (partidaCliente == null)
                throw new Exception(string.Format("Partida do cliente da conta a receber {0} não encontrada!", contaAReceber.Id));

            // Zero is not greater than 0, so it falls into the credit branch with 0 and later
            // debits 0 to the expense account.
            if (contaAReceber.ValorDaVariacaoCambial > 0)
            {
                partidaCliente.ValorCredito = null;
                partidaCliente.ValorDebito = Math.Abs(contaAReceber.ValorDaVariacaoCambial);
            }
            else
            {
                partidaCliente.ValorCredito = Math.Abs(contaAReceber.ValorDaVariacaoCambial);
                partidaCliente.ValorDebito = null;
            }

            // The variation leg is the partida with no client (null or 0); without it the whole
            // pass throws.
            var partidaVariacaoCambial = lancamento.Partidas.FirstOrDefault(p => p.IdClienteFornecedor == null || p.IdClienteFornecedor == 0);

            if (partidaVariacaoCambial == null)
                throw new Exception(string.Format("Partida da variação cambial da conta a receber {0} não encontrada!", contaAReceber.Id));

            if (contaAReceber.ValorDaVariacaoCambial > 0)
            {
                partidaVariacaoCambial.IdContaContabil = contaReceitasARealizar.Id;
                partidaVariacaoCambial.ValorCredito = Math.Abs(contaAReceber.ValorDaVariacaoCambial);
                partidaVariacaoCambial.ValorDebito = null;
            }
            else
            {
                partidaVariacaoCambial.IdContaContabil = contaDespesasARealizar.Id;
                partidaVariacaoCambial.ValorCredito = null;
                partidaVariacaoCambial.ValorDebito = Math.Abs(contaAReceber.ValorDaVariacaoCambial);
            }

            return lancamento;
        }

        /// <summary>
        /// Builds a new two-leg entry for a receivable with no earlier variation entry, with the
        /// same sign rule as the rewrite above.
        /// </summary>
        private LancamentoContabilBO criaLancamento(ContaAReceberBO contaAReceber, ContaContabilBO contaDespesasARealizar, ContaContabilBO contaReceitasARealizar, ILookup<int, PartidaContabilDeContaAReceberDTO> provisoes)
        {
            // The account for the client leg is taken from this receivable's provision with a
            // client and the largest Valor; the lookup yields an empty sequence for a missing id,
            // so this ends as null.
            var partidaPrimeiraBaixa = provisoes[contaAReceber.Id].Any() ? provisoes[contaAReceber.Id].Where(p => p.IdClienteFornecedor > 0).OrderByDescending(p => p.Valor).FirstOrDefault() : null;

            LancamentoContabilBO lancamento = new LancamentoContabilBO
            {
                DataReferencia = DateTime.Today,
                Historico = "VARIAÇÃO CAMBIAL A REALIZAR REF.CONTA A RECEBER DE " + contaAReceber.Cliente.Nome+" "+contaAReceber.NumeroDocumento,
                IdAnoAgricola = contaAReceber.IdAnoAgricola,
                IdEmpresa = contaAReceber.IdEmpresa,
                IdOrigem = contaAReceber.Id,
                NumeroDocumento = contaAReceber.NumeroDocumento,
                Origem = "Variação cambial de conta a receber",
                Repositorio = repositorio,
                Valor = Math.Abs(contaAReceber.ValorDaVariacaoCambial)
            };

            // Variation leg: the income account when positive, else the expense account; a zero
            // variation leaves both its credit and its debit null.
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida
            {
                IdContaContabil = contaAReceber.ValorDaVariacaoCambial > 0 ? contaReceitasARealizar.Id : contaDespesasARealizar.Id,
                ValorCredito = contaAReceber.ValorDaVariacaoCambial > 0 ? contaAReceber.ValorDaVariacaoCambial : null,
                ValorDebito = contaAReceber.ValorDaVariacaoCambial < 0 ? Math.Abs(contaAReceber.ValorDaVariacaoCambial) : null
            });

            // Client leg, mirroring the variation leg: a debit for a positive variation, a credit
            // for a negative one.
            var partidaDoDocumento = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAReceber.IdCliente,
                ValorCredito = contaAReceber.ValorDaVariacaoCambial < 0 ? Math.Abs(contaAReceber.ValorDaVariacaoCambial) : null,
                ValorDebito = contaAReceber.ValorDaVariacaoCambial > 0 ? contaAReceber.ValorDaVariacaoCambial : null
            };

            // Account of the client leg, in order: the provision found above, then the client's
            // IdContaFornecedor, then the parametrized clients account, and 0 when that lookup
            // finds nothing.
            if (partidaPrimeiraBaixa != null)
                partidaDoDocumento.IdContaContabil = partidaPrimeiraBaixa.IdContaContabil;
            else if (contaAReceber.Cliente != null && contaAReceber.Cliente.IdContaFornecedor != null)
                partidaDoDocumento.IdContaContabil = contaAReceber.Cliente.IdContaFornecedor.Value;
            else
                partidaDoDocumento.IdContaContabil = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES")?.Id ?? 0;

            lancamento.AdicionaPartida(partidaDoDocumento);

            return lancamento;
        }

        /// <summary>
        /// Purchase orders: reads the orders through a DAO, not the repository, and revalues their
        /// open records at the sell rate.
        /// </summary>
        private void atualizaOrdensDeCompra(ValorDeMoedaDTO valorDeMoeda)
        {
            List<OrdemDeCompraEntity> ordensDeCompra = new OrdemDeCompraDAO().ListaOrdensEmMoedaEstrangeiraComSaldoAReceber(valorDeMoeda.IdMoeda);

            if (!ordensDeCompra.Any())
                return;

            var documentosEmMoedaEstrangeira = repositorio.DocumentosEmMoedaEstrangeira.Lista("Ordem de Compra", valorDeMoeda.IdMoeda, SituacaoDeCambioVO.EmAberto.Id).ToDictionary(d => d.IdDocumento);

            if (!documentosEmMoedaEstrangeira.Any())
                return;

            repositorio.Associa(documentosEmMoedaEstrangeira.Values);

            foreach (OrdemDeCompraEntity ordem in ordensDeCompra)
            {
                // Orders are matched to records by order Id; an order without an open record is
                // skipped.
                if (!documentosEmMoedaEstrangeira.ContainsKey(ordem.Id)) continue;

                DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira = documentosEmMoedaEstrangeira[ordem.Id];

                if (DateTime.Compare(documentoEmMoedaEstrangeira.DataDoCambioFinal, valorDeMoeda.Data) == 0 && documentoEmMoedaEstrangeira.TaxaDeCambioFinal == valorDeMoeda.ValorVenda) continue;

                documentoEmMoedaEstrangeira.TaxaDeCambioFinal = valorDeMoeda.ValorVenda;
                documentoEmMoedaEstrangeira.DataDoCambioFinal = valorDeMoeda.Data;
                documentoEmMoedaEstrangeira.Calcula();

                // After Calcula, the order takes the record's total at the final rate and its
                // total variation.
                ordem.ValorAtualEmMoedaCorrente = documentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                ordem.ValorDaVariacaoCambial = documentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
            }

            // The repository saves only the foreign-currency records; the orders come from the DAO
            // and are not attached to the repository.
            repositorio.DocumentosEmMoedaEstrangeira.Salva(documentosEmMoedaEstrangeira.Values);
            repositorio.SubmitChanges();
        }

    }
}
