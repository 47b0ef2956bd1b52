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
            var html = new LoginViewModel().GeraHtml("fazenda <sul>");

            Assert.Contains("value=\"fazenda &lt;sul&gt;\"", html);
            Assert.Contains("Logotipo?nomeDoBancoDeDados=fazenda%20%3Csul%3E", html);
            Assert.Contains("action=\"Login\"", html);
            Assert.Contains("Logotipo?nomeDoBancoDeDados=\"", new LoginViewModel().GeraHtml(null));
        }

        [Theory]
        [InlineData("Aprovar", "Aprovação registrada")]
        [InlineData("SolicitarProvidencias", "Requisição retornada para providências")]
        [InlineData("aprovar", "{mensagem}")]
        public void TheRequisitionFeedbackTellsTheActionAndLeavesAnUnknownOneUnfilled(string acao, string mensagem)
        {
            Assert.Contains("<p>" + mensagem + "</p>", new FeedbackAprovacaoDeRequisicaoDeCompraViewModel().GeraHtml("fazenda", acao));
        }

        [Fact]
        public void TheOnlyVisibleFolderIsOpenedAndItsSubfoldersAndFilesListedWithTheirFilters()
        {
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

                var pagina = new PastasEArquivosViewModel().GeraHtml("sessao", idUsuario, null, false, null, null);

                Assert.Contains("name=\"idPastaAtual\" value=\"" + idRaiz + "\"", pagina);
                Assert.Contains("class=\"Pasta\" data-id=\"" + notas.Id + "\"", pagina);
                Assert.Contains("<td>&nbsp;</td><td><img src=\"Imagem?nome=folder.png\" alt=\"\"> NOTAS</td>", pagina);
                Assert.Contains("contrato</td><td>.pdf</td><td>NOTA FISCAL</td><td>1,536 Kb</td><td>05/03/2026 14:07</td>", pagina);
                Assert.Contains("value=\".xml\" checked>", pagina);
                Assert.Contains("style=\"display: normal\"", pagina);
                Assert.DoesNotContain("template linha", pagina);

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
