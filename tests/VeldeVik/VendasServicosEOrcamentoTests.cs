/*
 * Runs the sales, services and integration services in-process against the shared test database.
 * It covers invoices and outgoing notes whose instalments settle a receivable forecast, two
 * timestamped changes to a billable's values, and deleting a services sheet together with its
 * billable. It also checks the budget-versus-actual CSV. Seeding goes through Ambiente.NoBanco and
 * the previsao helper, and checks read the rows back in another NoBanco call. Service calls take
 * SessaoDeTestes.Id or, for the CSV, a token row tied to the test database's name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The sales services (instalments settling one receivable forecast),
    /// the billing queue's values and the budget-versus-actual CSV, run through the services.
    /// </summary>
    [Collection("MariaDB")]
    public class VendasServicosEOrcamentoTests
    {
        /// <summary>
        /// Wraps text as a UTF-8 stream, the body type the API services read.
        /// </summary>
        private static Stream json(string texto) => new MemoryStream(Encoding.UTF8.GetBytes(texto));

        /// <summary>
        /// A company, a customer and a receivable forecast of the value for that customer.
        /// </summary>
        private static int[] previsao(string nome, decimal valor)
        {
            // Company and customer are submitted first so the forecast can hold their ids. The
            // forecast falls due on 30 April 2026, and the result is [company, customer,
            // forecast].
            return Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA " + nome, Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE " + nome, Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                var conta = new ContaAReceber { Tipo = ContaAReceber.Previsao, IdEmpresa = empresa.Id, IdCliente = cliente.Id, ValorPrincipal = valor, NumeroDocumento = nome,
                    DataVencimento = new DateTime(2026, 4, 30), DataFluxoDeCaixa = new DateTime(2026, 4, 30), Origem = "Previsão" };
                db.GetTable<ContaAReceber>().InsertOnSubmit(conta);
                db.SubmitChanges();
                return new[] { empresa.Id, cliente.Id, conta.Id };
            });
        }

        /// <summary>
        /// True while the forecast row still exists; the settlement tests expect false after the
        /// save.
        /// </summary>
        private static bool existe(int idConta) => Ambiente.NoBanco(db => db.GetTable<ContaAReceber>().Any(c => c.Id == idConta));

        [Fact]
        public void AnInvoiceWhoseTwoInstalmentsDeleteOneForecastIsSaved()
        {
            // A forecast of 100 for a new company and customer.
            var ids = previsao("FATURA PREVISAO 24", 100m);

            var fatura = new FaturaDTO { IdEmpresa = ids[0], IdCliente = ids[1], DataDeEmissao = new DateTime(2026, 3, 10), TipoDeFatura = "Servicos" };
            // Both instalments of 50 name the same forecast with the 'Excluir' settlement. The one
            // forecast is therefore referenced twice within a single save, and it is expected to
            // be gone afterwards.
            fatura.Duplicatas.Add(new FaturaDTO.Duplicata { NumeroParcela = "1", Valor = 50m, DataVencimento = new DateTime(2026, 4, 10), IdPrevisao = ids[2], FormaDeBaixaDaPrevisao = "Excluir" });
            fatura.Duplicatas.Add(new FaturaDTO.Duplicata { NumeroParcela = "2", Valor = 50m, DataVencimento = new DateTime(2026, 5, 10), IdPrevisao = ids[2], FormaDeBaixaDaPrevisao = "Excluir" });
            // SalvaFatura returns the saved invoice; a positive id shows it was stored.
            var idFatura = new global::VeldeVik.services.VendasService().SalvaFatura(SessaoDeTestes.Id, fatura).Id;

            Assert.True(idFatura > 0);
            Assert.False(existe(ids[2]));
        }

        [Fact]
        public void AnOutgoingNoteWhoseFirstInstalmentSettlesTheWholeForecastIsSaved()
        {
            // A forecast of 100, as in the invoice test, now settled through an outgoing note.
            var ids = previsao("NOTA PREVISAO 24", 100m);
            // A sale nature and a state registration for the forecast's company, which the note
            // refers to.
            var outros = Ambiente.NoBanco(db =>
            {
                var natureza = new NaturezaDeOperacaoEntity { Descricao = "VENDA 24" };
                db.GetTable<NaturezaDeOperacaoEntity>().InsertOnSubmit(natureza);
                db.SubmitChanges();
                var inscricao = new InscricaoEstadualEntity { Numero = "240.240.240", IdEmpresa = ids[0], Nome = "SEDE", Ativa = true };
                db.GetTable<InscricaoEstadualEntity>().InsertOnSubmit(inscricao);
                db.SubmitChanges();
                return new[] { natureza.Id, inscricao.Id };
            });

            // The request JSON is written by hand. ValorLiquido 130 equals the instalments' 100
            // plus 30, and both instalments name the forecast with 'Atualizar o valor'. The first
            // instalment's 100 equals the whole forecast of 100, leaving 0 of it for the second.
            var resposta = new global::VeldeVik.services.VendasAPIService().SalvaNotaFiscalDeSaida(SessaoDeTestes.Id, json(
                "{\"IdEmpresa\":" + ids[0] + ",\"IdCliente\":" + ids[1] + ",\"IdNaturezaDeOperacao\":" + outros[0] + ",\"IdInscricaoEstadual\":" + outros[1]
                + ",\"ValorLiquido\":130,\"NumeroNotaFiscal\":\"2424\",\"SerieNotaFiscal\":\"1\",\"Tipo\":{\"Id\":1},\"TipoDeNotaFiscal\":1,\"DataDeEmissao\":\"2026-03-10T00:00:00\",\"DataDeSaida\":\"2026-03-10T00:00:00\""
                + ",\"Duplicatas\":[{\"NumeroParcela\":\"1\",\"Valor\":100,\"DataVencimento\":\"2026-04-10T00:00:00\",\"IdPrevisao\":" + ids[2] + ",\"FormaDeBaixaDaPrevisao\":\"Atualizar o valor\"},"
                + "{\"NumeroParcela\":\"2\",\"Valor\":30,\"DataVencimento\":\"2026-05-10T00:00:00\",\"IdPrevisao\":" + ids[2] + ",\"FormaDeBaixaDaPrevisao\":\"Atualizar o valor\"}]}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The forecast row must no longer exist, not remain with a value of 0.
            Assert.False(existe(ids[2]));
        }

        [Fact]
        public void TheTimestampReturnedByAChangeOfABillablesValuesTakesASecondChange()
        {
            // The inserted entity is returned so its Id and TimeStamp can go into the first
            // change.
            var faturavel = Ambiente.NoBanco(db =>
            {
                var entidade = new FaturavelEntity { Origem = "Folha de serviços", IdOrigem = 2424, Descricao = "FATURAVEL 24", Situacao = "Aguardando autorização",
                    Quantidade = 1m, ValorUnitario = 100m, ValorTotal = 100m, DataDeVencimento = new DateTime(2026, 4, 10) };
                db.GetTable<FaturavelEntity>().InsertOnSubmit(entidade);
                db.SubmitChanges();
                return entidade;
            });
            var servico = new global::VeldeVik.services.ServicosService2();

            // The first change sends the stored timestamp and gets back a new one, which the
            // second change must use. A final ValorTotal of 120 shows that the second change was
            // applied.
            var versao = servico.AlteraValoresDeFaturavel(SessaoDeTestes.Id, new ValoresDeFaturavelDTO { IdFaturavel = faturavel.Id, TimeStamp = faturavel.TimeStamp, ValorMateriais = 40m, ValorServicos = 60m, ValorTotal = 100m });
            servico.AlteraValoresDeFaturavel(SessaoDeTestes.Id, new ValoresDeFaturavelDTO { IdFaturavel = faturavel.Id, TimeStamp = versao, ValorMateriais = 30m, ValorServicos = 90m, ValorTotal = 120m });

            Assert.Equal(120m, Ambiente.NoBanco(db => db.GetTable<FaturavelEntity>().Single(f => f.Id == faturavel.Id).ValorTotal));
        }

        [Fact]
        public void DeletingAConventionalSheetWithoutAContractItemDeletesItsBillable()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                // A sheet with no contract item, and a billable that points at it through the
                // origin 'Folha de serviços' and the sheet's id.
                var folha = new FolhaDeServicos { IdEmpresa = 1, IdCliente = 24, DataDeAbertura = new DateTime(2026, 4, 2), ValorUnitario = 50m, DescricaoDosServicos = "FOLHA 24" };
                db.GetTable<FolhaDeServicos>().InsertOnSubmit(folha);
                db.SubmitChanges();
                var faturavel = new FaturavelEntity { IdEmpresa = 1, IdCliente = 24, Origem = "Folha de serviços", IdOrigem = folha.Id, Descricao = "FOLHA 24", Situacao = "Aguardando autorização",
                    Quantidade = 1m, ValorUnitario = 50m, ValorTotal = 50m, DataDeVencimento = new DateTime(2026, 4, 30) };
                db.GetTable<FaturavelEntity>().InsertOnSubmit(faturavel);
                db.SubmitChanges();
                return new[] { folha.Id, faturavel.Id };
            });

            // The sheet is passed with just its id, company, customer and opening date. Its
            // billable must be gone afterwards.
            new global::VeldeVik.services.ServicosService2().ExcluiFolhaDeServicos(SessaoDeTestes.Id, new FolhaDeServicos { Id = ids[0], IdEmpresa = 1, IdCliente = 24, DataDeAbertura = new DateTime(2026, 4, 2) });

            Assert.False(Ambiente.NoBanco(db => db.GetTable<FaturavelEntity>().Any(f => f.Id == ids[1])));
        }

        [Fact]
        public void TheCsvOfABudgetFromJulyToJuneHasEachMonthWithItsOwnValues()
        {
            // The CSV endpoint takes a token instead of a session id. The token row inserted below
            // links it to the test database by name.
            var token = "TOKEN-ORCAMENTO-24";
            Ambiente.NoBanco(db =>
            {
                var conta = new ContaContabilEntity { CodigoReduzido = 24701, Classificacao = "3.24.7", Nome = "RECEITA ORCADA 24", Natureza = "C", Grau = 3, Ativa = true, GrupoDoDRE = "RECEITA BRUTA" };
                var unidade = new UnidadeDeNegocioEntity { Nome = "UNIDADE ORCAMENTO 24" };
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(conta);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.GetTable<TokenDeAutenticacaoEntity>().InsertOnSubmit(new TokenDeAutenticacaoEntity { Token = token, NomeDoBancoDeDados = BancoDeTestes.Nome });
                db.SubmitChanges();
                // A budget from July 2023 to June 2024 for one business unit, so its months cross
                // a calendar year.
                var orcamento = new OrcamentoEntity { Numero = 2407, Versao = 1, Titulo = "JULHO A JUNHO", DataInicial = new DateTime(2023, 7, 1), DataFinal = new DateTime(2024, 6, 30),
                    Abrangencia = "Por unidade de negócio", IdsEmpresas = "", IdsUnidadesDeNegocio = unidade.Id.ToString(), IdsCentrosDeCustos = "" };
                db.GetTable<OrcamentoEntity>().InsertOnSubmit(orcamento);
                db.SubmitChanges();
                // The amounts are kept by the budget's month: Valor01 is July 2023, Valor07 January 2024.
                db.GetTable<VerbaDeOrcamentoEntity>().InsertOnSubmit(new VerbaDeOrcamentoEntity { IdOrcamento = orcamento.Id, IdConta = conta.Id, Grupo = "RECEITA BRUTA",
                    Valor01 = 1m, Valor02 = 2m, Valor03 = 3m, Valor04 = 4m, Valor05 = 5m, Valor06 = 6m, Valor07 = 7m, Valor08 = 8m, Valor09 = 9m, Valor10 = 10m, Valor11 = 11m, Valor12 = 12m });
                return 0;
            });

            // The service sets the response's content type: an operation context as the host's
            // (without a channel) is current during the call.
            var contexto = Type.GetType("System.ServiceModel.OperationContext, System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
            // The OperationContext is made current without running its constructor. The finally
            // block clears it, so no other test finds it current.
            contexto.GetProperty("Current").SetValue(null, System.Runtime.Serialization.FormatterServices.GetUninitializedObject(contexto));
            string csv;
            try
            {
                // Arguments are the token, budget number 2407 and version 1, all as strings. The
                // whole response stream is read as text.
                using (var leitor = new StreamReader(new global::VeldeVik.services.IntegracaoAPIService().ListaOrcadoRealizado(token, "2407", "1")))
                    csv = leitor.ReadToEnd();
            }
            finally
            {
                contexto.GetProperty("Current").SetValue(null, null);
            }

            // Lines are split on either line ending and empty ones dropped. The header is the
            // first line, and the account's row is the one line containing its name.
            var linhas = csv.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            var cabecalho = linhas[0].Split(';');
            var orcados = linhas.Single(l => l.Contains("RECEITA ORCADA 24")).Split(';');
            // One label column plus four columns for each of twelve months gives 49 columns. Month
            // m's budget column is 1 + (m - 1) * 4, so January 2024, the seventh month, is column
            // 25.
            Assert.Equal(1 + 12 * 4, cabecalho.Length);
            Assert.Equal(new[] { "07/2023 Orcado", "01/2024 Orcado", "06/2024 Orcado" }, new[] { cabecalho[1], cabecalho[1 + 6 * 4], cabecalho[1 + 11 * 4] });
            // The values 1, 7 and 12 show each month reads its own budget month's field rather
            // than the calendar month's: January 2024 shows Valor07.
            Assert.Equal(new[] { "1.00", "7.00", "12.00" }, new[] { orcados[1], orcados[1 + 6 * 4], orcados[1 + 11 * 4] });
        }

        [Fact]
        public void TheMonthlyDifferencesOfANonOperatingRevenueTakeActualMinusBudgetLikeItsTotal()
        {
            var token = "TOKEN-ORCAMENTO-58";
            Ambiente.NoBanco(db =>
            {
                // An account in the non-operating revenue group whose only budget amount is 100 in
                // Valor01, January 2025 for this January-to-December budget.
                var conta = new ContaContabilEntity { CodigoReduzido = 25801, Classificacao = "3.25.8", Nome = "RECEITA NAO OPERACIONAL 58", Natureza = "C", Grau = 3, Ativa = true, GrupoDoDRE = "RECEITAS NÃO OPERACIONAIS" };
                var unidade = new UnidadeDeNegocioEntity { Nome = "UNIDADE ORCAMENTO 58" };
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(conta);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.GetTable<TokenDeAutenticacaoEntity>().InsertOnSubmit(new TokenDeAutenticacaoEntity { Token = token, NomeDoBancoDeDados = BancoDeTestes.Nome });
                db.SubmitChanges();
                var orcamento = new OrcamentoEntity { Numero = 2458, Versao = 1, Titulo = "RECEITA NAO OPERACIONAL", DataInicial = new DateTime(2025, 1, 1), DataFinal = new DateTime(2025, 12, 31),
                    Abrangencia = "Por unidade de negócio", IdsEmpresas = "", IdsUnidadesDeNegocio = unidade.Id.ToString(), IdsCentrosDeCustos = "" };
                db.GetTable<OrcamentoEntity>().InsertOnSubmit(orcamento);
                db.SubmitChanges();
                // Nothing is realised, so the total difference (actual minus budget) is -100.
                db.GetTable<VerbaDeOrcamentoEntity>().InsertOnSubmit(new VerbaDeOrcamentoEntity { IdOrcamento = orcamento.Id, IdConta = conta.Id, Grupo = "RECEITAS NÃO OPERACIONAIS", Valor01 = 100m });
                return 0;
            });

            var contexto = Type.GetType("System.ServiceModel.OperationContext, System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
            // Same operation-context setup as the July-to-June test, cleared again in finally.
            contexto.GetProperty("Current").SetValue(null, System.Runtime.Serialization.FormatterServices.GetUninitializedObject(contexto));
            string csv;
            try
            {
                // Budget number 2458, version 1, under this test's own token.
                using (var leitor = new StreamReader(new global::VeldeVik.services.IntegracaoAPIService().ListaOrcadoRealizado(token, "2458", "1")))
                    csv = leitor.ReadToEnd();
            }
            finally
            {
                contexto.GetProperty("Current").SetValue(null, null);
            }

            // The account's row is found by its name and split on ';'.
            var receita = csv.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).Single(l => l.Contains("RECEITA NAO OPERACIONAL 58")).Split(';');
            // Columns 1 to 3 are the first month's budget, actual and difference. They read 100.00
            // budgeted, 0.00 actual and 0 - 100 = -100.00, actual minus budget as for the total.
            Assert.Equal(new[] { "100.00", "0.00", "-100.00" }, new[] { receita[1], receita[2], receita[3] });
        }
    }
}
