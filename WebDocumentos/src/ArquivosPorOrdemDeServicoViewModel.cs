/*
 * Lists the files a user is authorized to see whose service-order number falls in a range, and
 * renders them with checkboxes for filtering by extension and document type. The data comes once
 * from ArquivosReader; the range, the optional filters and the ordering are then applied to it.
 * The filter options are built from every authorized file, so they stay listed even after
 * filtering. Three commented templates are expanded in order (extensions, types, rows), each cut
 * out with extraiTemplante and replaced by generated markup. The logo link uses the database name
 * from the Db connection inherited from RepositoryBase.
 */
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Interfaces;
using Infra.Service;
using System;
using System.Linq;
using System.Net;
using WebDocumentos.Properties;
using System.Collections.Generic;
using System.Text;

namespace WebDocumentos.ViewModel
{
    public class ArquivosPorOrdemDeServicoViewModel: RepositoryBase
    {
        public string GeraHtml(string sessionId, int idUsuario, int numeroDaOSInicial, int numeroDaOSFinal, bool isAplicarFiltros, IEnumerable<string> extensoes, IEnumerable<int> idsTipos)
        {
            // Zero means not given. For example, (0, 0) selects service orders 1 through 500, and
            // (10, 0) selects 10 through 500.
            if (numeroDaOSInicial == 0)
                numeroDaOSInicial = 1;

            if (numeroDaOSFinal == 0)
                numeroDaOSFinal = 500;

            var arquivosAutorizados = new ArquivosReader().ListaArquivosAutorizados(idUsuario);

            // The range and filters compose onto a query that is only enumerated by ToList below.
            var arquivosQuery = arquivosAutorizados.AsQueryable();
            arquivosQuery = arquivosQuery.Where(a => a.NumeroDoDocumentoDeOrigemAsInt >= numeroDaOSInicial);
            arquivosQuery = arquivosQuery.Where(a => a.NumeroDoDocumentoDeOrigemAsInt <= numeroDaOSFinal);

            // A filter applies only when isAplicarFiltros is true and its list is non-empty. A
            // null or empty list means no restriction, not "match nothing".
            if (isAplicarFiltros && extensoes != null && extensoes.Any())
                arquivosQuery = arquivosQuery.Where(a => extensoes.Contains(a.Extensao));

            if (isAplicarFiltros && idsTipos != null && idsTipos.Any())
                arquivosQuery = arquivosQuery.Where(a => idsTipos.Contains(a.IdTipoDeDocumento));

            // Rows are sorted by service-order number, then by archive time within the same order.
            arquivosQuery = arquivosQuery.OrderBy(a => a.NumeroDoDocumentoDeOrigemAsInt)
                                         .ThenBy(a => a.ArquivadoEm);

            var arquivos = arquivosQuery.ToList();

            string documento = Resources.ArquivosPorOrdemDeServico;

            documento = documento.Replace("{sessionId}", WebUtility.HtmlEncode(sessionId));
            documento = documento.Replace("{url}", "Lista");
            documento = documento.Replace("{logotipo}", $"Logotipo?nomeDoBancoDeDados={Db.Connection.Database}");
            // Passing null as the new value removes the placeholder.
            documento = documento.Replace("{idPastaAtual}", null);
            documento = documento.Replace("{numeroDaOSInicial}", numeroDaOSInicial.ToString());
            documento = documento.Replace("{numeroDaOSFinal}", numeroDaOSFinal.ToString());
            // These hide the header when no file matches. "header0Display" does not contain
            // "headerDisplay", so the first Replace leaves it intact.
            documento = documento.Replace("headerDisplay", arquivos.Any() ? "normal" : "none");
            documento = documento.Replace("header0Display", arquivos.Any() ? "inline" : "none");

            documento = documento.Replace("{downArrow}", "Imagem?nome=down_arrow.png");

            // The order of the three extractions matters. extraiTemplante ends at the first "-->"
            // in the document, and each Replace removes the previous block, so the templates must
            // appear in this order with no earlier "-->".
            string blocoEexstensoes = extraiTemplante(documento, "<!-- template filtro de extensões");
            string templanteEexstensao = blocoEexstensoes.Replace("<!-- template filtro de extensões", "").Replace("-->", "");

            // The options ignore the range and filters, so every extension the user can access is
            // offered.
            var extensoesDisponiveis = arquivosAutorizados.Select(a => a.Extensao)
                                                          .Distinct()
                                                          .OrderBy(e => e)
                                                          .ToList();

            var sb = new StringBuilder();
            foreach (var extensao in extensoesDisponiveis)
            {
                var templante = templanteEexstensao;

                // A box is checked unless a non-empty selection excludes it. For example, with
                // extensoes ["pdf"] the "xml" box is unchecked, and a null or empty list checks
                // every box. This ignores isAplicarFiltros, so the boxes reflect the submitted
                // selection even when filtering is off.
                templante = templante.Replace("{extensaoChecked}", !(extensoes != null
                                                                && extensoes.Any()
                                                                && !extensoes.Contains(extensao)) ? "checked" : string.Empty);
                templante = templante.Replace("{extensao}", WebUtility.HtmlEncode(extensao));

                sb.AppendLine(templante);
            }

            documento = documento.Replace(blocoEexstensoes, sb.ToString());



            string blocoTipos = extraiTemplante(documento, "<!-- template filtro de tipos");
            string templanteTipo = blocoTipos.Replace("<!-- template filtro de tipos", "").Replace("-->", "");

            // Distinct relies on Tipo's Id-only equality, so two names with the same Id collapse
            // to one entry.
            var tiposDisponiveis = arquivosAutorizados.Select(a => new Tipo { Id = a.IdTipoDeDocumento, Nome = a.NomeTipoDeDocumento })
                                                      .Distinct()
                                                      .OrderBy(t => t.Nome)
                                                      .ToList();

            sb = new StringBuilder();
            foreach (Tipo t in tiposDisponiveis)
            {
                var templante = templanteTipo;

                templante = templante.Replace("{tipoChecked}", !(idsTipos != null
                                                            && idsTipos.Any()
                                                            && !idsTipos.Contains(t.Id)) ? "checked" : string.Empty);
                templante = templante.Replace("{idTipo}", t.Id.ToString());
                templante = templante.Replace("{nomeDoTipo}", WebUtility.HtmlEncode(t.Nome));

                sb.AppendLine(templante);
            }

            documento = documento.Replace(blocoTipos, sb.ToString());

            string blocoLinha = extraiTemplante(documento, "<!-- template linha");
            string templanteLinha = blocoLinha.Replace("<!-- template linha", "").Replace("-->", "");

            sb = new StringBuilder();
            foreach(var a in arquivos)
            {
                string linha = templanteLinha;

                linha = linha.Replace("{classe}", "Arquivo");
                linha = linha.Replace("{id}", a.Id.ToString());
                // The checkbox value is the file Id and data-extensao carries its extension. Both
                // are written into the attribute markup directly.
                linha = linha.Replace("{checkbox}", $"<input style='margin-top: 7px; margin-left: 8px' type='checkbox' name='checkbox' value='{a.Id}' data-extensao='{WebUtility.HtmlEncode(a.Extensao)}'>");
                linha = linha.Replace("{numeroDaOS}", WebUtility.HtmlEncode(a.NumeroDoDocumentoDeOrigem));
                linha = linha.Replace("{nome}", WebUtility.HtmlEncode(a.Nome));
                linha = linha.Replace("{extensao}", WebUtility.HtmlEncode(a.Extensao));
                linha = linha.Replace("{tipo}", WebUtility.HtmlEncode(a.NomeTipoDeDocumento));
                // Printed as stored with a literal " Kb" suffix and no unit conversion. Under
                // invariant culture, 1536 becomes "1,536 Kb".
                linha = linha.Replace("{tamanho}", a.Tamanho.ToString("#,##0 Kb"));
                linha = linha.Replace("{data}", a.ArquivadoEm.ToString("dd/MM/yyyy HH:mm"));

                sb.AppendLine(linha);
            }

            documento = documento.Replace(blocoLinha, sb.ToString());

            return documento;
        }

        private string extraiTemplante(string documento, string chave)
        {
            int inicio = documento.IndexOf(chave, StringComparison.Ordinal);
            int fim = documento.IndexOf("-->", StringComparison.Ordinal) + 3;
            int tamanho = fim - inicio;

            return documento.Substring(inicio, tamanho);
        }

        /// <summary>
        /// Equality and hash use only Id, so Distinct groups types by Id and ignores Nome.
        /// </summary>
        private class Tipo
        {
            public int Id { get; set; }
            public string Nome { get; set; }

            public override bool Equals(object obj) => ((Tipo)obj).Id == this.Id;

            public override int GetHashCode() => this.Id.GetHashCode();
        }
    }
}
