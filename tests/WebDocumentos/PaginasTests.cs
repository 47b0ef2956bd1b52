/*
 * Renders the document-sharing pages through their view models and checks the HTML. The tests
 * cover the login page, three feedback pages, files listed by service-order number range, and the
 * folder browser. The last two seed document types, folders, folder permissions for a test user
 * and files, then render once with defaults and once with a filter.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.entity;
using Tests.DataAccess;
using WebDocumentos.ViewModel;
using Xunit;

namespace Tests.WebDocumentos
{
    /// <summary>
    /// The document-sharing pages, filled by their view models from the templates.
    /// </summary>
    [Collection("MariaDB")]
    public class PaginasTests
    {
        [Fact]
        public void TheLoginPageCarriesTheDatabaseEncodedForTheFormAndEscapedForTheLogo()
        {
            // A database name with a space and angle brackets is HTML-escaped in the form value
            // and URL-encoded in the logo link. With null, the logo parameter is left empty.
            var html = new LoginViewModel().GeraHtml("fazenda <sul>");

            Assert.Contains("value=\"fazenda &lt;sul&gt;\"", html);
            Assert.Contains("Logotipo?nomeDoBancoDeDados=fazenda%20%3Csul%3E", html);
            Assert.Contains("action=\"Login\"", html);
            Assert.Contains("Logotipo?nomeDoBancoDeDados=\"", new LoginViewModel().GeraHtml(null));
        }

        /// <summary>
        /// The action text maps to a message and the match is case-sensitive. "aprovar" matches
        /// neither action, so the {mensagem} placeholder is left in the page.
        /// </summary>
        [Theory]
        [InlineData("Aprovar", "Aprovação registrada")]
        [InlineData("SolicitarProvidencias", "Requisição retornada para providências")]
        [InlineData("aprovar", "{mensagem}")]
        public void TheRequisitionFeedbackTellsTheActionAndLeavesAnUnknownOneUnfilled(string acao, string mensagem)
        {
            Assert.Contains("<p>" + mensagem + "</p>", new FeedbackAprovacaoDeRequisicaoDeCompraViewModel().GeraHtml("fazenda", acao));
        }

        /// <summary>
        /// Both feedback pages put the database name, URL-encoded or empty for null, into the logo
        /// link next to a fixed text.
        /// </summary>
        [Theory]
        [InlineData(true, "fazenda <sul>", "Logotipo?nomeDoBancoDeDados=fazenda%20%3Csul%3E\"", "Aprovação registrada")]
        [InlineData(false, null, "Logotipo?nomeDoBancoDeDados=\"", "Anexos recebidos")]
        public void TheFeedbackPagesOfTheOrderApprovalAndOfTheUploadCarryOnlyTheLogo(bool ordemDeCompra, string nomeDoBancoDeDados, string logotipo, string texto)
        {
            var html = ordemDeCompra
                ? new FeedbackAprovacaoDeOrdemDeCompraViewModel().GeraHtml(nomeDoBancoDeDados)
                : new FeedbackAnexosDaOrdemDeServicoDORNEVOViewModel().GeraHtml(nomeDoBancoDeDados);

            Assert.Contains(logotipo, html);
            Assert.Contains("<p>" + texto + "</p>", html);
        }

        [Fact]
        public void TheServiceOrderFilesInTheRangeAreListedAndAFilterLeavingNoneHidesTheHeader()
        {
            // Its own user id keeps this test's permissions and files apart from the folder test,
            // which uses 7001.
            const int idUsuario = 7002;
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var tipo = new TipoDeDocumento { Tipo = "ORCAMENTO" };
                db.GetTable<TipoDeDocumento>().InsertOnSubmit(tipo);
                var pasta = new PastaEntity { Nome = "ANEXOS DE OS" };
                db.GetTable<PastaEntity>().InsertOnSubmit(pasta);
                var os12 = new OrdemDeServicoFrotasEntity { Uid = Guid.NewGuid(), Numero = 12, DataDaEntrada = new DateTime(2050, 1, 2) };
                var os730 = new OrdemDeServicoFrotasEntity { Uid = Guid.NewGuid(), Numero = 730, DataDaEntrada = new DateTime(2050, 1, 3) };
                db.GetTable<OrdemDeServicoFrotasEntity>().InsertAllOnSubmit(new[] { os12, os730 });
                db.SubmitChanges();
                db.GetTable<PermissaoDePastaEntity>().InsertOnSubmit(new PermissaoDePastaEntity { IdPasta = pasta.Id, IdUsuario = idUsuario });
                db.GetTable<ArquivoEntity>().InsertAllOnSubmit(new[]
                {
                    new ArquivoEntity { Nome = "orcamento", Extensao = ".pdf", IdPasta = pasta.Id, IdTipoDeDocumento = tipo.Id, Tamanho = 3, IdUsuario = idUsuario, ArquivadoEm = new DateTime(2050, 1, 4, 9, 30, 0), Dados = new byte[] { 1 }, Origem = "Ordem de Serviço DORNEVO", IdOrigem = os12.Id },
                    new ArquivoEntity { Nome = "fora da faixa", Extensao = ".pdf", IdPasta = pasta.Id, IdTipoDeDocumento = tipo.Id, Tamanho = 3, IdUsuario = idUsuario, ArquivadoEm = new DateTime(2050, 1, 5), Dados = new byte[] { 2 }, Origem = "Ordem de Serviço DORNEVO", IdOrigem = os730.Id }
                });
                db.SubmitChanges();

                // With a range of 0 to 0 the form shows 1 to 500. Order 12 falls in that range and
                // its file is listed, while order 730 does not, so its file is absent.
                var pagina = new ArquivosPorOrdemDeServicoViewModel().GeraHtml("sessao", idUsuario, 0, 0, false, null, null);

                Assert.Contains("name=\"numeroDaOSInicial\" value=\"1\"", pagina);
                Assert.Contains("name=\"numeroDaOSFinal\" value=\"500\"", pagina);
                Assert.Contains("Logotipo?nomeDoBancoDeDados=" + BancoDeTestes.Nome, pagina);
                // Size 3 is shown as 3 Kb and the filing time as day/month/year hours:minutes.
                Assert.Contains("<td>12</td><td>orcamento</td><td>.pdf</td><td>ORCAMENTO</td><td>3 Kb</td><td>04/01/2050 09:30</td>", pagina);
                Assert.DoesNotContain("fora da faixa", pagina);
                Assert.Contains("style=\"display: normal\"", pagina);
                Assert.Contains("value=\".pdf\" checked>", pagina);

                // The range 700 to 800 contains order 730. Its only file is a .pdf, and the filter
                // allows only .xml, so no row is left: the header is hidden and the .pdf box is
                // unchecked. With no type filter given, the type box stays checked.
                var vazia = new ArquivosPorOrdemDeServicoViewModel().GeraHtml("sessao", idUsuario, 700, 800, true, new[] { ".xml" }, null);

                Assert.DoesNotContain("class=\"Arquivo\"", vazia);
                Assert.Contains("style=\"display: none\"", vazia);
                Assert.Contains("value=\".pdf\" >", vazia);
                Assert.Contains("value=\"" + tipo.Id + "\" checked>", vazia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheOnlyVisibleFolderIsOpenedAndItsSubfoldersAndFilesListedWithTheirFilters()
        {
            // Its own user id keeps these permissions and files apart from the service-order test.
            const int idUsuario = 7001;
            int idRaiz;
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var pdf = new TipoDeDocumento { Tipo = "NOTA FISCAL" };
                var xml = new TipoDeDocumento { Tipo = "ARQUIVO XML" };
                db.GetTable<TipoDeDocumento>().InsertAllOnSubmit(new[] { pdf, xml });
                var raiz = new PastaEntity { Nome = "RAIZ" };
                db.GetTable<PastaEntity>().InsertOnSubmit(raiz);
                db.SubmitChanges();
                var notas = new PastaEntity { Nome = "NOTAS", IdPasta = raiz.Id };
                db.GetTable<PastaEntity>().InsertOnSubmit(notas);
                db.SubmitChanges();
                db.GetTable<PermissaoDePastaEntity>().InsertAllOnSubmit(new[]
                {
                    new PermissaoDePastaEntity { IdPasta = raiz.Id, IdUsuario = idUsuario },
                    new PermissaoDePastaEntity { IdPasta = notas.Id, IdUsuario = idUsuario }
                });
                db.GetTable<ArquivoEntity>().InsertAllOnSubmit(new[]
                {
                    new ArquivoEntity { Nome = "contrato", Extensao = ".pdf", IdPasta = raiz.Id, IdTipoDeDocumento = pdf.Id, Tamanho = 1536, IdUsuario = idUsuario, ArquivadoEm = new DateTime(2026, 3, 5, 14, 7, 0), Dados = new byte[] { 1 } },
                    new ArquivoEntity { Nome = "nota", Extensao = ".xml", IdPasta = raiz.Id, IdTipoDeDocumento = xml.Id, Tamanho = 2, IdUsuario = idUsuario, ArquivadoEm = new DateTime(2026, 3, 6), Dados = new byte[] { 2 } }
                });
                db.SubmitChanges();
                idRaiz = raiz.Id;

                // With no folder id, the page opens RAIZ as the current folder. It lists NOTAS as
                // a subfolder and RAIZ's two files, with every extension box checked.
                var pagina = new PastasEArquivosViewModel().GeraHtml("sessao", idUsuario, null, false, null, null);

                Assert.Contains("name=\"idPastaAtual\" value=\"" + idRaiz + "\"", pagina);
                Assert.Contains("class=\"Pasta\" data-id=\"" + notas.Id + "\"", pagina);
                Assert.Contains("<td>&nbsp;</td><td><img src=\"Imagem?nome=folder.png\" alt=\"\"> NOTAS</td>", pagina);
                // Size 1536 is shown as 1,536 Kb, with a thousands separator.
                Assert.Contains("contrato</td><td>.pdf</td><td>NOTA FISCAL</td><td>1,536 Kb</td><td>05/03/2026 14:07</td>", pagina);
                Assert.Contains("value=\".xml\" checked>", pagina);
                Assert.Contains("style=\"display: normal\"", pagina);
                Assert.DoesNotContain("template linha", pagina);

                // Filtering RAIZ to .pdf keeps the contract and drops the .xml file. The .xml box
                // is unchecked, while the .xml document type stays checked because no type filter
                // is passed.
                var filtrada = new PastasEArquivosViewModel().GeraHtml("sessao", idUsuario, idRaiz, true, new[] { ".pdf" }, null);

                Assert.Contains("contrato</td>", filtrada);
                Assert.DoesNotContain("nota</td>", filtrada);
                Assert.Contains("value=\".xml\" >", filtrada);
                Assert.Contains("value=\"" + xml.Id + "\" checked>", filtrada);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
