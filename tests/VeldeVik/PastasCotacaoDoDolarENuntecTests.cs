/*
 * Covers three services. The first lists document folders as an ISO-8859-1 HTML page. The second
 * stores a dollar quote that the update job reads from a quotes file, with the job pointed at that
 * file through Ambiente.ComConfiguracao. The third runs the fuel-integration sync against an HTTP
 * endpoint on a free local port. That endpoint is an external process in one test and an
 * in-process server in the other. Each sync test writes the integration parameters with raw SQL
 * before the sync and reads EventoNuntec or the parameters table afterwards. The dollar test
 * removes a currency it created in finally, so the next run finds a single dollar.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using Domain.Financeiro;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    [Collection("MariaDB")]
    public class PastasCotacaoDoDolarENuntecTests
    {
        /// <summary>
        /// The folder page must hold only ISO-8859-1 characters, declare that charset and base
        /// path, and mark each folder row with its id. Its script must open a folder row through
        /// Lista and any other row through ConsultaArquivo, and its form must offer actions to
        /// compress files and to merge PDFs.
        /// </summary>
        [Fact]
        public void TheFoldersPageDeclaresTheCharsetItIsWrittenInAndOpensFoldersAndSendsTheCheckedFiles()
        {
            // The session user gets a permission row on each folder, so that both folders can
            // appear in the listing.
            var idUsuario = SessionController.GetSession(SessaoDeTestes.Id).Usuario.Id;
            var idPasta = Ambiente.NoBanco(db =>
            {
                var pastas = new[] { new PastaEntity { Nome = "CONTRATOS" }, new PastaEntity { Nome = "NOTAS" } };
                db.GetTable<PastaEntity>().InsertAllOnSubmit(pastas);
                db.SubmitChanges();
                db.GetTable<PermissaoDePastaEntity>().InsertAllOnSubmit(pastas.Select(p => new PermissaoDePastaEntity { IdPasta = p.Id, IdUsuario = idUsuario }));
                db.SubmitChanges();
                return pastas[0].Id;
            });

            var html = new global::VeldeVik.services.CompartilhamentoDeDocumentosService().ListaPastasEArquivos(SessaoDeTestes.Id, idUsuario, null);

            // The service writes the page in ISO-8859-1.
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            // Encoding and decoding through ISO-8859-1 leaves the text unchanged only if every
            // character is representable in it, since characters it cannot hold come back as '?'.
            Assert.Equal(html, latin1.GetString(latin1.GetBytes(html)));
            Assert.Contains("<meta charset=\"ISO-8859-1\"><base href=\"/Documentos/\">", html);
            // Only the first folder's id is checked; its row must carry the Pasta class that the
            // script below tests.
            Assert.Contains("class=\"Pasta\" data-id=\"" + idPasta + "\"", html);
            Assert.Contains("f.action = tr.className == \"Pasta\" ? \"Lista\" : \"ConsultaArquivo\";", html);
            Assert.Contains("formaction=\"CompactaArquivos\"", html);
            Assert.Contains("formaction=\"ConsolidaArquivosPdf\"", html);
        }

        [Fact]
        public void TheDollarQuoteIsStoredFromTheQuotesFileShippedBesideTheService()
        {
            // The quotes file sits three directories above the test binaries, under the service's
            // Release output.
            var cotacoes = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "VeldeVik", "bin", "Release", "cotacoes.txt"));
            // Stays null unless this test creates the currency, so that finally removes only a
            // currency made here.
            int? criada = null;
            var idDolar = Ambiente.NoBanco(db =>
            {
                // Reduced codes 9111 and 9112 are the values written to the two exchange-variation
                // parameters just below.
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9111, Classificacao = "9.1.11", Nome = "VARIAÇÃO CAMBIAL PASSIVA A REALIZAR", Natureza = "DEVEDORA", Grau = 3, Ativa = true });
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9112, Classificacao = "9.1.12", Nome = "VARIAÇÃO CAMBIAL ATIVA A REALIZAR", Natureza = "CREDORA", Grau = 3, Ativa = true });
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL", "9111");
                parametros.AtualizaParametro("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL", "9112");
                // Turns on foreign-currency operation alongside the two account parameters.
                parametros.AtualizaParametro("OPERA_EM_MOEDAS_ESTRANGEIRAS", "1");
                // An existing dollar is reused and left in place; otherwise one is created and its
                // id recorded in criada.
                var dolar = new MoedaReader().ListaMoedas().FirstOrDefault(m => m.Nome == "Dólar");
                if (dolar != null) return dolar.Id;
                var nova = new MoedaBO { Nome = "Dólar", Simbolo = "US$" };
                new Repositorio().Moedas.SalvaMoeda(nova);
                db.SubmitChanges();
                return (criada = nova.Id).Value;
            });
            try
            {
                // The job runs with the BcbCotacoes setting pointed at the file above; a null
                // argument is passed to Executa.
                Ambiente.ComConfiguracao("BcbCotacoes", cotacoes, () => new AtualizadorDoDolar().Executa(null));

                // The buy value 5.4321 and sell value 5.4327 for 11/12/2026 are expected to come
                // from that file's contents.
                var cotacao = Ambiente.NoBanco(db => new ValorDeMoedaReader().ConsultaValor(idDolar, new DateTime(2026, 12, 11)));
                Assert.Equal(new DateTime(2026, 12, 11), cotacao.Data);
                Assert.Equal(5.4321m, cotacao.ValorCompra);
                Assert.Equal(5.4327m, cotacao.ValorVenda);
            }
            finally
            {
                // A currency made here goes, so that the job finds only the dollar of the next test.
                if (criada != null)
                    Ambiente.NoBanco(db => db.ExecuteCommand("DELETE FROM ValorDeMoeda WHERE IdMoeda = {0}; DELETE FROM Moeda WHERE Id = {0}", criada));
            }
        }

        [Fact]
        public void ANuntecSyncReadsTheFuelingsOfTheStandInStartedAsTheReadmeSays()
        {
            // The stubs directory holds the helper's executable and the abastecimentos.xml file it
            // serves.
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "stubs"));
            // Binding to port 0 makes the system pick a free port; the listener is stopped right
            // away so that the helper can take that port.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var endereco = "http://localhost:" + ((IPEndPoint)livre.LocalEndpoint).Port + "/";
            livre.Stop();
            // The helper runs under mono with that address, the user and password nuntec, and the
            // XML of fuelings; its output is redirected so it can be read.
            var inicio = new ProcessStartInfo("mono", $"{stubs}/bin/Release/Stubs.exe 0 {Path.GetTempPath()}stubs-emails {endereco} nuntec nuntec {stubs}/abastecimentos.xml") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var processo = Process.Start(inicio))
            {
                try
                {
                    // Blocks until the helper writes its first output line, so the sync below does
                    // not start before the process has printed it.
                    processo.StandardOutput.ReadLine();
                    // The integration is enabled against that address with the same credentials,
                    // and only fuelings after 30/11/2026 are due.
                    Ambiente.NoBanco(db => db.ExecuteCommand("DELETE FROM ParametrosDeIntegracaoNuntec; INSERT INTO ParametrosDeIntegracaoNuntec (IsIntegracaoAtiva, EnderecoDoServidor, NomeDoUsuario, Senha, DataEHoraDoUltimoAbastecimento) VALUES (1, {0}, 'nuntec', 'nuntec', '2026-11-30')", endereco));

                    var resposta = new global::VeldeVik.services.FrotaAPIService().SincronizaNuntec(SessaoDeTestes.Id, null);

                    // The run's event holds the fuelings read (the codes unmatched in this database go to Excecoes).
                    var dados = Ambiente.NoBanco(db => db.ExecuteQuery<string>("SELECT Dados FROM EventoNuntec ORDER BY Id DESC").First());
                    Assert.True(resposta.IsSucesso, resposta.Mensagem);
                    Assert.Contains("<amount>120.5</amount>", dados);
                }
                finally
                {
                    // Runs even when an assertion fails, so that the helper process does not
                    // outlive the test.
                    processo.Kill();
                }
            }
        }

        /// <summary>
        /// A fueling that started at 08:00 on 30/11, before the stored last fueling at 12:00 that
        /// day, was created at 08:05 on 1/12. The stored last-fueling time must advance to 08:05 on
        /// 1/12; if it followed the start time, it would go backwards.
        /// </summary>
        [Fact]
        public void ANuntecSyncMovesTheLastFuelingToTheCreationOfAFuelingStartedBeforeIt()
        {
            // Same free-port step as above, this time for the in-process server.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var endereco = "http://localhost:" + ((IPEndPoint)livre.LocalEndpoint).Port + "/";
            livre.Stop();
            Ambiente.NoBanco(db =>
            {
                var estoque = new ContaContabilEntity { CodigoReduzido = 32730, Classificacao = "2.4.32730", Nome = "ESTOQUE DIESEL", Natureza = "DEBITO", Grau = 3, Ativa = true };
                var consumo = new ContaContabilEntity { CodigoReduzido = 32731, Classificacao = "2.4.32731", Nome = "CONSUMO DIESEL", Natureza = "DEBITO", Grau = 3, Ativa = true };
                // Tank, fleet item and diesel item all share the code 3273, which the registered
                // fueling uses for station, vehicle and fuel.
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "TANQUE 3273", IdUnidadeDeNegocio = 1, CodigoNuntec = 3273 };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { estoque, consumo });
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) });
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                db.GetTable<ItemDeImobilizadoEntity>().InsertOnSubmit(new ItemDeImobilizadoEntity { Codigo = "IMB-3273", CodigoDeFrota = "F-3273", Descricao = "TRATOR 3273", Ativo = true, DataDeAquisicao = new DateTime(2026, 1, 1), CodigoNuntec = 3273 });
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "COMBUSTIVEIS 3273", Ativo = true, IdContaContabil = estoque.Id, IdCustoDespesa = consumo.Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var diesel = new ItemDeEstoqueEntity { Nome = "DIESEL 3273", Ativo = true, IdGrupo = grupo.Id, IdUnidade = 1, CodigoNuntec = 3273 };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(diesel);
                db.SubmitChanges();
                // 1000 units of diesel in at 6000 (6 per unit), so the 50-unit fueling has stock
                // to draw on.
                db.GetTable<global::Domain.entity.MovimentoDeEstoque>().InsertOnSubmit(new global::Domain.entity.MovimentoDeEstoque { IdItem = diesel.Id, IdLocal = local.Id, Natureza = "ENTRADA", Quantidade = 1000m, Valor = 6000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                db.SubmitChanges();
                // The integration parameters name the consumption account just created and set the
                // last fueling to 12:00 on 30/11/2026.
                return db.ExecuteCommand("DELETE FROM ParametrosDeIntegracaoNuntec; INSERT INTO ParametrosDeIntegracaoNuntec (IsIntegracaoAtiva, EnderecoDoServidor, NomeDoUsuario, Senha, IdContaContabilConsumo, DataEHoraDoUltimoAbastecimento) VALUES (1, {0}, 'nuntec', 'nuntec', {1}, '2026-11-30 12:00:00')", endereco, consumo.Id);
            });
            // Drops the cached data of the test database before the sync runs.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            using (var nuntec = new global::Stubs.Nuntec.NuntecApiServer(endereco, "nuntec", "nuntec"))
            {
                // Started in the morning before the last stored fueling, recorded by the pump the next day.
                nuntec.Registra(new global::Stubs.Nuntec.NuntecApiServer.Abastecimento { Id = 3273, Hourmeter = 1520, StartAt = new DateTime(2026, 11, 30, 8, 0, 0), CreatedAt = new DateTime(2026, 12, 1, 8, 5, 0), FuelId = "3273", Amount = -50m, Station = 3273, VehicleId = 3273 });
                // Started only after the fueling is registered, so the sync never sees an empty
                // server.
                nuntec.Start();

                var resposta = new global::VeldeVik.services.FrotaAPIService().SincronizaNuntec(SessaoDeTestes.Id, null);

                Assert.True(resposta.IsSucesso, resposta.Mensagem);
                // No exceptions in the latest event means that tank, vehicle and fuel code 3273
                // all matched.
                Assert.Null(Ambiente.NoBanco(db => db.ExecuteQuery<string>("SELECT Excecoes FROM EventoNuntec ORDER BY Id DESC").First()));
                // 08:05 on 1/12 is the fueling's CreatedAt, not its StartAt of 08:00 on 30/11.
                Assert.Equal(new DateTime(2026, 12, 1, 8, 5, 0), Ambiente.NoBanco(db => db.ExecuteQuery<DateTime>("SELECT DataEHoraDoUltimoAbastecimento FROM ParametrosDeIntegracaoNuntec").First()));
            }
        }
    }
}
