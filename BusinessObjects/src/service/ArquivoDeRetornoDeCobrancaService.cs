/*
 * Imports a bank collection return file and settles the receivables it reports as paid.
 * ProcessaArquivo is the only public entry point: it loads the receivables and boletos for the
 * file, validates each detail line against them, groups paid lines by credit date into
 * consolidated receipts and executes them, then fills default messages and saves the file and a
 * transaction log. The four lazily cached accounting accounts and the business-unit parameters
 * feed the accounting classifications of every receipt. All steps share one repository instance,
 * so objects handed to Associa and changes submitted during settlement go through the same
 * repository.
 */
using DataAccess.Context;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.Financeiro;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;
using Infra.Type;
using Domain.entity;
using System;
using Infra.TypeExtension;

namespace BusinessObjects.service
{
    public class ArquivoDeRetornoDeCobrancaService
    {
        /// <summary>
        /// Single repository for the service's lifetime, shared by every member and handed to the
        /// loaded accounts, the current account, RecebimentoDeTitulosService and new accounting
        /// entries.
        /// </summary>
        readonly IRepositorio repositorio = new Repositorio();
        /// <summary>
        /// Caches for the four parameterized accounts. A field stays null until a lookup succeeds,
        /// so a missing parameter is queried again on every property read.
        /// </summary>
        private ContaContabilBO contaContabilDeDescontosConcedidos;
        private ContaContabilBO contaContabilDeMultasRecebidas;
        private ContaContabilBO contaContabilDeJurosRecebidos;
        private ContaContabilBO contaContabilDeOutrosAcrescimosRecebidos;

        public ContaContabilBO ContaContabilDeDescontosConcedidos
        {
            // Returns the cached account, or looks it up once by its system parameter key; null
            // means the parameter resolves to no account.
            get
            {
                if (contaContabilDeDescontosConcedidos != null)
                    return contaContabilDeDescontosConcedidos;

                contaContabilDeDescontosConcedidos = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_DESCONTOS_CONCEDIDOS");
                if (contaContabilDeDescontosConcedidos == null)
                    return null;
                // Keeps an account's own repository if it has one, otherwise attaches the
                // service's repository so later work on the account uses the same one.
                contaContabilDeDescontosConcedidos.Repositorio = contaContabilDeDescontosConcedidos.Repositorio ?? repositorio;
                return contaContabilDeDescontosConcedidos;
            }
        }

        public ContaContabilBO ContaContabilDeMultasRecebidas
        {
            get
            {
                if (contaContabilDeMultasRecebidas != null)
                    return contaContabilDeMultasRecebidas;

                contaContabilDeMultasRecebidas = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_MULTAS_RECEBIDAS");
                if (contaContabilDeMultasRecebidas == null)
                    return null;
                contaContabilDeMultasRecebidas.Repositorio = contaContabilDeMultasRecebidas.Repositorio ?? repositorio;
                return contaContabilDeMultasRecebidas;
            }
        }

        public ContaContabilBO ContaContabilDeJurosRecebidos
        {
            get
            {
                if (contaContabilDeJurosRecebidos != null)
                    return contaContabilDeJurosRecebidos;

                contaContabilDeJurosRecebidos = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_JUROS_RECEBIDOS");
                if (contaContabilDeJurosRecebidos == null)
                    return null;
                contaContabilDeJurosRecebidos.Repositorio = contaContabilDeJurosRecebidos.Repositorio ?? repositorio;
                return contaContabilDeJurosRecebidos;
            }
        }

        
        public ContaContabilBO ContaContabilDeOutrosAcrescimosRecebidos
        {
            get
            {
                if (contaContabilDeOutrosAcrescimosRecebidos != null)
                    return contaContabilDeOutrosAcrescimosRecebidos;

                contaContabilDeOutrosAcrescimosRecebidos = repositorio.ContasContabeis.ConsultaContaParametrizada("CODIGO_CONTA_OUTROS_ACRESCIMOS_RECEBIDOS");
                if (contaContabilDeOutrosAcrescimosRecebidos == null)
                    return null;
                contaContabilDeOutrosAcrescimosRecebidos.Repositorio = contaContabilDeOutrosAcrescimosRecebidos.Repositorio ?? repositorio;
                return contaContabilDeOutrosAcrescimosRecebidos;
            }
        }

