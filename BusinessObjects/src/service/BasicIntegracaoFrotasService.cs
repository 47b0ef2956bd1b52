/*
 * Turns the service orders read from one integration origin into stored records. The orders are
 * inserted first; each budget of an order that is invoiced or sent to finance is then checked, and
 * a budget that passes yields a purchase order, plus a billable and a rebate billable at most once
 * per order. Each failed check becomes a numbered exception on a single reading record. The
 * origin's administration fees are stored and billed the same way, and everything is submitted
 * together. When the origin asks for it, the orders are notified by e-mail and each mail is logged
 * as a transaction. Parameter-backed ids and stock items are read on first use and kept in fields
 * for the instance's life.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Constants;
using Constants.VO;
using Domain;
using Domain.service;
using Domain.Financeiro;
using Domain.Estoques;
using Domain.Compras;
using Domain.Vendas;
using Domain.Frotas;
using Domain.Servicos;
using Domain.Administracao;
using Domain.interfaces;

namespace BusinessObjects.service
{
    public class BasicIntegracaoFrotasService : BasicService
    {
        /// <summary>
        /// Static, so every instance in the process shares it; the scheduled run sets it while it
        /// works and returns at once when it finds it already set.
        /// </summary>
        public static bool EmExecucao;

        private int idEmpresa;
        protected int IdEmpresa
        {
            get
            {
                // This is re-read on every access while the field is 0, and a parameter of 0 is
                // returned as is, without an error.
                if (idEmpresa == 0) idEmpresa = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_EMPRESA");
                return idEmpresa;
            }
        }

        private PrazosDePagamentoService prazosDePagamentoService;
        protected PrazosDePagamentoService PrazosDePagamentoService
        {
            get
            {
                // Built on first access with the base class's repository and reused after that.
                if (prazosDePagamentoService != null) return prazosDePagamentoService;
                prazosDePagamentoService = new PrazosDePagamentoService(Repositorio);
                return prazosDePagamentoService;
            }
        }

        private ItemDeEstoqueBO itemDeEstoquePecas;
        protected ItemDeEstoqueBO ItemDeEstoquePecas
        {
            get
            {
                if (itemDeEstoquePecas != null) return itemDeEstoquePecas;
                // Cached after the first successful lookup. A zero parameter, or an id with no
                // stock item, throws. This is read as an argument of CriaOrdemDeCompra, so the
                // throw leaves integraOrigem when the first budget reaches that call.
                var id = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
                if (id == 0) throw new Exception("Item de estoque para peças não parametrizado!");
                itemDeEstoquePecas = repositorio.ItensDeEstoque.Consulta(id);
                if (itemDeEstoquePecas == null) throw new Exception("Item de estoque para peças não cadastrado!");
                return itemDeEstoquePecas;
            }
        }

        private ItemDeEstoqueBO itemDeEstoqueServicos;
        protected ItemDeEstoqueBO ItemDeEstoqueServicos
        {
            get
            {
                if (itemDeEstoqueServicos != null) return itemDeEstoqueServicos;
                // Same rules as the parts item, for the services item passed to CriaOrdemDeCompra.
                var id = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");
                if (id == 0) throw new Exception("Item de estoque para serviços não parametrizado!");
                itemDeEstoqueServicos = repositorio.ItensDeEstoque.Consulta(id);
                if (itemDeEstoqueServicos == null) throw new Exception("Item de estoque para serviços não cadastrado!");
                return itemDeEstoqueServicos;
            }
        }

        /// <summary>
        /// In this class it formats only the CNPJ/CPF values written into exception texts.
        /// </summary>
        protected readonly Infra.Service.FormatadorDeCnpjCpf formatadorDeCnpj = new Infra.Service.FormatadorDeCnpjCpf();

        private int idPastaAnexos;
        private int IdPastaAnexos
        {
            get
            {
                // Cached once positive. A zero parameter throws, so no attachment can be filed
                // without a folder.
                if (idPastaAnexos > 0) return idPastaAnexos;
                idPastaAnexos = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_PASTA_ANEXOS");
                if (idPastaAnexos == 0) throw new Exception("Pasta de anexos não definida!");
                return idPastaAnexos;
            }
        }

        private int idUsuarioAnonimo;
        public int IdUsuarioAnonimo
        {
            get
            {
                // Same pattern; this id is the user recorded on every downloaded attachment.
                if (idUsuarioAnonimo > 0) return idUsuarioAnonimo;
                idUsuarioAnonimo = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ID_USUARIO_ANONIMO");
                if (idUsuarioAnonimo == 0) throw new Exception("Cadastro do usuário não encontrado!");
                return idUsuarioAnonimo;
            }
        }

        protected LeituraFrotasBO integraOrigem(OrigemDeIntegracaoBO origem, List<OrdemDeServicoFrotasBO> ordensDeServicos)
        {
            var faturaveisGerados = new List<FaturavelBO>();
            var ordensDeCompraGerados = new List<OrdemDeCompraBO>();

            var leitura = criaLeitura(origem.Cliente);
            int numeroDaExcecao = 0;

            // The orders are inserted and submitted before any check, so they have ids for
            // exceptions, attachments and notifications. They stay stored even when none of them
            // passes. numeroDaExcecao runs across the orders and fees of this one reading, so
            // exceptions are numbered 1, 2, 3 and on per origin.
            if (ordensDeServicos.Any())
            {
                repositorio.OrdensDeServicosFrotas.IncluiOrdens(ordensDeServicos);
                repositorio.SubmitChanges();
            }

            foreach (var ordemDeServico in ordensDeServicos)
            {
                // Orders in any other state are stored but are neither counted nor processed.
                if (ordemDeServico.SituacaoOS != "Faturada" && ordemDeServico.SituacaoOS != "Enviado para Financeiro") continue;
                leitura.NumeroDeOrdensDeServico++;
                // These flags are per order. They allow one billable per invoiced order and at
                // most one rebate billable per order, however many budgets it has.
                var faturavelGerado = false;
                var faturavelDeRebateGerado = false;
                foreach (var orcamento in ordemDeServico.Orcamentos)
                {
                    leitura.NumeroDeOrcamentos++;
                    var fornecedor = repositorio.ClientesFornecedores.ConsultaPeloCnpj(orcamento.CnpjDoFornecedor);
                    // Each failed check records an exception and moves on to the next budget, so
                    // nothing is generated for that budget.
                    if (fornecedor == null)
                    {
                        numeroDaExcecao++;
                        var descricao = "Cnpj do fornecedor " + formatadorDeCnpj.Formata(orcamento.CnpjDoFornecedor) + " não encontrado";
                        var excecao = criaExcecao(numeroDaExcecao, "Orçamento", orcamento.Id, orcamento.NumeroDaOS, orcamento.NumeroDoOrcamento, descricao);
                        leitura.AdicionaExcecao(excecao);
                        continue;
                    }
                    fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
                    orcamento.IdFornecedor = fornecedor.Id;
                    if (string.IsNullOrEmpty(fornecedor.FormaDeLancamentoDosRebates))
                    {
                        numeroDaExcecao++;
                        var descricao = "Forma de lançamento do rebate não informada para o fornecedor " + formatadorDeCnpj.Formata(fornecedor.Cnpj);
                        var excecao = criaExcecao(numeroDaExcecao, "Orçamento", orcamento.Id, orcamento.NumeroDaOS, orcamento.NumeroDoOrcamento, descricao);
                        leitura.AdicionaExcecao(excecao);
                        continue;
                    }
                    // When rebates apply, at least one of the order's two or the supplier's two
                    // percentages must be nonzero.
                    if (fornecedor.FormaDeLancamentoDosRebates != Constants.Constants.FormasDeLancamentoDeRebates.NaoSeAplica)
                    {
                        if (ordemDeServico.PercentagemDeRebatePecas == 0 && ordemDeServico.PercentagemDeRebateServicos == 0 && fornecedor.PercentagemDeRebateMateriais == 0 && fornecedor.PercentagemDeRebateServicos == 0)
                        {
                            numeroDaExcecao++;
                            var descricao = "Percentagem de rebate sobre materiais e/ou serviços não definida para o fornecedor " + formatadorDeCnpj.Formata(fornecedor.CnpjCpf);
                            var excecao = criaExcecao(numeroDaExcecao, "Orçamento", orcamento.Id, orcamento.NumeroDaOS, orcamento.NumeroDoOrcamento, descricao);
                            leitura.AdicionaExcecao(excecao);
                            continue;
                        }
                    }
                    // The net value uses the supplier's percentages, not the order's. Example:
                    // parts 1000.00 at 10% and services 500.00 at 5% give 1000 + 500 − 100.00 −
                    // 25.00 = 1375.00.
                    var vlLiquido = calculaValorLiquidoDeOrdemDeServico(orcamento.ValorDasPecas, orcamento.ValorDosServicos, fornecedor.PercentagemDeRebateMateriais, fornecedor.PercentagemDeRebateServicos);
                    // The order's own payment form picks the terms unless it is empty or "Padrão";
                    // otherwise the terms come from the range of the net value. A null result
                    // means no range matched.
                    var prazos = !string.IsNullOrEmpty(ordemDeServico.FormaDePagamento) && ordemDeServico.FormaDePagamento != "Padrão" ? PrazosDePagamentoService.CalculaPrazos(ordemDeServico.FormaDePagamento) : PrazosDePagamentoService.CalculaPrazos(vlLiquido);
                    if (prazos == null)
                    {
                        numeroDaExcecao++;
                        var descricao = string.Format("Não foi possível enquadrar a OS {0} em nenhuma faixa de prazo de pagamento", ordemDeServico.NumeroDaOS);
                        var excecao = criaExcecao(numeroDaExcecao, "Orçamento", orcamento.Id, orcamento.NumeroDaOS, orcamento.NumeroDoOrcamento, descricao);
                        leitura.AdicionaExcecao(excecao);
                        continue;
                    }
                    var orgaoDoEmpenho = repositorio.ClientesFornecedores.ConsultaPeloCnpj(ordemDeServico.CnpjDoOrgaoDoEmpenho);
                    // This check runs per budget, so an order with several budgets and an unknown
                    // organ gets one exception per budget, each naming the order.
                    if (orgaoDoEmpenho == null)
                    {
                        numeroDaExcecao++;
                        var descricao = "Cnpj do órgão do empenho " + formatadorDeCnpj.Formata(ordemDeServico.CnpjDoOrgaoDoEmpenho) + " não encontrado";
                        var excecao = criaExcecao(numeroDaExcecao, "Ordem de serviço", ordemDeServico.Id, ordemDeServico.NumeroDaOS, null, descricao);
                        leitura.AdicionaExcecao(excecao);
                        continue;
                    }
                    orgaoDoEmpenho.Repositorio = orgaoDoEmpenho.Repositorio ?? repositorio;
                    // Made on the first budget that passes every check, so an invoiced order whose
                    // budgets all fail gets no billable.
                    if (ordemDeServico.SituacaoOS == "Faturada" && !faturavelGerado)
                    {
                        var faturavel = ordemDeServico.CriaFaturavel(origem);
                        faturaveisGerados.Add(faturavel);
                        faturavelGerado = true;
                    }
                    // One purchase order is made for each budget that passed.
                    var ordemDeCompra = ordemDeServico.CriaOrdemDeCompra(origem, orcamento, IdEmpresa, ItemDeEstoquePecas, ItemDeEstoqueServicos, prazos);
                    ordensDeCompraGerados.Add(ordemDeCompra);
                    // Only the first budget whose supplier lodges rebates by billing triggers
                    // this; later suppliers in the same order add no second rebate billable.
                    if (fornecedor.FormaDeLancamentoDosRebates == Constants.Constants.FormasDeLancamentoDeRebates.Faturamento && !faturavelDeRebateGerado)
                    {
                        var faturavelDeRebate = ordemDeServico.CriaFaturavelDeRebate(origem, IdEmpresa);
                        faturaveisGerados.Add(faturavelDeRebate);
                        faturavelDeRebateGerado = true;
                    }
                    if (!string.IsNullOrWhiteSpace(orcamento.UrlNotaFiscalPecas))
                    {
                        // One field can hold several comma-separated URLs. Blanks and the literal
                        // texts null and undefined are skipped. A .pdf extension, in any case,
                        // picks the PDF type; any other extension picks the XML type.
                        var urlsNotaFiscalPecas = orcamento.UrlNotaFiscalPecas.Split(',');
                        foreach (var url in urlsNotaFiscalPecas)
                        {
                            var urlNotaFiscal = url.Trim();
                            if (!string.IsNullOrWhiteSpace(urlNotaFiscal) && !urlNotaFiscal.Equals("null", StringComparison.OrdinalIgnoreCase) && !urlNotaFiscal.Equals("undefined", StringComparison.OrdinalIgnoreCase))
                            {
                                var extensao = System.IO.Path.GetExtension(urlNotaFiscal);
                                var tipoDeAnexo = extensao.ToUpper() == ".PDF" ? TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDePecasPdf : TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDePecasXml;
                                var arquivo = criaArquivo(ordemDeServico, urlNotaFiscal, tipoDeAnexo);
                                // The file is downloaded inside criaArquivo, so a bad URL or a
                                // failed download throws out of integraOrigem.
                                repositorio.Arquivos.Salva(arquivo);
                            }
                        }
                    }
                    // The services invoices get the same handling, with the services attachment
                    // types.
                    if (!string.IsNullOrWhiteSpace(orcamento.UrlNotaFiscalServicos))
                    {
                        var urlsNotaFiscalServicos = orcamento.UrlNotaFiscalServicos.Split(',');
                        foreach (var url in urlsNotaFiscalServicos)
                        {
                            var urlNotaFiscal = url.Trim();
                            if (!string.IsNullOrWhiteSpace(urlNotaFiscal) && !urlNotaFiscal.Equals("null", StringComparison.OrdinalIgnoreCase) && !urlNotaFiscal.Equals("undefined", StringComparison.OrdinalIgnoreCase))
                            {
                                var extensao = System.IO.Path.GetExtension(urlNotaFiscal);
                                var tipoDeAnexo = extensao.ToUpper() == ".PDF" ? TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDeServicosPdf : TipoDeAnexoDeOrdemDeServicoJMKVO.NotaFiscalDeServicosXml;
                                var arquivo = criaArquivo(ordemDeServico, urlNotaFiscal, tipoDeAnexo);
                                repositorio.Arquivos.Salva(arquivo);
                            }
                        }
                    }
                }
            }

            // Fees are inserted and submitted before billing so that their ids exist for
            // exceptions. A fee whose organ is missing stays stored without a billable.
            var taxas = repositorio.TaxasDeAdministracaoFrotas.ListaTaxas(origem);
            repositorio.Associa(taxas);
            repositorio.TaxasDeAdministracaoFrotas.IncluiTaxas(taxas);
            repositorio.SubmitChanges();
            foreach (var taxa in taxas)
            {
                leitura.NumeroDeTaxasDeManutencao++;
                var orgaoDoEmpenho = repositorio.ClientesFornecedores.ConsultaPeloCnpj(taxa.CnpjDoOrgaoDoEmpenho);
                if (orgaoDoEmpenho == null)
                {
                    numeroDaExcecao++;
                    var descricao = "Cnpj do órgão do empenho " + formatadorDeCnpj.Formata(taxa.CnpjDoOrgaoDoEmpenho) + " não encontrado";
                    var excecao = criaExcecao(numeroDaExcecao, "Taxa Adm.", taxa.Id, null, null, descricao);
                    leitura.AdicionaExcecao(excecao);
                    continue;
                }
                orgaoDoEmpenho.Repositorio = orgaoDoEmpenho.Repositorio ?? repositorio;
                var faturavel = taxa.CriaFaturavel(origem, orgaoDoEmpenho.Id);
                faturaveisGerados.Add(faturavel);
            }

            // Everything built above is saved and submitted together with the reading and its
            // exceptions.
            repositorio.Faturaveis.Salva(faturaveisGerados);
            repositorio.OrdensDeCompras.Salva(ordensDeCompraGerados);
            repositorio.LeiturasFrotas.Inclui(leitura);
            repositorio.SubmitChanges();

            // Notification is a per-origin choice and covers every order passed in, not only the
            // processed ones. Each notification produced is logged as a system transaction with
            // the order id and the address.
            if (!origem.IsNotificarFornecedores) return leitura;
            var idsOrdensDeServicos = ordensDeServicos.Select(o => o.Id).ToList();
            if (!idsOrdensDeServicos.Any()) return leitura;
            var notificador = new NotificacaoDeOrdemDeServicoFrotasService(repositorio);
            var notificacoes = notificador.GeraNotificacoes(idsOrdensDeServicos);
            notificador.EnviaNotificacoes(notificacoes);
            var transacoes = new List<TransacaoRealizadaBO>();
            var factory = new TransacaoRealizadaFactory();
            foreach (var notifica in notificacoes)
            {
                var transacao = factory.CriaTransacao("SISTEMA", "ORDENS DE SERVIÇO FROTAS", "NOTIFICAÇÃO POR E-MAIL", notifica.IdOrdemDeServico, notifica.Email);
                transacao.Repositorio = repositorio;
                transacoes.Add(transacao);
            }
            repositorio.TransacoesRealizadas.SalvaTransacoes(transacoes);
            return leitura;
        }

        protected decimal calculaValorLiquidoDeOrdemDeServico(decimal valorPecas, decimal valorServicos, decimal percentagemDeDescontoPecas, decimal percentagemDeDescontoServicos)
        {
            // Each rebate is rounded to cents before subtracting. Decimal.Round defaults to
            // banker's rounding, so a rebate of 0.125 becomes 0.12.
            var vlRebatePecas = Decimal.Round(valorPecas * (percentagemDeDescontoPecas / 100), 2);
            var vlRebateServicos = Decimal.Round(valorServicos * (percentagemDeDescontoServicos / 100), 2);
            return valorPecas + valorServicos - vlRebatePecas - vlRebateServicos;
        }

        protected LeituraFrotasBO criaLeitura(ClienteFornecedorBO cliente)
        {
            // The reading takes the client's id and repository; integraOrigem fills in its
            // counters and exceptions.
            var leitura = new LeituraFrotasBO
            {
                DataEHora = DateTime.Now,
                IdCliente = cliente.Id,
                Repositorio = cliente.Repositorio
            };
            return leitura;
        }

        /// <summary>
        /// numeroDaOS and numeroDoOrcamento are null for objects that lack them, such as fees.
        /// </summary>
        protected LeituraFrotasBO.Excecao criaExcecao(int numero, string objeto, int idObjeto, int? numeroDaOS, int? numeroDoOrcamento, string descricao)
        {
            var excecao = new LeituraFrotasBO.Excecao
            {
                Descricao = descricao,
                Numero = numero,
                Objeto = objeto,
                IdObjeto = idObjeto,
                NumeroDaOS = numeroDaOS,
                NumeroDoOrcamento = numeroDoOrcamento
            };
            return excecao;
        }

        private ArquivoBO criaArquivo(OrdemDeServicoFrotasBO ordem, string url, TipoDeAnexoDeOrdemDeServicoJMKVO tipoDeAnexo)
        {
            Uri endereco;
            // Only absolute http or https addresses are accepted; anything else throws with the
            // URL in the message.
            if (!Uri.TryCreate(url, UriKind.Absolute, out endereco) || (endereco.Scheme != Uri.UriSchemeHttp && endereco.Scheme != Uri.UriSchemeHttps))
                throw new Exception("Endereço de nota fiscal inválido: " + url);
            var webClient = new WebClient();
            // The download is synchronous, and the whole file is held in memory as the stored
            // data.
            var dadosDoArquivo = webClient.DownloadData(endereco);
            // Tamanho is whole kilobytes by integer division, so 1500 bytes give 1 and any file
            // under 1024 bytes gives 0. The name reads "client - OS number - attachment type".
            var arquivo = new ArquivoBO
            {
                ArquivadoEm = DateTime.Now,
                Dados = dadosDoArquivo,
                Extensao = System.IO.Path.GetExtension(url),
                IdOrigem = ordem.Id,
                IdPasta = IdPastaAnexos,
                IdTipoDeDocumento = tipoDeAnexo.IdTipoDeDocumento,
                IdUsuario = IdUsuarioAnonimo,
                Nome = string.Format("{0} - OS {1} - {2}", ordem.Cliente.Nome, ordem.NumeroDaOS, tipoDeAnexo.Descricao),
                Origem = "Ordem de Serviço DORNEVO",
                Repositorio = repositorio,
                Tamanho = dadosDoArquivo.Length / 1024
            };
            return arquivo;
        }
    }
}
