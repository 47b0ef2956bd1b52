/*
 * Builds the HTML page that lists a user's folders and the files of the current folder by filling
 * placeholders in a resource template. Folders are read first, and when no folder is chosen but
 * only one exists, that folder becomes the current one. The folder's files are read twice:
 * unfiltered to build the extension and type filter options, and filtered to build the rows. Three
 * template blocks are then cut out of the page in turn, expanded once per item and put back in
 * their place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;

namespace WebDocumentos.ViewModel
{
    public class PastasEArquivosViewModel : RepositoryBase
    {
        /// <summary>
        /// Returns the finished page. A null or empty filter list means that filter is off, so each
        /// of its options is shown as checked.
        /// </summary>
        public string GeraHtml(string sessionId, int idUsuario, int? idPasta, bool isAplicarFiltros, IEnumerable<string> extensoes, IEnumerable<int> idsTipos)
        {
            var pastas = new PastaRepository().ListaPastas(idUsuario, idPasta);

            // With no folder chosen and exactly one folder available, the folder list is read
            // again with that folder as the current one.
            if (!idPasta.HasValue && pastas.Count == 1)
            {
                // quando só tem opção raiz, forçar a navegação de imediato
                idPasta = pastas.First().Id;
                pastas = new PastaRepository().ListaPastas(idUsuario, idPasta);
            }

            // The unfiltered list feeds the filter options, so an extension or type the user
            // unchecked still appears and can be checked again.
            var todosOsArquivos = !idPasta.HasValue
                ? new List<ArquivoDTO>()
                : new ArquivosReader().ListaArquivos(idPasta.Value);

            // With no current folder both lists stay empty, so only folder rows are produced.
            var arquivos = !idPasta.HasValue
                ? new List<ArquivoDTO>()
                : new ArquivosReader().ListaArquivos(idPasta.Value, isAplicarFiltros, extensoes, idsTipos);

            var documento = Properties.Resources.PastasEArquivos;

            documento = documento.Replace("{sessionId}", sessionId);
            documento = documento.Replace("{url}", "Lista");
            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Db.Connection.Database);
            documento = documento.Replace("{idPastaAtual}", idPasta == null ? "" : idPasta.ToString());
            documento = documento.Replace("headerDisplay", arquivos.Any() ? "normal" : "none");
            documento = documento.Replace("header0Display", arquivos.Any() ? "inline" : "none");
            documento = documento.Replace("{downArrow}", "Imagem?nome=down_arrow.png");

            // The extracted text runs from the marker through its closing "-->". That exact text
            // is later replaced by the expanded rows, so the template's comment markers are
            // removed from the output.
            var extraido1 = extraiTemplante(documento, "<!-- template filtro de extensões");
            var template1 = extraido1.Replace("<!-- template filtro de extensões", "").Replace("-->", "");

            var extensoesNoLista = todosOsArquivos.Select(a => a.Extensao).Distinct().OrderBy(e => e).ToList();
            var sb1 = new StringBuilder();

            foreach (var extensao in extensoesNoLista)
            {
                var linha = template1;
                // For example, with extensoes = ["pdf"] and a folder holding pdf and docx files,
                // only the pdf checkbox is checked.
                linha = linha.Replace("{extensaoChecked}", (extensoes == null || !extensoes.Any() || extensoes.Contains(extensao) ? "checked" : string.Empty));
                linha = linha.Replace("{extensao}", WebUtility.HtmlEncode(extensao));
                sb1.AppendLine(linha);
            }

            documento = documento.Replace(extraido1, sb1.ToString());

            // Each block is extracted from the document as it stands after the previous block's
            // replacement.
            var extraido2 = extraiTemplante(documento, "<!-- template filtro de tipos");
            var template2 = extraido2.Replace("<!-- template filtro de tipos", "").Replace("-->", "");

            // Distinct relies on Tipo comparing by Id only, so files of the same type give one
            // entry, and the name kept is the first one seen.
            var tiposNoLista = todosOsArquivos
                .Select(a => new Tipo { Id = a.IdTipoDeDocumento, Nome = a.NomeTipoDeDocumento })
                .Distinct()
                .OrderBy(t => t.Nome).ToList();

            sb1 = new StringBuilder();

            foreach (var tipo in tiposNoLista)
            {
                var linha = template2;
                linha = linha.Replace("{tipoChecked}", (idsTipos == null || !idsTipos.Any() || idsTipos.Contains(tipo.Id) ? "checked" : string.Empty));
                linha = linha.Replace("{idTipo}", tipo.Id.ToString());
                linha = linha.Replace("{nomeDoTipo}", WebUtility.HtmlEncode(tipo.Nome));
                sb1.AppendLine(linha);
            }

            documento = documento.Replace(extraido2, sb1.ToString());

            var extraido = extraiTemplante(documento, "<!-- template linha");
            var template = extraido.Replace("<!-- template linha", "").Replace("-->", "");

            var sb = new StringBuilder();

            // Folder rows come before file rows and use the same row template. The file-only
            // columns are blanked, and a non-breaking space stands in for the checkbox.
            foreach (var pasta in pastas)
            {
                var linha = template;
                linha = linha.Replace("{classe}", "Pasta");
                linha = linha.Replace("{id}", pasta.Id.ToString());
                linha = linha.Replace("{checkbox}", "&nbsp;");
                linha = linha.Replace("{image}", "Imagem?nome=folder.png");
                linha = linha.Replace("{nome}", WebUtility.HtmlEncode(pasta.Nome));
                linha = linha.Replace("{extensao}", "");
                linha = linha.Replace("{tipo}", "");
                linha = linha.Replace("{tamanho}", "");
                linha = linha.Replace("{data}", "");

                sb.AppendLine(linha);
            }

            foreach (var arquivo in arquivos)
            {
                var linha = template;
                linha = linha.Replace("{classe}", "Arquivo");
                linha = linha.Replace("{id}", arquivo.Id.ToString());
                // The data-extensao attribute carries each file's extension next to its Id in the
                // checkbox.
                linha = linha.Replace("{checkbox}", string.Format("<input style='margin-top: 7px; margin-left: 8px' type='checkbox' name='checkbox' value='{0}' data-extensao='{1}'>", arquivo.Id, WebUtility.HtmlEncode(arquivo.Extensao)));
                linha = linha.Replace("{image}", "Imagem?nome=page_white_text.png");
                linha = linha.Replace("{nome}", WebUtility.HtmlEncode(arquivo.Nome));
                linha = linha.Replace("{extensao}", WebUtility.HtmlEncode(arquivo.Extensao));
                linha = linha.Replace("{tipo}", WebUtility.HtmlEncode(arquivo.NomeTipoDeDocumento));
                // For example, a Tamanho of 12345 gives "12,345 Kb", with the group separator
                // taken from the current culture.
                linha = linha.Replace("{tamanho}", arquivo.Tamanho.ToString("#,##0 Kb"));
                linha = linha.Replace("{data}", arquivo.ArquivadoEm.ToString("dd/MM/yyyy HH:mm"));

                sb.AppendLine(linha);
            }

            documento = documento.Replace(extraido, sb.ToString());

            return documento;
        }

        /// <summary>
        /// Returns the substring from the first occurrence of chave through the end of the first
        /// "--&gt;" in the document. The +3 includes the three characters of "--&gt;".
        /// </summary>
        private string extraiTemplante(string documento, string chave)
        {
            var p0 = documento.IndexOf(chave, StringComparison.Ordinal);
            var p1 = documento.IndexOf("-->", StringComparison.Ordinal) + 3;
            var l = p1 - p0;

            return documento.Substring(p0, l);
        }

        /// <summary>
        /// Equality and hash code both use Id only, which keeps them consistent for Distinct.
        /// </summary>
        private class Tipo
        {
            public int Id { get; set; }
            public string Nome { get; set; }

            public override bool Equals(object obj)
            {
                return ((Tipo)obj).Id == this.Id;
            }

            public override int GetHashCode()
            {
                return this.Id.GetHashCode();
            }
        }
    }
}