        /// <summary>
        /// Not cached: each read queries the system parameters again. criaRecebimento reads it only
        /// when the matching account exists and ExigeUnidadeDeNegocios is true; a missing or empty
        /// parameter yields null.
        /// </summary>
        public int? IdUnidadeDeNegocioDeDescontosConcedidos
        {
            get { return repositorio.ParametrosDeSistema.ValorDeParametroAsNulableInt("UNIDADE_NEGOCIO_DESCONTO_CONCEDIDO"); }
        }

        public int? IdUnidadeDeNegocioDeMultasRecebidas
        {
            get { return repositorio.ParametrosDeSistema.ValorDeParametroAsNulableInt("UNIDADE_DE_NEGOCIO_MULTAS_RECEBIDAS"); }
        }

        public int? IdUnidadeDeNegocioDeJurosRecebidos
        {
            get { return repositorio.ParametrosDeSistema.ValorDeParametroAsNulableInt("UNIDADE_DE_NEGOCIO_JUROS_RECEBIDOS"); }
        }

        public int? IdUnidadeDeNegocioDeOutrosAcrescimosRecebidos
        {
            get { return repositorio.ParametrosDeSistema.ValorDeParametroAsNulableInt("UNIDADE_NEGOCIO_OUTROS_ACRESCIMOS_RECEBIDOS"); }
        }


        /// <summary>
        /// Order matters: validation writes error messages first, settlement may add more, and only
        /// then do lines with no message get "Sucesso" before the file is saved.
        /// </summary>
        public void ProcessaArquivo(string sessionId, ArquivoDeRetornoDeCobrancaDTO arquivo)
        {

            var contasAReceber = repositorio.ContasAReceber.ListaContasAReceber(arquivo);
            repositorio.Associa(contasAReceber);

            var boletos = repositorio.BoletosBancarios.ListaBoletos(arquivo);
            repositorio.Associa(boletos);

            // A missing current account aborts the import before any detail is touched or anything
            // is saved.
            var contaCorrente = repositorio.ContasCorrentes.ConsultaConta(arquivo.IdContaCorrente);
            if (contaCorrente == null)
                throw new Exception("Cadastro da conta corrrente não encontrado!");
            contaCorrente.Repositorio = contaCorrente.Repositorio ?? repositorio;

            // Occurrence types are loaded for the bank of the file's current account, so codes are
            // interpreted per bank.
            var tiposDeOcorrencias = new TipoDeOcorrenciaDeCobrancaRepository().ListaTipos(contaCorrente.Banco.Codigo);
            // Settlement in criaRecebimento applies its own filters and checks and does not read
            // the messages written here.
            validaSituacaoDosBoletos(arquivo, boletos, tiposDeOcorrencias);

            baixaContasAReceber(sessionId, arquivo, contasAReceber);
            atribuiMensagemDeSucesso(arquivo);

            // The session must exist for sessionId, since its user id is read directly.
            arquivo.DataDaImportacao = DateTime.Today;
            arquivo.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

            new OcorrenciaDeCobrancaRepository().SalvaArquivo(arquivo);
            // The log entry uses arquivo.Id, read after SalvaArquivo has run.
            new TransacaoRealizadaService().Salva(sessionId, "OCORRÊNCIAS DE COBRANÇA", "IMPORTAÇÃO DE ARQUIVO", arquivo.Id);
        }

