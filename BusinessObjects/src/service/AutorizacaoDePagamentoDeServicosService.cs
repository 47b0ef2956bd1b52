/*
 * Records a payment authorization for a service, links the records it pays for to it, creates one
 * payable per installment and logs transactions, while cancellation reverses those links, deletes
 * the payables and then the authorization. The service type string picks the path each time:
 * transport documents, romaneios or service orders, and a matching Origem string for the payables.
 * Both public methods and the accounting helper share the single repository field, so attached
 * entities and pending changes live in one context until SubmitChanges. In SalvaAutorizacao the
 * authorization is saved before anything else, and the later steps read autorizacao.Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.interfaces;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    public class AutorizacaoDePagamentoDeServicosService
    {
        /// <summary>
        /// One repository instance per service object, shared by both public methods and the
        /// accounting helper; entities are attached to it with Associa and committed with
        /// SubmitChanges.
        /// </summary>
        private readonly IRepositorio repositorio = new DataAccess.Context.Repositorio();

        public void SalvaAutorizacao(AutorizacaoDePagamentoDeServicosDTO autorizacao, string sessionId)
        {
            // Saved first because later steps read autorizacao.Id, both for each payable's
            // IdOrigem and for the transaction log.
            new AutorizacaoDePagamentoDeServicosRepository().Salva(autorizacao);

            // Matching is on exact strings; a type with no case links nothing, yet installments
            // still become payables, whose Origem criaContaAPagar then leaves unset.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra":
                    List<ConhecimentoDeTransporteBO> conhecimentosDeCompra = repositorio.ConhecimentosDeTransporte.ListaConhecimentos(autorizacao.IdsOrigens);
                    // The loaded documents are attached to the shared context before being
                    // changed, so SalvaConhecimentos and SubmitChanges persist the new link.
                    repositorio.Associa(conhecimentosDeCompra);
                    foreach (ConhecimentoDeTransporteBO conhecimentoDeCompra in conhecimentosDeCompra)
                    {
                        conhecimentoDeCompra.VinculaAutorizacaoDePagamentoDeServicos(autorizacao);
                    }
                    repositorio.ConhecimentosDeTransporte.SalvaConhecimentos(conhecimentosDeCompra);
                    repositorio.SubmitChanges();
                    break;
                // Sales freight takes the same linking path as purchase freight, but the
                // transaction log switch below has no case for it.
                case "Frete de Venda":
                    List<ConhecimentoDeTransporteBO> conhecimentosDeVenda = repositorio.ConhecimentosDeTransporte.ListaConhecimentos(autorizacao.IdsOrigens);
                    repositorio.Associa(conhecimentosDeVenda);
                    foreach (ConhecimentoDeTransporteBO conhecimentoDeVenda in conhecimentosDeVenda)
                    {
                        conhecimentoDeVenda.VinculaAutorizacaoDePagamentoDeServicos(autorizacao);
                    }
                    repositorio.ConhecimentosDeTransporte.SalvaConhecimentos(conhecimentosDeVenda);
                    repositorio.SubmitChanges();
                    break;
                case "Frete de Grãos":
                    // Grain freight and mechanization are linked by separate repositories that
                    // take the whole DTO, without the shared repository's SubmitChanges.
                    new RomaneioRepository().VinculaAutorizacaoDePagamentoDeServicos(autorizacao);
                    break;
                case "Mecanização Agrícola":
                    new OrdemDeServicoRepository().VinculaAutorizacaoDePagamentoDeServicos(autorizacao);
                    // After the orders are linked, accounting entries are posted for any of them
                    // that have none yet.
                    contabilizaOrdensDeServicosAindaNaoContabilizadas(autorizacao);
                    break;
            }

            // Looked up after linking, so a missing agricultural year throws after the
            // authorization and its links were already saved.
            AnoAgricolaBO anoAgricola = repositorio.AnosAgricolas.ConsultaAno(autorizacao.Data);

            if (anoAgricola == null)
                throw new Exception(String.Format("Ano referente à data de {0:dd/MM/yyyy} não cadastrado!", autorizacao.Data));

            // Starts at 0 and is pre-incremented, so with three installments and NumeroDeParcelas
            // 3 the labels are "1/3", "2/3", "3/3".
            int numero = 0;
            List<ContaAPagar> contasAPagar = new List<ContaAPagar>();
            foreach (AutorizacaoDePagamentoDeServicosDTO.Parcela parcela in autorizacao.Parcelas)
            {
                ContaAPagar contaAPagar = criaContaAPagar(autorizacao, parcela, anoAgricola.Id, ++numero);
                contasAPagar.Add(contaAPagar);
            }

            // All payables are included in one call before the log loop, which reads each
            // payable's Id.
            new ContaAPagarRepository().Inclui(contasAPagar);

            foreach (ContaAPagar contaAPagar in contasAPagar)
            {
                // One "CONTAS A PAGAR" inclusion entry is written per payable.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "INCLUSÃO", contaAPagar.Id);
            }

            // One authorization entry per type; "Frete de Venda" has no case, so it gets only the
            // payable entries.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra":
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES DE COMPRAS", "AUTORIZAÇÃO DE PGTO", autorizacao.Id);
                    break;

                case "Frete de Grãos":
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES", "AUTORIZAÇÃO DE PGTO", autorizacao.Id);
                    break;

                case "Mecanização Agrícola":
                    new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "AUTORIZAÇÃO DE PGTO", autorizacao.Id);
                    break;
            }
        }

        public void CancelaAutorizacao(int idAutorizacao, string sessionId)
        {
            // Loaded through the DAO rather than the shared repository; an unknown id throws
            // before anything is changed.
            AutorizacaoDePagamentoDeServicosEntity autorizacao = new AutorizacaoDePagamentoDeServicosDAO().Consulta(idAutorizacao);

            if (autorizacao == null)
                throw new Exception("Autorizacao de pagamento não encontrada!");

            // Each case unlinks the sources, deletes payables by the same Origem string
            // criaContaAPagar assigns for that type, and logs the cancellation; the strings must
            // match for the payables to be found.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra":
                    List<ConhecimentoDeTransporteBO> conhecimentosDeCompra = repositorio.ConhecimentosDeTransporte.ListaConhecimentosVinculadosAAutorizacaoDePagamento(idAutorizacao);
                    repositorio.Associa(conhecimentosDeCompra);
                    foreach (ConhecimentoDeTransporteBO conhecimentoDeCompra in conhecimentosDeCompra)
                    {
                        conhecimentoDeCompra.DesvinculaAutorizacaoDePagamentoDeServicos();
                    }
                    repositorio.ConhecimentosDeTransporte.SalvaConhecimentos(conhecimentosDeCompra);
                    repositorio.SubmitChanges();
                    new ContaAPagarRepository().ExcluiContasAPagar("FreteDeCompra", idAutorizacao);
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES DE COMPRAS", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;
                case "Frete de Venda":
                    List<ConhecimentoDeTransporteBO> conhecimentosDeVenda = repositorio.ConhecimentosDeTransporte.ListaConhecimentosVinculadosAAutorizacaoDePagamento(idAutorizacao);
                    repositorio.Associa(conhecimentosDeVenda);
                    foreach (ConhecimentoDeTransporteBO conhecimentoDeVenda in conhecimentosDeVenda)
                    {
                        conhecimentoDeVenda.DesvinculaAutorizacaoDePagamentoDeServicos();
                    }
                    repositorio.ConhecimentosDeTransporte.SalvaConhecimentos(conhecimentosDeVenda);
                    repositorio.SubmitChanges();
                    new ContaAPagarRepository().ExcluiContasAPagar("FreteDeVenda", idAutorizacao);
                    new TransacaoRealizadaService().Salva(sessionId, "CONHECIMENTOS DE TRANSPORTE", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;
                case "Frete de Grãos":
                    new RomaneioRepository().DesvinculaAutorizacaoDePagamentoDeServicos(idAutorizacao);
                    new ContaAPagarRepository().ExcluiContasAPagar("FreteDeGraos", idAutorizacao);
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;
                case "Mecanização Agrícola":
                    new OrdemDeServicoRepository().DesvinculaAutorizacaoDePagamentoDeServicos(idAutorizacao);
                    new ContaAPagarRepository().ExcluiContasAPagar("Servicos", idAutorizacao);
                    new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;
            }

            // The authorization is deleted only after its sources are unlinked and its payables
            // removed.
            new AutorizacaoDePagamentoDeServicosRepository().Exclui(autorizacao);

            // For "Frete de Compra" and "Frete de Grãos" this writes a second cancellation entry
            // with the same arguments as the one in the first switch.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra":
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES DE COMPRAS", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;

                case "Frete de Grãos":
                    new TransacaoRealizadaService().Salva(sessionId, "FRETES", "CANCELAMENTO AUTORIZAÇÃO PGTO", idAutorizacao);
                    break;
            }
        }

        /// <summary>
        /// Finds which IdsOrigens have no "Ordem de serviço" entry, creates one per such order
        /// against the parametrized account, commits, then updates IRPF entries; with IdsOrigens
        /// [10, 11, 12] and an entry only for 11, orders 10 and 12 are posted.
        /// </summary>
        private void contabilizaOrdensDeServicosAindaNaoContabilizadas(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            // ToDictionary keyed by IdOrigem throws if two listed entries share the same IdOrigem.
            Dictionary<int, LancamentoContabilBO> lancamentosContabeis = repositorio.LancamentosContabeis.Lista("Ordem de serviço", autorizacao.IdsOrigens).ToDictionary(l => l.IdOrigem);

            List<int> idsOrigensNaoContabilizadas = new List<int>();
            foreach (int idOrigem in autorizacao.IdsOrigens)
            {
                if (!lancamentosContabeis.ContainsKey(idOrigem))
                    idsOrigensNaoContabilizadas.Add(idOrigem);
            }

            // Returns when every order is already posted, so the account parameter is not checked
            // and nothing is committed.
            if (!idsOrigensNaoContabilizadas.Any())
                return;

            List<OrdemDeServicoBO> ordens = repositorio.OrdensDeServicos.ListaOrdens(idsOrigensNaoContabilizadas);

            // The parameter is needed only when something must be posted; if it is missing this
            // throws before any entry is created.
            ContaContabilBO contaServicosInternos = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_DEBITO_SERVICOS_INTERNOS");
            if (contaServicosInternos == null)
                throw new Exception("Conta para contabilização de serviços de terceiros não encontrada. Verifique os parâmetros do sistema!");

            List<LancamentoContabilBO> lancamentosAtualizados = new List<LancamentoContabilBO>();

            foreach (OrdemDeServicoBO ordem in ordens)
            {
                // The order and its entry both get the shared repository, so Cria and Valida work
                // in the context committed below.
                ordem.Repositorio = repositorio;
                LancamentoContabilBO lancamentoContabil = new LancamentoContabilFactory().Cria(ordem, contaServicosInternos.Id);
                lancamentoContabil.Repositorio = repositorio;
                // Valida runs before Salva; an exception stops the loop before SubmitChanges, so
                // entries saved earlier in it are not committed here.
                lancamentoContabil.Valida();
                repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                lancamentosAtualizados.Add(lancamentoContabil);
            }

            repositorio.SubmitChanges();

            // ListaOrdens may return no orders, in which case the IRPF update is skipped.
            if (lancamentosAtualizados.Any())
                new Domain.IRPF.LancamentoIRPFService(repositorio).AtualizaLancamentoIRPF(lancamentosAtualizados);
        }

        /// <summary>
        /// Builds one unsaved payable for a single installment; the caller assigns the position and
        /// stores the list.
        /// </summary>
        private ContaAPagar criaContaAPagar(AutorizacaoDePagamentoDeServicosDTO autorizacao, AutorizacaoDePagamentoDeServicosDTO.Parcela parcela, int idAnoAgricola, int numeroDaParcela)
        {
            ContaAPagar contaAPagar = new ContaAPagar();
            contaAPagar.IdAnoAgricola = idAnoAgricola;
            // Principal and current value both start as the installment value.
            contaAPagar.ValorPrincipal = parcela.Valor;
            contaAPagar.Valor = parcela.Valor;
            contaAPagar.Tipo = "Titulo";

            contaAPagar.IdEmpresa = autorizacao.IdEmpresa;
            contaAPagar.IdFornecedor = autorizacao.IdFornecedor;
            contaAPagar.IdMoeda = 1;

            // Origem ties the payable to its service type, and CancelaAutorizacao deletes by these
            // same strings.
            switch (autorizacao.TipoDeServico)
            {
                case "Frete de Compra":
                    contaAPagar.Origem = "FreteDeCompra";
                    break;
                case "Frete de Venda":
                    contaAPagar.Origem = "FreteDeVenda";
                    break;
                case "Frete de Grãos":
                    contaAPagar.Origem = "FreteDeGraos";
                    break;
                case "Mecanização Agrícola":
                    contaAPagar.Origem = "Servicos";
                    break;
            }
            contaAPagar.IdOrigem = autorizacao.Id;
            contaAPagar.IdUnidadeDeNegocio = autorizacao.IdUnidadeDeNegocio;
            // Uses the declared NumeroDeParcelas, not the count of Parcelas, as the denominator.
            contaAPagar.NumeroParcela = string.Format("{0}/{1}", numeroDaParcela, autorizacao.NumeroDeParcelas);
            // Without a document number this gives "Aut.Pgto 42"; with "NF 123" it gives "NF 123 -
            // Aut.Pgto 42", and only that composed form goes through Truncate with 50.
            contaAPagar.NumeroDocumento = string.IsNullOrEmpty(autorizacao.NumeroDocumento) ? string.Format("Aut.Pgto {0}", autorizacao.Id) : Infra.TypeExtension.StringExtension.Truncate(string.Format("{0} - Aut.Pgto {1}", autorizacao.NumeroDocumento, autorizacao.Id), 50);
            contaAPagar.DataEmissao = autorizacao.Data;

            // The due date also serves as the cash-flow date.
            contaAPagar.DataVencimento = parcela.DataVencimento;
            contaAPagar.DataFluxoDeCaixa = parcela.DataVencimento;
            contaAPagar.NomeDoFornecedor = autorizacao.NomeDoFornecedor;
            contaAPagar.Observacoes = autorizacao.Observacoes;
            contaAPagar.FormaDeCobranca = autorizacao.FormaDeCobranca;

            return contaAPagar;
        }
    }
}
