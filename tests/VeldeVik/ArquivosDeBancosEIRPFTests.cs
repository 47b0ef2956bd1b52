/*
 * Round-trips a payment file through the serializers and RemessaDePagamentosDeserializer,
 * generates a remittance file through FinanceiroAPIService from rows inserted in the test
 * database, and posts an accounting entry through LancamentoIRPFService with advance compensations
 * turned on. The builder remessa supplies one in-memory file that both serializer tests use: each
 * serializes it, splits it with linhas and reads it back with DeserializaCnab240. The database
 * tests insert parent rows and submit them before creating the children that need their generated
 * Ids. After changing data, they clear the test database's cache so the code under test reads the
 * new rows. The IRPF test runs inside a transaction that it always rolls back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.IRPF;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// A payment file counts the records it holds, the
    /// payment files the bank sends back are read record by record as they were written, and only
    /// the entries that the IRPF considers get IRPF entries.
    /// </summary>
    [Collection("MariaDB")]
    public class ArquivosDeBancosEIRPFTests
    {
        /// <summary>
        /// Shared reference date for every due and payment date the builder writes and for the
        /// seeded bill and authorization, so all records of a file fall on the same day.
        /// </summary>
        private static readonly DateTime data = new DateTime(2026, 3, 31);

        /// <summary> A file of the given bank with one deposit (segments A and B) and one bank slip. </summary>
        private static RemessaDePagamentosDTO remessa(int banco)
        {
            // banco is stamped into CodigoDoBanco of every header, record and trailer, so the same
            // structure serves either serializer. The deposit batch is batch 1 and the title batch
            // is batch 2, and NumeroDoRegistro restarts at 1 inside each batch.
            var deposito = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito
            {
                SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                {
                    CodigoDoBanco = banco, CodigoDoLote = 1, NumeroDoRegistro = 1, CodigoDoBancoFavorecido = banco, CodigoDaAgenciaFavorecida = 1234, NumeroDaContaFavorecida = 56789,
                    NomeDoFavorecido = "José da Silva", NumeroDoDocumentoDoPagador = "7/15", DataDePagamento = data, TipoDeMoeda = "REA", ValorDoPagamento = 1234.56m,
                    InscricaoDoFavorecido = "12345678901", CodigoDaFinalidade = 5
                },
                SegmentoB = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoB
                {
                    CodigoDoBanco = banco, CodigoDoLote = 1, NumeroDoRegistro = 2, TipoDeInscricaoDoFavorecido = 1, InscricaoDoFavorecido = "12345678901", EnderecoDoFavorecido = "RUA DAS FLORES",
                    NumeroDoLocal = 10, Bairro = "CENTRO", NomeDaCidade = "SORRISO", Cep = 78890000, SiglaDoEstado = "MT", Email = "jose@exemplo.com", DataDeVencimento = data, ValorDoDocumento = 1234.56m
                }
            };
            // The second test compares this barcode verbatim after reading the file back, and the
            // first test checks the payment value of 1.
            var titulo = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
            {
                CodigoDoBanco = banco, CodigoDoLote = 2, NumeroDoRegistro = 1, CodigoDeBarras = "00193373700000001000500940144816060680935031", NomeDoFavorecido = "FORNECEDOR",
                TipoDeInscricaoDoFavorecido = "2", InscricaoDoFavorecido = "11222333000181", DataDeVencimento = data, ValorNominalDoTitulo = 1m, DataDePagamento = data,
                ValorDoPagamento = 1m, SeuNumero = "7/8"
            };
            // The trailers' counts match the lines the serializers write. Each batch has four
            // lines (deposit batch: header, segments A and B, trailer; title batch: header, J,
            // J-52, trailer), so QuantidadeDeRegistros is 4 in each. The file adds its own header
            // and trailer: 4 + 4 + 2 = 10, with QuantidadeDeLotes 2.
            return new RemessaDePagamentosDTO
            {
                Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = banco, VersaoDoLayout = 80, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "11222333000181", CodigoDaAgencia = 4321,
                    NumeroDaContaCorrente = 12345, DigitoVerificadorDaConta = "6", NomeDaEmpresa = "Fazenda Exemplo", NomeDoBanco = "BANCO", CodigoRemessaRetorno = 2,
                    DataEHoraDaGeracao = new DateTime(2026, 3, 30, 14, 5, 0)
                },
                LoteDeDepositosProprioBanco = new RemessaDePagamentosDTO.LoteDeDepositos
                {
                    Cabecalho = new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote { CodigoDoBanco = banco, CodigoDoLote = 1, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = FormaDePagamentoItauVO.CreditoEmContaCorrenteProprioBanco.Codigo, VersaoDoLayout = 40 },
                    Depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito> { deposito },
                    Rodape = new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote { CodigoDoBanco = banco, CodigoDoLote = 1, QuantidadeDeRegistros = 4, ValorDosPagamentos = 1234.56m }
                },
                LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>
                {
                    new RemessaDePagamentosDTO.LoteDeTitulos
                    {
                        // Each batch trailer's ValorDosPagamentos equals the sum of its records'
                        // payments: 1234.56 for the single deposit and 1 for the single title.
                        Cabecalho = new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote { CodigoDoBanco = banco, CodigoDoLote = 2, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = FormaDePagamentoItauVO.TitulosProprioBanco.Codigo, VersaoDoLayout = 30 },
                        TitulosEmCobranca = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca> { titulo },
                        Rodape = new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote { CodigoDoBanco = banco, CodigoDoLote = 2, QuantidadeDeRegistros = 4, ValorDosPagamentos = 1m }
                    }
                },
                Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo { CodigoDoBanco = banco, QuantidadeDeLotes = 2, QuantidadeDeRegistros = 10 }
            };
        }

        /// <summary>
        /// Splits on CRLF, the record separator; RemoveEmptyEntries drops the empty string a
        /// trailing CRLF would leave, so Length equals the number of records.
        /// </summary>
        private static string[] linhas(string arquivo) => arquivo.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void UmArquivoDoItauComDepositoEmSegmentosAEBLeUmDepositoEUmBoleto()
        {
            // Bank code 341 goes into every record, and the serialized text is split into the
            // fixed-width lines that DeserializaCnab240 takes.
            var arquivo = linhas(new RemessaDePagamentosItauSerializer().Serializa(remessa(341)));

            var lido = new RemessaDePagamentosDeserializer().DeserializaCnab240(arquivo);

            // Ten lines, as counted for the builder's trailers. One deposit and one title read
            // back show that segments A and B form a single deposit and that J with J-52 form a
            // single title.
            Assert.Equal(10, arquivo.Length);
            var a = lido.LoteDeDepositosProprioBanco.Depositos.Single().SegmentoA;
            Assert.Equal(1234.56m, a.ValorDoPagamento);
            // Fixed-width fields come back padded, so the document number is trimmed before
            // comparing.
            Assert.Equal("7/15", a.NumeroDoDocumentoDoPagador.Trim());
            Assert.Equal(1m, lido.LotesDeTitulos.Single().TitulosEmCobranca.Single().ValorDoPagamento);
        }

        [Fact]
        public void NoArquivoDoBancoDoBrasilOJ52ComTipoDeMovimentoPreenchidoNaoViraBoleto()
        {
            // Bank code 1 with RemessaDePagamentosBBSerializer, serializing the same builder
            // output as the first test.
            var arquivo = linhas(new RemessaDePagamentosBBSerializer().Serializa(remessa(1)));
            // As the bank sends it back, the J-52 carries its movement type in column 15.
            var j52 = Array.FindIndex(arquivo, l => l.Substring(13, 1) == "J" && l.Substring(17, 2) == "52");
            // Keeps columns 1 to 14, writes 0 into column 15 and keeps the rest, so the line's
            // length and every later field stay where they were.
            arquivo[j52] = arquivo[j52].Substring(0, 14) + "0" + arquivo[j52].Substring(15);

            var lido = new RemessaDePagamentosDeserializer().DeserializaCnab240(arquivo);

            // Single fails if the edited J-52 is read as a second title, and the barcode must
            // still come from the J segment.
            var boleto = lido.LotesDeTitulos.Single().TitulosEmCobranca.Single();
            Assert.Equal("00193373700000001000500940144816060680935031", boleto.CodigoDeBarras);
            // The deposit batch must read back unchanged, showing the edit touched only the title
            // batch.
            Assert.Equal(1234.56m, lido.LoteDeDepositosProprioBanco.Depositos.Single().SegmentoA.ValorDoPagamento);
        }

        [Fact]
        public void ORodapeDaRemessaDeUmBoletoNoItauContaOsRegistrosDoArquivo()
        {
            // Seeds a company with a head-office address, an active account at bank 341, a
            // supplier, a bill paid by slip with a barcode, and an authorization of that bill.
            // SubmitChanges runs between steps because the Ids the next rows need (state, company,
            // municipality, account, bill, authorization) exist only once those rows are saved.
            var idAutorizacao = Ambiente.NoBanco(db =>
            {
                var uf = new UnidadeDaFederacaoEntity { Sigla = "MT", Nome = "MATO GROSSO" };
                var banco = new Banco { Codigo = "341", Nome = "ITAU UNIBANCO" };
                var empresa = new EmpresaEntity { Nome = "EMPRESA REMESSA 22", RazaoSocial = "EMPRESA REMESSA 22 LTDA", Natureza = "JURIDICA", CnpjCpf = "11.222.333/0001-81", Ativa = true };
                db.GetTable<UnidadeDaFederacaoEntity>().InsertOnSubmit(uf);
                db.GetTable<Banco>().InsertOnSubmit(banco);
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.SubmitChanges();
                var municipio = new MunicipioEntity { Nome = "SORRISO", CodigoIBGE = "5107925", IdEstado = uf.Id };
                db.GetTable<MunicipioEntity>().InsertOnSubmit(municipio);
                db.SubmitChanges();
                db.GetTable<EnderecoDeEmpresaEntity>().InsertOnSubmit(new EnderecoDeEmpresaEntity { IdEmpresa = empresa.Id, IdMunicipio = municipio.Id, Logradouro = "AV. BLUMENAU", Numero = "100", Cep = "78890000", IsSede = true });
                var conta = new ContaCorrenteEntity { IdEmpresa = empresa.Id, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = "ITAU REMESSA", IdBanco = banco.Id, CodigoAgencia = "12345", Numero = "123456", Situacao = "ATIVA" };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FORNECEDOR REMESSA", Cnpj = "44.555.666/0001-83", Juridica = true, IsFornecedor = true, Ativo = true, IdMunicipio = municipio.Id, Logradouro = "RUA DAS FLORES", Numero = "10", Bairro = "CENTRO", Cep = "78890000" };
                db.GetTable<ContaCorrenteEntity>().InsertOnSubmit(conta);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                db.SubmitChanges();
                var titulo = new ContaAPagar { Tipo = "NORMAL", DataVencimento = data, DataFluxoDeCaixa = data, ValorPrincipal = 100m, IdEmpresa = empresa.Id, IdFornecedor = fornecedor.Id, IdAnoAgricola = 1, IdMoeda = 1, FormaDeCobranca = "Boleto", CodigoDeBarras = "34191790010104351004791020150008291070026000", Origem = "Manual" };
                var autorizacao = new AutorizacaoDePagamentoEntity { DataDeReferencia = data, IdContaCorrente = conta.Id, PagamentoAutorizado = true };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.GetTable<AutorizacaoDePagamentoEntity>().InsertOnSubmit(autorizacao);
                db.SubmitChanges();
                // The single authorization item covers the bill's whole principal of 100.
                db.GetTable<ItemDeAutorizacaoDePagamentoEntity>().InsertOnSubmit(new ItemDeAutorizacaoDePagamentoEntity { IdAutorizacao = autorizacao.Id, IdContaAPagar = titulo.Id, ValorAutorizado = 100m });
                db.SubmitChanges();
                return autorizacao.Id;
            });
            // Drops cached data for the test database so the service reads the rows just inserted.
            global::DataAccess.Cache.CacheProvider.RemoveCache(global::Tests.DataAccess.BancoDeTestes.Nome);

            // Passes the authorization Id as text; the service builds the remittance file from
            // that authorization's items.
            var resposta = new global::VeldeVik.services.FinanceiroAPIService().GeraArquivoDeRemessaDePagamentos(SessaoDeTestes.Id, idAutorizacao.ToString());

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Dados holds the file as a JSON string, so it is deserialized to string before
            // splitting.
            var arquivo = linhas(JsonConvert.DeserializeObject<string>(resposta.Dados));
            // File header, batch header, segments J and J-52, batch trailer, file trailer.
            Assert.Equal(6, arquivo.Length);
            // The file trailer is the last line; indexes 23 to 28 (columns 24 to 29) hold its
            // record count as six zero-padded digits, which must equal the six lines counted
            // above.
            Assert.Equal("000006", arquivo[5].Substring(23, 6));
        }

        [Fact]
        public void ComAsCompensacoesDeAdiantamentosConsideradasUmLancamentoQueNaoTocaOAdiantamentoNaoGeraIRPF()
        {
            // Opens a working unit on the test database without a session; the try/finally makes
            // the rollback and FinalizeWork run even when an assertion fails.
            global::DataAccess.Context.WorkingUnit.InitWithoutSession(global::Tests.DataAccess.BancoDeTestes.Nome);
            try
            {
                // All in one transaction that is rolled back, so the IRPF stays off for the other tests.
                global::DataAccess.Context.WorkingUnit.StartTransaction();
                var db = global::DataAccess.Context.WorkingUnit.GetDb();
                // Debtor and creditor IRPF accounts, saved first so their Ids exist before the
                // ordinary accounts point to them through IdContaIRPF.
                var irpfDebito = new ContaIRPFEntity { CodigoReduzido = 22101, Classificacao = "9.22.01", Nome = "DESPESA IRPF 22", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var irpfCredito = new ContaIRPFEntity { CodigoReduzido = 22102, Classificacao = "9.22.02", Nome = "RECEITA IRPF 22", Natureza = "CREDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaIRPFEntity>().InsertAllOnSubmit(new[] { irpfDebito, irpfCredito });
                db.SubmitChanges();
                // debito and credito map to the IRPF accounts; adiantamentos has no IRPF account
                // and is the account the parameter below names.
                var debito = new ContaContabilEntity { CodigoReduzido = 22101, Classificacao = "1.22.01", Nome = "DESPESA 22", Natureza = "DEBITO", Grau = 3, Ativa = true, IdContaIRPF = irpfDebito.Id };
                var credito = new ContaContabilEntity { CodigoReduzido = 22102, Classificacao = "1.22.02", Nome = "RECEITA 22", Natureza = "CREDITO", Grau = 3, Ativa = true, IdContaIRPF = irpfCredito.Id };
                var adiantamentos = new ContaContabilEntity { CodigoReduzido = 22103, Classificacao = "1.22.03", Nome = "ADIANTAMENTOS A FORNECEDORES 22", Natureza = "DEBITO", Grau = 3, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { debito, credito, adiantamentos });
                var parametros = db.GetTable<ParametroDeSistemaEntity>();
                // Removes any existing rows for the four parameters and submits before inserting,
                // so each name ends with exactly one row holding the test's value.
                parametros.DeleteAllOnSubmit(parametros.Where(p => p.Nome == "IRPF_ATIVADO" || p.Nome == "DATA_FECHAMENTO_IRPF" || p.Nome == "CONSIDERAR_COMPENSACOES_DE_ADIANTAMENTOS_A_FORNECEDORES_NO_IRPF" || p.Nome == "CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES").ToList());
                db.SubmitChanges();
                // Sets IRPF on, puts the closing date before the entry's reference date, and turns
                // on the compensation of advances. The advances account is given by its reduced
                // code 22103, which is the CodigoReduzido of adiantamentos, not its Id.
                parametros.InsertAllOnSubmit(new[]
                {
                    new ParametroDeSistemaEntity { Nome = "IRPF_ATIVADO", Valor = "SIM" },
                    new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_IRPF", Valor = "31/12/2025" },
                    new ParametroDeSistemaEntity { Nome = "CONSIDERAR_COMPENSACOES_DE_ADIANTAMENTOS_A_FORNECEDORES_NO_IRPF", Valor = "SIM" },
                    new ParametroDeSistemaEntity { Nome = "CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES", Valor = "22103" }
                });
                db.SubmitChanges();
                // Clears cached parameters and accounts so the service reads the values just
                // written.
                global::DataAccess.Cache.CacheProvider.RemoveCache(global::Tests.DataAccess.BancoDeTestes.Nome);
                var repositorio = new global::DataAccess.Context.Repositorio();
                // The fixed Id 922001 is what the assertion looks up as IdOrigem. The entry of 100
                // debits debito and credits credito and never touches the advances account.
                var lancamento = new LancamentoContabilBO { Id = 922001, DataReferencia = new DateTime(2026, 3, 10), Historico = "PROVISAO 22", IdEmpresa = 1, Origem = "Manual", Valor = 100m, Repositorio = repositorio };
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = debito.Id, ValorDebito = 100m });
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = credito.Id, ValorCredito = 100m });

                // Contabiliza gets the same repository as the entry and runs inside the open
                // transaction.
                new LancamentoIRPFService(repositorio).Contabiliza(lancamento);

                // No IRPF entry with this origin may exist: with compensations considered, an
                // entry without a partida on the advances account produces none.
                Assert.False(db.GetTable<LancamentoIRPFEntity>().Any(l => l.IdOrigem == 922001));
            }
            finally
            {
                // Rolls back first, then ends the working unit, then clears the cache so no later
                // test reads the rolled-back parameters or accounts from cache.
                global::DataAccess.Context.WorkingUnit.RollbackTransaction();
                global::DataAccess.Context.WorkingUnit.FinalizeWork();
                global::DataAccess.Cache.CacheProvider.RemoveCache(global::Tests.DataAccess.BancoDeTestes.Nome);
            }
        }
    }
}