        /// <summary>
        /// Gives each detail line at most one error message: the first failing check wins and the
        /// rest are skipped with continue.
        /// </summary>
        private void validaSituacaoDosBoletos(ArquivoDeRetornoDeCobrancaDTO arquivo, IEnumerable<BoletoBancarioBO> boletos, IEnumerable<TipoDeOcorrenciaDeCobrancaDTO> tiposDeOcorrencias)
        {
            // ToDictionary throws on a duplicate key, so two boletos with the same NossoNumero, or
            // two occurrence types with the same code, abort the whole import.
            var boletosPorNossoNumero = boletos.ToDictionary(b => b.NossoNumero);
            var tiposDeOcorrenciasPorCodigo = tiposDeOcorrencias.ToDictionary(t => t.CodigoDaOcorrencia);

            foreach (var detalhe in arquivo.Detalhes)
            {
                if (!boletosPorNossoNumero.ContainsKey(detalhe.NossoNumero))
                {
                    detalhe.Mensagem = "Boleto não encontrado";
                    continue;
                }
                var boleto = boletosPorNossoNumero[detalhe.NossoNumero];

                if (!tiposDeOcorrenciasPorCodigo.ContainsKey(detalhe.CodigoDaOcorrencia))
                {
                    detalhe.Mensagem = "Código de ocorrência desconhecido";
                    continue;
                }
                var tipoDeOcorrenciasDeBaixa = tiposDeOcorrenciasPorCodigo[detalhe.CodigoDaOcorrencia];
                // IdTipo is set only for lines whose boleto and occurrence code were both found.
                detalhe.IdTipo = tipoDeOcorrenciasDeBaixa.Id;

                // The already-settled checks apply only to payment lines; other occurrences on a
                // settled boleto pass through.
                if (detalhe.IsPagamento)
                {
                    if (boleto.SituacaoDeRegistro == "Baixado")
                    {
                        detalhe.Mensagem = "Boleto já baixado";
                        continue;
                    }

                    if (boleto.SituacaoDeRegistro == "Liquidado")
                    {
                        detalhe.Mensagem = "Boleto já liquidado";
                        continue;
                    }
                }

                // Runs for every line that got this far, payment or not. TipoDeOcorrenciaAcbr must
                // be non-null here or Contains throws.
                if (detalhe.TipoDeOcorrenciaAcbr.Contains("Rejeit"))
                    detalhe.Mensagem = "Rejeitado pelo banco";
            }
        }

        /// <summary>
        /// Executes and commits each consolidated receipt separately, so a failure in a later
        /// receipt leaves earlier ones already submitted.
        /// </summary>
        private void baixaContasAReceber(string sessionId, ArquivoDeRetornoDeCobrancaDTO arquivo, IEnumerable<ContaAReceberBO> contasAReceber)
        {
            var recebimentos = criaRecebimento(arquivo, contasAReceber);
            foreach (var recebimento in recebimentos)
            {
                // A new RecebimentoDeTitulosService per receipt, built on the shared repository so
                // its changes are committed by the SubmitChanges below.
                new RecebimentoDeTitulosService(repositorio).ExecutaRecebimento(recebimento);
                var idsContaAReceber = recebimento.TitulosRecebidos.Select(
						t => t.Id)
					.ToArray();
				// Removes the exchange-variation entries recorded for the receivables just
				// settled; replacements are created further down only for receivables that still
				// have a nonzero variation.
				repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", idsContaAReceber);

                // With IRPF active, IRPF entries that originate from those variation entries are
                // removed, but only for entries dated after the IRPF closing date; earlier ones
                // stay.
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado)
                {
                    var idsOrigem = repositorio.LancamentosContabeis.Lista("Variação cambial de conta a receber", idsContaAReceber).Where(l => l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf).Select(l => l.Id).ToList();
                    repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsOrigem);
                }

                // First commit: the receipt and the deletions are persisted before any new
                // variation entry is created.
                repositorio.SubmitChanges();

                // Only receivables whose ValorDaVariacaoCambialAReceber is nonzero get a new
                // entry; if none do, the account list is not loaded and there is no second commit.
                var contasRecebidas = recebimento.TitulosRecebidos.Where(t => t.ValorDaVariacaoCambialAReceber != 0).ToList();
                if (contasRecebidas.Any())
                {
                    var contasContabeisParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();

                    foreach (var conta in contasRecebidas)
                    {
                        var lancamento = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(conta, contasContabeisParametrizadas);
                        lancamento.Repositorio = repositorio;
                        repositorio.LancamentosContabeis.Salva(lancamento);
                    }

                    repositorio.SubmitChanges();
                }

