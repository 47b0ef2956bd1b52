/*
 * Reintegrates stored fleet integration exceptions chosen by id, routing each by its Objeto text
 * to a service-order pass, a budget pass or an admin-fee pass that rebuilds purchase orders and
 * billable items. The three passes only fill shared in-memory lists. Nothing is handed to the
 * repository until all passes finish. Then billables and purchase orders are saved, exceptions
 * that failed again are updated, resolved ones are deleted, budgets given a supplier id are
 * updated, and one SubmitChanges call writes it all. Exceptions whose object is gone or whose
 * client has no origin are skipped by a continue and end in neither list, so they stay as stored.
 */
using Constants;
using DataAccess.Repository;
using DataTransfer.Proxy;
using Domain.Compras;
using Domain.Frotas;
using Domain.interfaces;
using Domain.Vendas;
using System.Collections.Generic;
using System.Linq;

namespace BusinessObjects.service
{
    /// <summary>
    /// Processa a integração de exceções de frotas. Tenta processar a integração para cada item da exceção de frotas.
    /// </summary>
    public class IntegracaoDeExcecoesFrotasService : BasicIntegracaoFrotasService
    {
        /// <summary>
        /// The repository goes into the base-class field that every query and save in the method
        /// below uses.
        /// </summary>
        public IntegracaoDeExcecoesFrotasService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// The method reads the exceptions itself from the ids, so each proxy's stored Objeto,
        /// IdObjeto and IdCliente decide what work is done.
        /// </summary>
        public void ExecutaReintegracao(IEnumerable<int> idsExcecoes)
        {
            // Keyed by client id so each exception finds its origin in one lookup; ToDictionary
            // throws if two origins share the same IdCliente.
            var dicionarioDeOrigens = repositorio.OrigensDeIntegracao.ListaOrigens().ToDictionary(e => e.IdCliente);
            repositorio.Associa(dicionarioDeOrigens.Values);

            var faturaveis = new List<FaturavelBO>();
            var ordensDeCompras = new List<OrdemDeCompraBO>();
            // Exceptions that fail again collect here and are rewritten by AtualizaExcecoes at the
            // end; most are first retargeted in place, with a new Descricao, Objeto, IdObjeto and
            // OS/budget numbers describing the new failure.
            var excecoesProblematicasProcessadas = new List<ExcecaoFrotasProxy>();
            // Exceptions listed here are deleted by ExcluiExcecoes at the end.
            var excecoesProcessadasComSucesso = new List<ExcecaoFrotasProxy>();
            // Budgets whose IdFornecedor the budget pass filled in, written back by
            // AtualizaOrcamentos.
            var orcamentosAtualizados = new List<OrdemDeServicoFrotasBO.Orcamento>();

            var excecoes = new LeituraFrotasRepository().ListaExcecoesProxy(idsExcecoes);
            // These literals equal the ObjetosDeIntegracaoFrotas constants; an exception with any
            // other Objeto text falls in no pass and is neither updated nor deleted.
            var excecoesDeOs = excecoes.Where(e => e.Objeto == "Ordem de serviço").ToList();
            var excecoesDeOrcamentos = excecoes.Where(e => e.Objeto == "Orçamento").ToList();
            var excecoesDeTaxa = excecoes.Where(e => e.Objeto == "Taxa Adm.").ToList();


            foreach (var excecao in excecoesDeOs)
            {
                var os = repositorio.OrdensDeServicosFrotas.ConsultaOrdem(excecao.IdObjeto);
                if (os == null) continue; //Ocorre se os for excluida do app entre o processamento e a execução da reintegração
                // Only orders still in "Enviado para Financeiro" are re-sent; any other state
                // skips the exception and leaves it stored as it was.
                if (os.SituacaoOS != "Enviado para Financeiro") continue;
                os.Repositorio = repositorio;
                if (!dicionarioDeOrigens.ContainsKey(excecao.IdCliente)) continue;
                var origem = dicionarioDeOrigens[excecao.IdCliente];
                
                // One purchase order is attempted for each budget of the order.
                foreach (var orcamento in os.Orcamentos)
                {
                    // The copy with Id 0 is what gets listed as problematic when CriaOrdemDeCompra
                    // returns null, rather than the original exception.
                    var excecaoRecriada = excecao.Clona();
                    excecaoRecriada.Id = 0;
                    // Net value derived from the budget's parts and services amounts and the
                    // supplier's material and service rebate percentages, by the base-class
                    // helper.
                    var valorLiquidoDaOs = calculaValorLiquidoDeOrdemDeServico(orcamento.ValorDasPecas, orcamento.ValorDosServicos, orcamento.Fornecedor.PercentagemDeRebateMateriais, orcamento.Fornecedor.PercentagemDeRebateServicos);
                    // A blank or "Padrão" payment form picks the term range by net value; any
                    // other text is passed as the form itself. Example: FormaDePagamento null
                    // gives CalculaPrazos(valorLiquidoDaOs).
                    var prazos = string.IsNullOrEmpty(os.FormaDePagamento) || os.FormaDePagamento == "Padrão" ? PrazosDePagamentoService.CalculaPrazos(valorLiquidoDaOs) : PrazosDePagamentoService.CalculaPrazos(os.FormaDePagamento);
                    // Null means no term range fitted, so the exception is pointed at this budget
                    // before being listed.
                    if (prazos == null)
                    {
                        excecao.Descricao = string.Format("Não foi possível enquadrar a OS {0} em nenhuma faixa de prazo de pagamento", os.NumeroDaOS);
                        excecao.Objeto = "Orçamento";
                        excecao.IdObjeto = orcamento.Id;
                        excecao.NumeroDaOS = orcamento.NumeroDaOS;
                        excecao.NumeroDoOrcamento = orcamento.NumeroDoOrcamento;
                        excecoesProblematicasProcessadas.Add(excecao);
                    }
                    else
                    {
                        var ordem = os.CriaOrdemDeCompra(origem, orcamento, IdEmpresa, ItemDeEstoquePecas,
                            ItemDeEstoqueServicos, prazos);
                        if (ordem == null)
                        {
                            excecoesProblematicasProcessadas.Add(excecaoRecriada);
                            continue;
                        }

                        ordensDeCompras.Add(ordem);
                    }
                }

                excecoesProcessadasComSucesso.Add(excecao);
            }

            foreach (var excecao in excecoesDeOrcamentos)
            {
                // In this pass IdObjeto is a budget id, so the order is found through its budget
                // and the budget is then picked from the order's list by that id.
                var os = repositorio.OrdensDeServicosFrotas.ConsultaOrdemDoOrcamento(excecao.IdObjeto);
                if (os == null) continue; //Ocorre se os for excluida do app entre o processamento e a execução da reintegração
                os.Repositorio = repositorio;
                var orcamento = os.Orcamentos.FirstOrDefault(o => o.Id == excecao.IdObjeto);
                if (orcamento == null) return;
                // The supplier is matched by the budget's CNPJ; on a miss the message shows the
                // CNPJ run through the base-class formatter.
                var fornecedor = repositorio.ClientesFornecedores.ConsultaPeloCnpj(orcamento.CnpjDoFornecedor);
                if (fornecedor == null)
                {
                    excecao.Descricao = "Cnpj do fornecedor " + formatadorDeCnpj.Formata(orcamento.CnpjDoFornecedor) + " não encontrado";
                    excecao.Objeto = "Orçamento";
                    excecao.IdObjeto = orcamento.Id;
                    excecao.NumeroDaOS = orcamento.NumeroDaOS;
                    excecao.NumeroDoOrcamento = orcamento.NumeroDoOrcamento;
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                // An existing repository on the supplier is kept; it is only filled in when null.
                fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                // The supplier id is written and the budget queued for AtualizaOrcamentos even
                // when a later check in this pass skips or fails the exception.
                orcamento.IdFornecedor = fornecedor.Id;
                orcamentosAtualizados.Add(orcamento);
                if (string.IsNullOrEmpty(fornecedor.FormaDeLancamentoDosRebates))
                {
                    excecao.Descricao = "Forma de lançamento do rebate não informada para o fornecedor " + formatadorDeCnpj.Formata(fornecedor.CnpjCpf);
                    excecao.Objeto = "Orçamento";
                    excecao.IdObjeto = orcamento.Id;
                    excecao.NumeroDaOS = orcamento.NumeroDaOS;
                    excecao.NumeroDoOrcamento = orcamento.NumeroDoOrcamento;
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                // A missing origin skips the exception, but the budget queued above is still
                // updated.
                if (!dicionarioDeOrigens.ContainsKey(excecao.IdCliente)) continue;
                var origem = dicionarioDeOrigens[excecao.IdCliente];
                var valorLiquidoDaOs = calculaValorLiquidoDeOrdemDeServico(orcamento.ValorDasPecas, orcamento.ValorDosServicos, orcamento.Fornecedor.PercentagemDeRebateMateriais, orcamento.Fornecedor.PercentagemDeRebateServicos);
                // Same term choice as in the service-order pass.
                var prazos = string.IsNullOrEmpty(os.FormaDePagamento) || os.FormaDePagamento == "Padrão" ? PrazosDePagamentoService.CalculaPrazos(valorLiquidoDaOs) : PrazosDePagamentoService.CalculaPrazos(os.FormaDePagamento);
                if (prazos == null)
                {
                    excecao.Descricao = string.Format("Não foi possível enquadrar a OS {0} em nenhuma faixa de prazo de pagamento", os.NumeroDaOS);
                    excecao.Objeto = "Orçamento";
                    excecao.IdObjeto = orcamento.Id;
                    excecao.NumeroDaOS = orcamento.NumeroDaOS;
                    excecao.NumeroDoOrcamento = orcamento.NumeroDoOrcamento;
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                // The commitment body is matched by the order's CNPJ; on a miss the exception is
                // retargeted to the whole order and NumeroDoOrcamento cleared.
                var orgaoDoEmpenho =
                    repositorio.ClientesFornecedores.ConsultaPeloCnpj(os.CnpjDoOrgaoDoEmpenho);
                if (orgaoDoEmpenho == null)
                {
                    excecao.Descricao = "Cnpj do órgão do empenho " + formatadorDeCnpj.Formata(os.CnpjDoOrgaoDoEmpenho) + " não encontrado";
                    excecao.Objeto = "Ordem de serviço";
                    excecao.IdObjeto = os.Id;
                    excecao.NumeroDaOS = os.NumeroDaOS;
                    excecao.NumeroDoOrcamento = null;
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                orgaoDoEmpenho.Repositorio = orgaoDoEmpenho.Repositorio ?? repositorio;
                // Only an order already "Faturada" yields a client billable. It is listed before
                // the purchase order is built, so it is still saved if CriaOrdemDeCompra then
                // returns null.
                if (os.SituacaoOS == "Faturada")
                {
                    var faturavel = os.CriaFaturavel(origem); //Cria faturavel do cliente. O faturavel do fornecedor (de rebate), se houver, é criado abaixo
                    faturaveis.Add(faturavel);
                }
                
                var ordem = os.CriaOrdemDeCompra(origem, orcamento, IdEmpresa, ItemDeEstoquePecas,
                    ItemDeEstoqueServicos, prazos);
                if (ordem == null)
                {
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                ordensDeCompras.Add(ordem);
                // A rebate billable is added only when the supplier's posting form equals the
                // FormasDeLancamentoDeRebates.Faturamento constant; other forms get the purchase
                // order alone.
                if (fornecedor.FormaDeLancamentoDosRebates == Constants.Constants.FormasDeLancamentoDeRebates.Faturamento) //É necessário criar um faturavel somente no caso da forma padrão de lançamento de rebates.     
                {
                    var faturavel = os.CriaFaturavelDeRebate(origem, IdEmpresa);
                    faturaveis.Add(faturavel);
                }
                excecoesProcessadasComSucesso.Add(excecao);
            }

            foreach (var excecao in excecoesDeTaxa)
            {
                // In this pass IdObjeto is an admin-fee id.
                var taxa = repositorio.TaxasDeAdministracaoFrotas.ConsultaTaxa(excecao.IdObjeto);
                if (taxa == null) continue; //Ocorre se a taxa for excluida do app entre o processamento e a execução da reintegração
                taxa.Repositorio = repositorio;
                if (!dicionarioDeOrigens.ContainsKey(excecao.IdCliente)) continue;
                var origem = dicionarioDeOrigens[excecao.IdCliente];
                // The commitment body is matched by the fee's CNPJ, and its id is passed into the
                // fee's billable.
                var orgaoDoEmpenho =
                    repositorio.ClientesFornecedores.ConsultaPeloCnpj(taxa.CnpjDoOrgaoDoEmpenho);
                if (orgaoDoEmpenho == null)
                {
                    excecao.Descricao = "Cnpj do órgão do empenho " + formatadorDeCnpj.Formata(taxa.CnpjDoOrgaoDoEmpenho) + " não encontrado";
                    excecao.Objeto = "Taxa Adm.";
                    excecao.IdObjeto = taxa.Id;
                    excecao.NumeroDaOS = null;
                    excecao.NumeroDoOrcamento = null;
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }
                orgaoDoEmpenho.Repositorio = orgaoDoEmpenho.Repositorio ?? repositorio;
                var faturavel = taxa.CriaFaturavel(origem, orgaoDoEmpenho.Id);
                // A null billable lists the exception as problematic with its stored description
                // unchanged.
                if (faturavel == null)
                {
                    excecoesProblematicasProcessadas.Add(excecao);
                    continue;
                }

                faturaveis.Add(faturavel);

                excecoesProcessadasComSucesso.Add(excecao);
            }

            // An exception thrown in any pass ends the method before any of these calls run.
            repositorio.Faturaveis.Salva(faturaveis);
            repositorio.OrdensDeCompras.Salva(ordensDeCompras);
            
            repositorio.LeiturasFrotas.AtualizaExcecoes(excecoesProblematicasProcessadas);
            repositorio.LeiturasFrotas.ExcluiExcecoes(excecoesProcessadasComSucesso);
            
            repositorio.OrdensDeServicosFrotas.AtualizaOrcamentos(orcamentosAtualizados);
            
            // A single submit writes the saves, exception updates and deletions, and budget
            // updates together.
            repositorio.SubmitChanges();
        }
    }
}
