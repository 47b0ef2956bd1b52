/*
 * Runs the finance services in-process with the shared test session: each test seeds its own rows
 * through Ambiente.NoBanco, calls one service method, and then checks the service's reply or the
 * database. comParametro wraps a call with a system parameter set to a given value, restores the
 * previous state afterwards, and clears the database cache around both changes. salvaComIrpf nests
 * two such wrappers around a save. contasDeMovimento and movimento build a balanced posting of 100
 * between two fresh ledger accounts, which the contract tests send to the service. Request bodies
 * for the JSON API are wrapped as UTF-8 streams by json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Cache;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;
using Domain.Financeiro;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The finance services, run through their service methods.
    /// </summary>
    [Collection("MariaDB")]
    public class ServicosFinanceirosTests
    {
        /// <summary>
        /// The API service methods take their request body as a stream, so the JSON literal becomes
        /// UTF-8 bytes in memory.
        /// </summary>
        private static Stream json(string texto) => new MemoryStream(Encoding.UTF8.GetBytes(texto));

        /// <summary> Sets a system parameter for the work and puts its former value back after it. </summary>
        private static void comParametro(string nome, string valor, Action trabalho)
        {
            // Read before the change; the finally block treats a null result as a parameter to
            // delete rather than write back.
            var anterior = Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro(nome));
            Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro(nome, valor); return 0; });
            // Cleared after the write, so the work doesn't run against a value cached before it.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            try
            {
                trabalho();
            }
            finally
            {
                // Runs even when the work throws, so a failing call doesn't leave the parameter
                // changed for later tests.
                Ambiente.NoBanco(db =>
                {
                    var parametros = db.GetTable<ParametroDeSistemaEntity>();
                    if (anterior == null) parametros.DeleteAllOnSubmit(parametros.Where(p => p.Nome == nome).ToList());
                    else new ParametroDeSistemaRepository().AtualizaParametro(nome, anterior);
                    return 0;
                });
                // Cleared again, so later reads don't keep the value the work used.
                CacheProvider.RemoveCache(BancoDeTestes.Nome);
            }
        }

        [Fact]
        public void TheSyncRecordOfANewFinancingCategoryCarriesItsId()
        {
            // An Id of 0 in the body asks for a new category; its real id is looked up below by
            // name.
            var resposta = new global::VeldeVik.services.FinanceiroAPIService().SalvaCategoriaDeFinanciamento(SessaoDeTestes.Id,
                json("{\"Id\":0,\"Nome\":\"CATEGORIA SINCRONIA 24\"}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Ambiente.NoBanco(db =>
            {
                // Single also fails the test if the category was stored zero times or more than
                // once.
                var id = db.GetTable<CategoriaDeFinanciamentoEntity>().Single(c => c.Nome == "CATEGORIA SINCRONIA 24").Id;
                // Collects IdOrigem from the categories screen's insert records; the new record
                // has to carry the assigned id rather than the 0 sent in the request.
                var origens = db.GetTable<TransacaoRealizada>().Where(t => t.Tela == "CATEGORIAS DE FINANCIAMENTO" && t.Transacao == "INCLUSÃO").Select(t => t.IdOrigem).ToList();
                // Cast to int? to match the nullable IdOrigem values in the list.
                Assert.Contains((int?)id, origens);
                return 0;
            });
        }

        [Fact]
        public void ACompensationOfAReceivableNotFoundLeavesNoReceipt()
        {
            // The receipt is submitted before the receivable is looked up and found missing.
            const int idInexistente = 924601;
            // The body settles 50 of receivable 924601 against an advance; once the call has
            // failed, no receipt row for that receivable may remain.
            var resposta = new global::VeldeVik.services.FinanceiroAPIService().CompensaContasAReceber(SessaoDeTestes.Id,
                json("{\"DataDaBaixa\":\"2026-03-10T00:00:00\",\"Adiantamento\":{\"IdEmpresa\":1,\"IdCliente\":1},"
                   + "\"Recebimentos\":[{\"IdContaAReceber\":" + idInexistente + ",\"ValorPrincipal\":50.0,\"ValorParaRecebimento\":50.0}]}"));

            Assert.False(resposta.IsSucesso);
            // Looked up by the receivable id, because the call returns no id for the receipt.
            Assert.False(Ambiente.NoBanco(db => db.GetTable<RecebimentoDeTitulo>().Any(r => r.IdContaAReceber == idInexistente)));
        }

        [Fact]
        public void WithIrpfOnABankSlipMissingFromTheReturnFileIsFlagged()
        {
            // A single date is used for due, cash-flow, authorisation and payment, so every record
            // lines up on one day, inside the agricultural year created below.
            var data = new DateTime(2047, 5, 20);
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA RETORNO 24", Natureza = "JURIDICA", Ativa = true };
                var conta = new ContaCorrenteEntity { TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = "CONTA RETORNO 24", Situacao = "ATIVA" };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FORNECEDOR RETORNO 24", Juridica = true, IsFornecedor = true, Ativo = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2047, AnoFinal = 2048, AnoFormatado = "2047/2048", Ativo = true, DataInicial = new DateTime(2047, 1, 1), DataFinal = new DateTime(2048, 6, 30) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                // Submitted first because the account needs the company id and the payable needs
                // the company, supplier and year ids.
                db.SubmitChanges();
                conta.IdEmpresa = empresa.Id;
                db.GetTable<ContaCorrenteEntity>().InsertOnSubmit(conta);
                // A payable of 100 to be paid by boleto, the only title the authorisation will
                // list.
                var titulo = new ContaAPagar { Tipo = "NORMAL", DataVencimento = data, DataFluxoDeCaixa = data, ValorPrincipal = 100m, IdEmpresa = empresa.Id, IdFornecedor = fornecedor.Id, IdAnoAgricola = ano.Id, IdMoeda = 1, FormaDeCobranca = "Boleto", Origem = "Manual" };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                // Authorises the day's payments on the new account; submitted before the item,
                // which needs its id.
                var autorizacao = new AutorizacaoDePagamentoEntity { DataDeReferencia = data, IdContaCorrente = conta.Id, PagamentoAutorizado = true };
                db.GetTable<AutorizacaoDePagamentoEntity>().InsertOnSubmit(autorizacao);
                db.SubmitChanges();
                // The only item, so the service returns exactly one payment line, matched or
                // flagged; SeuNumero below is the authorisation id followed by "/0", tying the
                // file to this authorisation.
                db.GetTable<ItemDeAutorizacaoDePagamentoEntity>().InsertOnSubmit(new ItemDeAutorizacaoDePagamentoEntity { IdAutorizacao = autorizacao.Id, IdContaAPagar = titulo.Id, ValorAutorizado = 100m });
                return autorizacao.Id;
            });
            // The bank's return file pays another title of the authorisation, not this one.
            var arquivo = new RemessaDePagamentosItauSerializer().Serializa(new RemessaDePagamentosDTO
            {
                Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo { CodigoDoBanco = 341, VersaoDoLayout = 80, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "11222333000181", NomeDaEmpresa = "EMPRESA", NomeDoBanco = "BANCO", CodigoRemessaRetorno = 2, DataEHoraDaGeracao = data.AddHours(9) },
                LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>
                {
                    new RemessaDePagamentosDTO.LoteDeTitulos
                    {
                        // The lot's payment form comes from the constants rather than a literal
                        // code, so the file uses the same value the service compares against.
                        Cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote { CodigoDoBanco = 341, CodigoDoLote = 1, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = global::Constants.VO.FormaDePagamentoItauVO.TitulosProprioBanco.Codigo, VersaoDoLayout = 30 },
                        TitulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>
                        {
                            new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca { CodigoDoBanco = 341, CodigoDoLote = 1, NumeroDoRegistro = 1, CodigoDeBarras = "34191790010104351004791020150008291070026000", NomeDoFavorecido = "OUTRO",
                                DataDeVencimento = data, ValorNominalDoTitulo = 100m, DataDePagamento = data, ValorDoPagamento = 100m, SeuNumero = ids + "/0" }
                        },
                        Rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote { CodigoDoBanco = 341, CodigoDoLote = 1, QuantidadeDeRegistros = 4, ValorDosPagamentos = 100m }
                    }
                },
                Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo { CodigoDoBanco = 341, QuantidadeDeLotes = 1, QuantidadeDeRegistros = 6 }
            }).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Assigned inside the lambda, so it's declared here. The service runs while
            // IRPF_ATIVADO is SIM, and arquivo holds the serialized file split into CRLF lines
            // with empty ones dropped.
            PagamentoDeTitulosDTO pagamentos = null;
            comParametro("IRPF_ATIVADO", "SIM", () =>
                pagamentos = new global::VeldeVik.services.FinanceiroService().GeraPagamentoDeTitulosUsandoArquivoDeRetornoBancario(SessaoDeTestes.Id, arquivo));

            // The one authorised title is absent from the file, whose only title names another
            // favoured party, so the single payment line must carry this error instead of being
            // paid.
            Assert.Equal("Título não encontrado no arquivo de retorno", pagamentos.Pagamentos.Single().MensagemDeErro);
        }
        /// <summary> A debit and a credit account, and the closing date the entries are checked against. </summary>
        private static int[] contasDeMovimento(int codigo)
        {
            // Inserts accounts coded codigo and codigo + 1 (24301 and 24302 for the first contract
            // test) and adds the accounting closing date only when no row for it exists, leaving
            // an existing value alone. The ids are returned in code order: debit account first.
            return Ambiente.NoBanco(db =>
            {
                var contas = new[] { codigo, codigo + 1 }.Select(c => new ContaContabilEntity { CodigoReduzido = c, Classificacao = "9.24." + c, Nome = "CONTA MOVIMENTO " + c, Natureza = "D", Grau = 3, Ativa = true }).ToArray();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                return contas.Select(c => c.Id).ToArray();
            });
        }

        /// <summary> A payment of 100 on 10/03/2026, posted from the first account to the second. </summary>
        private static MovimentacaoFinanceiraDTO movimento(int id, int? idContrato, int[] contas)
        {
            // Id 0 leaves the service to insert a new movement; the first contract test passes a
            // stored id so the save updates that row.
            var dto = new MovimentacaoFinanceiraDTO { Id = id, IdContaCorrente = 1, Data = new DateTime(2026, 3, 10), DataVencimento = new DateTime(2026, 3, 10), IdAnoAgricola = 1, IdEmpresa = 1, Natureza = "SAIDA",
                Valor = 100m, Descricao = "PARCELA 24", Situacao = "N", Origem = "Manual", IdContratoDeFinanciamento = idContrato, LancamentoContabil = new LancamentoContabilDTO() };
            // Debit and credit of 100 each, equal to Valor, so the posting balances.
            dto.LancamentoContabil.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = contas[0], ValorDebito = 100m });
            dto.LancamentoContabil.Partidas.Add(new LancamentoContabilDTO.Partida { IdContaContabil = contas[1], ValorCredito = 100m });
            return dto;
        }

        private static void salvaComIrpf(MovimentacaoFinanceiraDTO dto)
        {
            // Nested so IRPF is on and its closing date lies before the movement during the save;
            // the inner parameter is restored first, the outer one last.
            comParametro("DATA_FECHAMENTO_IRPF", "31/12/2025", () => comParametro("IRPF_ATIVADO", "SIM", () =>
                new global::VeldeVik.services.FinanceiroService3().SalvaMovimentacaoFinanceira(SessaoDeTestes.Id, dto)));
        }

        [Fact]
        public void AContractMovementSavedWithTheContractClearedIsSaved()
        {
            // Each test passes its own codes (24301 here, 24311 below) because the accounts are
            // inserted every time, never reused.
            var contas = contasDeMovimento(24301);
            var id = Ambiente.NoBanco(db =>
            {
                // Stored directly with contract 924301, so the service's save turns a contract
                // movement into one with no contract.
                var movimentacao = new MovimentacaoFinanceiraEntity { IdContaCorrente = 1, Data = new DateTime(2026, 3, 10), DataVencimento = new DateTime(2026, 3, 10), IdAnoAgricola = 1, IdEmpresa = 1, Natureza = "SAIDA", IdOperacao = 2,
                    Valor = 100m, Descricao = "PARCELA 24", Situacao = "N", Origem = "Manual", IdContratoDeFinanciamento = 924301 };
                db.GetTable<MovimentacaoFinanceiraEntity>().InsertOnSubmit(movimentacao);
                db.SubmitChanges();
                return movimentacao.Id;
            });

            // Same id, contract null: the update under test.
            salvaComIrpf(movimento(id, null, contas));

            // The stored contract id has to be null, which also shows the save went through.
            Assert.Null(Ambiente.NoBanco(db => db.GetTable<MovimentacaoFinanceiraEntity>().Single(m => m.Id == id).IdContratoDeFinanciamento));
        }

        [Fact]
        public void ANewContractMovementClearsTheContractsIrpfEntries()
        {
            var contas = contasDeMovimento(24311);
            var idIrpf = Ambiente.NoBanco(db =>
            {
                // A principal entry of financing 924311, the contract the new movement will name;
                // the IRPF entry below reaches it through IdOrigem = principal.Id.
                var principal = new LancamentoContabilEntity { IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = new DateTime(2026, 2, 1), Historico = "FINANCIAMENTO 24", Origem = "Financiamento - Valor principal", IdOrigem = 924311, Valor = 1000m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(principal);
                db.SubmitChanges();
                var irpf = new LancamentoIRPFEntity { IdEmpresa = 1, DataReferencia = new DateTime(2026, 2, 1), Historico = "FINANCIAMENTO 24", IdOrigem = principal.Id, Valor = 1000m };
                db.GetTable<LancamentoIRPFEntity>().InsertOnSubmit(irpf);
                db.SubmitChanges();
                return irpf.Id;
            });

            // Id 0 and contract 924311 make a new movement on that contract.
            salvaComIrpf(movimento(0, 924311, contas));

            // The IRPF entry linked to the contract's principal entry has to be gone after the
            // save.
            Assert.False(Ambiente.NoBanco(db => db.GetTable<LancamentoIRPFEntity>().Any(l => l.Id == idIrpf)));
        }
        [Fact]
        public void DeletingThePaymentOfInstalment1KeepsTheRebateOfInstalment10()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var data = new DateTime(2026, 3, 10);
                // A payment movement that the PagamentoDeTitulo below ties to instalment 1 of a
                // payable.
                var movimentacao = new MovimentacaoFinanceiraEntity { IdContaCorrente = 1, Data = data, DataVencimento = data, IdAnoAgricola = 1, IdEmpresa = 1, Natureza = "SAIDA", IdOperacao = 2,
                    Valor = 100m, Descricao = "PAGAMENTO REBATE 24", Situacao = "N", Origem = "Contas a pagar" };
                var titulo = new ContaAPagar { Tipo = "NORMAL", DataVencimento = data, DataFluxoDeCaixa = data, ValorPrincipal = 100m, IdEmpresa = 1, IdFornecedor = 1, IdAnoAgricola = 1, IdMoeda = 1, NumeroParcela = "1", Origem = "Manual" };
                db.GetTable<MovimentacaoFinanceiraEntity>().InsertOnSubmit(movimentacao);
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                db.GetTable<PagamentoDeTitulo>().InsertOnSubmit(new PagamentoDeTitulo { IdContaAPagar = titulo.Id, DataPagamento = data, IdMovimentacaoFinanceira = movimentacao.Id, ValorPrincipal = 100m, ValorPago = 100m });
                // Links the payable to invoice 924401, the IdOrigem of both rebate rows.
                db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>().InsertOnSubmit(new IntegracaoDeNotaFiscalDeFornecedor { IdNotaFiscal = 924401, TipoDeIntegracao = "CONTA A PAGAR", Data = data, IdObjeto = titulo.Id, Valor = 100m });
                // The descriptions differ only in the instalment number; "parcela 1" is a prefix
                // of "parcela 10", which is what the test guards.
                var rebates = new[] { 1, 10 }.Select(n => new FaturavelEntity { IdEmpresa = 1, IdCliente = 1, IdSacado = 1, Origem = "Rebate sobre nota fiscal", IdOrigem = 924401, Quantidade = 1m, ValorUnitario = 5m, ValorTotal = 5m,
                    DataDeVencimento = data, Situacao = "Pendente", Descricao = "Taxa administrativa parcela " + n + " referente à NF 24 de FORNECEDOR emitida em 01/03/2026" }).ToArray();
                db.GetTable<FaturavelEntity>().InsertAllOnSubmit(rebates);
                db.SubmitChanges();
                // The anonymous type carries the three ids out of the lambda by name.
                return new { Movimentacao = movimentacao.Id, Parcela1 = rebates[0].Id, Parcela10 = rebates[1].Id };
            });

            global::DataTransfer.DTO.ApiResponseDTO resposta = null;
            // The delete runs with this parameter set to SIM and restored afterwards.
            comParametro("DORNEVO_CUSTOMIZACAO_COMPRAS", "SIM", () =>
                resposta = new global::VeldeVik.services.FinanceiroAPIService().ExcluiMovimentacaoFinanceira(SessaoDeTestes.Id, json(ids.Movimentacao.ToString())));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            var restantes = Ambiente.NoBanco(db => db.GetTable<FaturavelEntity>().Where(f => f.Id == ids.Parcela1 || f.Id == ids.Parcela10).Select(f => f.Id).ToList());
            // Comparing against a one-element array fails if both rebates survive, if neither
            // does, or if the wrong one was removed.
            Assert.Equal(new[] { ids.Parcela10 }, restantes);
        }
    }
}