                // Distinct financial movement ids from the receipt lines that carry one, logged as
                // inclusions next to the receivables logged as received.
                var titulosVariacaoCambialRealizada = recebimento.Recebimentos.Where(p => p.IdMovimentacaoFinanceira.HasValue).Select(p => p.IdMovimentacaoFinanceira.Value).Distinct().ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "RECEBIMENTO", idsContaAReceber);
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "INCLUSÃO", titulosVariacaoCambialRealizada);
            }
        }

        /// <summary>
        /// Builds one consolidated receipt per distinct credit date from the payment lines that
        /// match a receivable with a correct outstanding principal.
        /// </summary>
        private List<RecebimentoDeTitulosDTO> criaRecebimento(ArquivoDeRetornoDeCobrancaDTO arquivo, IEnumerable<ContaAReceberBO> contasAReceber)
        {
            var recebimentos = new List<RecebimentoDeTitulosDTO>();
            // Throws on duplicate NossoNumero among the receivables, as with the boletos during
            // validation.
            var contasPorNossoNumero = contasAReceber.ToDictionary(c => c.NossoNumero);
            // Lines without a credit date are never settled, even when they are payments.
            var detalhesDePagamento = arquivo.Detalhes.Where(detalhe => detalhe.IsPagamento && !string.IsNullOrEmpty(detalhe.DataDoCredito));
            // Groups by the raw DataDoCredito string: two lines sharing credit date A and one with
            // date B produce two receipts.
            var agrupadoPorDataDoCredito = detalhesDePagamento.ToLookup(d => d.DataDoCredito);
            foreach (var agrupamento in agrupadoPorDataDoCredito)
            {
                // MyDate.FromString must yield a value for the key, or .Value throws and the whole
                // import stops.
                RecebimentoDeTitulosDTO recebimento = new RecebimentoDeTitulosDTO
                {
                    Recebimentos = new ExtendedBindingList<Domain.entity.RecebimentoDeTitulo>(),
                    TitulosRecebidos = new List<Domain.entity.ContaAReceber>(),
                    DataDeRecebimento = Infra.TypeExtension.MyDate.FromString(agrupamento.Key).Value,
                    IdContaFavorecida = arquivo.IdContaCorrente,
                    IsConsolidado = true,
                };
                // Movement total is the sum of the bank-reported ValorRecebido over every line in
                // the group.
                recebimento.ValorDaMovimentacaoFinanceira = agrupamento.Sum(d => d.ValorRecebido);
                // A missing parameterized account gives IdConta 0 and no business unit; a business
                // unit is set only when the account exists and requires one.
                recebimento.ClassificacaoDesconto = new RecebimentoDeTitulosDTO.ClassificacaoContabil { IdConta = ContaContabilDeDescontosConcedidos?.Id ?? 0, IdUnidadeDeNegocio = (ContaContabilDeDescontosConcedidos != null && ContaContabilDeDescontosConcedidos.ExigeUnidadeDeNegocios) ? IdUnidadeDeNegocioDeDescontosConcedidos : null, Referencia = "desconto" };
                recebimento.ClassificacaoMulta = new RecebimentoDeTitulosDTO.ClassificacaoContabil { IdConta = ContaContabilDeMultasRecebidas?.Id ?? 0, IdUnidadeDeNegocio = (ContaContabilDeMultasRecebidas != null && ContaContabilDeMultasRecebidas.ExigeUnidadeDeNegocios) ? IdUnidadeDeNegocioDeMultasRecebidas : null, Referencia = "multa" };
                recebimento.ClassificacaoJuros = new RecebimentoDeTitulosDTO.ClassificacaoContabil { IdConta = ContaContabilDeJurosRecebidos?.Id ?? 0, IdUnidadeDeNegocio = (ContaContabilDeJurosRecebidos != null && ContaContabilDeJurosRecebidos.ExigeUnidadeDeNegocios) ? IdUnidadeDeNegocioDeJurosRecebidos : null, Referencia = "juros" };
                recebimento.ClassificacaoOutrosAcrescimos = new RecebimentoDeTitulosDTO.ClassificacaoContabil { IdConta = ContaContabilDeOutrosAcrescimosRecebidos?.Id ?? 0, IdUnidadeDeNegocio = (ContaContabilDeOutrosAcrescimosRecebidos != null && ContaContabilDeOutrosAcrescimosRecebidos.ExigeUnidadeDeNegocios) ? IdUnidadeDeNegocioDeOutrosAcrescimosRecebidos : null, Referencia = "outros acréscimos" };
                // The exchange-variation classification carries only its reference, with no
                // account or business unit.
                recebimento.ClassificacaoVariacaoCambial = new RecebimentoDeTitulosDTO.ClassificacaoContabil { Referencia = "variação cambial" };
                foreach (var detalhe in agrupamento)
                {
                    // Lines with no matching receivable are skipped here without a new message;
                    // validation has already marked an unknown boleto.
                    if (!contasPorNossoNumero.ContainsKey(detalhe.NossoNumero))
                        continue;

                    var contaAReceber = contasPorNossoNumero[detalhe.NossoNumero];
                    // DataRecebimento comes from DataDaOcorrencia in dd/MM/yyyy format, and .Value
                    // throws if it does not parse. Discount and rebate are merged into
                    // ValorDosDescontos.
                    var titulo = new Domain.entity.RecebimentoDeTitulo
                    {
                        DataVencimento = contaAReceber.DataVencimento,
                        DataRecebimento = Infra.TypeExtension.StringExtension.ToDateTime(detalhe.DataDaOcorrencia, "dd/MM/yyyy").Value,
                        IdContaAReceber = contaAReceber.Id,
                        IdCliente = contaAReceber.IdCliente,
                        NomeDoCliente = contaAReceber.Cliente.Nome,
                        IdAnoAgricola = contaAReceber.IdAnoAgricola,
                        NumeroDocumento = contaAReceber.NumeroDocumento,
                        NumeroParcela = contaAReceber.NumeroParcela,
                        ValorDaMulta = detalhe.ValorMulta,
                        ValorDosDescontos = detalhe.ValorDesconto + detalhe.ValorAbatimento,
                        ValorDosJuros = detalhe.ValorJuros,
                        ValorDeOutrosAcrescimos = detalhe.ValorOutrosAcrescimos,
                        ValorPrincipal = detalhe.ValorPrincipal
                    };

                    // A receivable with no remaining principal is reported as already settled,
                    // whatever the boleto's registration status says.
                    if (contaAReceber.ValorPrincipalAReceber <= 0)
                    {
                        detalhe.Mensagem = "Boleto já liquidado";
                        continue;
                    }

                    // The principal in the file must equal the remaining principal exactly; a
                    // partial or excess payment leaves the line as "Valor incorreto" and the
                    // receivable untouched.
                    if (titulo.ValorPrincipal != contaAReceber.ValorPrincipalAReceber)
                    {
                        detalhe.Mensagem = "Valor incorreto";
                        continue;
                    }

                    // Net amount is principal plus fine, interest and other additions, minus
                    // discount and rebate. For example, 100 + 2 + 1 + 0 - 5 - 0 gives 98.
                    titulo.ValorRecebido = detalhe.ValorPrincipal + detalhe.ValorMulta + detalhe.ValorJuros + detalhe.ValorOutrosAcrescimos - detalhe.ValorDesconto - detalhe.ValorAbatimento;
                    // TitulosRecebidos and Recebimentos are appended together, so each accepted
                    // line adds one receivable and one receipt line.
                    recebimento.TitulosRecebidos.Add(converteParaEntity(contaAReceber));
                    recebimento.Recebimentos.Add(titulo);
                }

                // A credit-date group with no accepted line produces no receipt and so nothing to
                // execute.
                if (!recebimento.Recebimentos.Any())
                    continue;

                recebimentos.Add(recebimento);
            }

            return recebimentos;
        }

        /// <summary>
        /// Marks as "Sucesso" every line that neither validation nor settlement flagged; existing
        /// messages are left as they are.
        /// </summary>
        private void atribuiMensagemDeSucesso(ArquivoDeRetornoDeCobrancaDTO arquivo)
        {
            foreach (var detalhe in arquivo.Detalhes)
            {
                if (!string.IsNullOrEmpty(detalhe.Mensagem))
                    continue;

                detalhe.Mensagem = "Sucesso";
            }
        }

        /// <summary>
        /// Copies the business object into the entity type used by the receipt. bo.Cliente and
        /// bo.Empresa must be loaded, since their fields are read directly.
        /// </summary>
        private Domain.entity.ContaAReceber converteParaEntity(ContaAReceberBO bo)
        {
            return new Domain.entity.ContaAReceber
            {
                Id = bo.Id,
                CodigoDoTipoDeDocumento = bo.CodigoDoTipoDeDocumento,
                DataDoUltimoRecebimento = bo.DataDoUltimoRecebimento,
                DataEmissao = bo.DataEmissao,
                DataFluxoDeCaixa = bo.DataFluxoDeCaixa,
                DataLiquidacao = bo.DataLiquidacao,
                DataRecebimento = bo.DataRecebimento,
                DataVencimento = bo.DataVencimento,
                DiasProtesto = bo.DiasProtesto,
                EmailDoCliente = bo.Cliente.Email,
                IdAnoAgricola = bo.IdAnoAgricola,
                IdCliente = bo.IdCliente,
                IdContaContabilCliente = bo.Cliente.IdContaCliente,
                IdContaCorrente = bo.IdContaCorrente,
                IdEmpresa = bo.IdEmpresa,
                IdFatura = bo.IdFatura,
                IdMoeda = bo.IdMoeda,
                IdMovimentacaoFinanceira = bo.IdMovimentacaoFinanceira,
                IdOrigem = bo.IdOrigem,
                IdUnidadeDeNegocio = bo.IdUnidadeDeNegocio,
                IsProtestar = bo.IsProtestar,
                NfEntrada = bo.NfEntrada,
                NomeDaEmpresa = bo.Empresa.RazaoSocial,
                NomeDoCliente = bo.Cliente.Nome,
                NomeFantasiaDoCliente = bo.Cliente.NomeFantasia,
                NossoNumero = bo.NossoNumero,
                NumeroDocumento = bo.NumeroDocumento,
                NumeroParcela = bo.NumeroParcela,
                Observacoes = bo.Observacoes,
                Origem = bo.Origem,
                TimeStamp = bo.TimeStamp,
                Tipo = bo.Tipo,
                ValorDaMultaAReceber = bo.ValorDaMultaAReceber,
                ValorDaMultaRecebida = bo.ValorDaMultaRecebida,
                ValorDaVariacaoCambial = bo.ValorDaVariacaoCambial,
                ValorDaVariacaoCambialAReceber = bo.ValorDaVariacaoCambialAReceber,
                ValorDaVariacaoCambialRecebida = bo.ValorDaVariacaoCambialRecebida,
                ValorDeOutrosAcrescimosAReceber = bo.ValorDeOutrosAcrescimosAReceber,
                ValorDeOutrosAcrescimosRecebidos = bo.ValorDeOutrosAcrescimosRecebidos,
                ValorDosDescontosAAplicar = bo.ValorDosDescontosAAplicar,
                ValorDosDescontosAplicados = bo.ValorDosDescontosAplicados,
                ValorDosJurosAReceber = bo.ValorDosJurosAReceber,
                ValorDosJurosRecebidos = bo.ValorDosJurosRecebidos,
                ValorPrincipal = bo.ValorPrincipal,
                ValorPrincipalAReceber = bo.ValorPrincipalAReceber,
                ValorPrincipalRecebido = bo.ValorPrincipalRecebido
            };
        }
    }
}
