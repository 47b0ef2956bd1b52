/*
 * Merge parses each input into a Documento, walks its page tree from the catalog, and copies every
 * page and everything it reaches into one list of object bodies, an object's new number being its
 * index plus one. Numbering is lazy and breadth-first: a reference seen for the first time
 * reserves the next slot and queues the old object. Dicionario does all key lookup and editing on
 * the objects' text, and Escreve serializes the list with a fresh xref table and trailer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Infra.Pdf
{
    /// <summary>
    /// Joins PDF documents into one, pages in the order given. Each page is copied with every
    /// object it uses (fonts, images, content streams), objects renumbered, under a new page tree;
    /// attributes a page inherits from its old tree (Resources, MediaBox, CropBox, Rotate) are
    /// copied into it. Reads classic xref tables as well as object and xref streams (Flate).
    /// Encrypted documents are refused.
    /// </summary>
    public class PdfMerger
    {
        /// <summary>
        /// One char per byte both ways, so binary stream data survives the trip through strings
        /// unchanged and string offsets equal byte offsets.
        /// </summary>
        private static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Matches a header such as "12 0 obj"; group 1 is the object number, and the generation is
        /// dropped.
        /// </summary>
        private static readonly Regex cabecalhoDeObjeto = new Regex(@"(\d+)\s+(\d+)\s+obj\b");
        /// <summary>
        /// Matches an indirect reference such as "5 0 R".
        /// </summary>
        private static readonly Regex referencia = new Regex(@"(\d+)\s+(\d+)\s+R\b");
        private static readonly string[] atributosHerdados = { "/Resources", "/MediaBox", "/CropBox", "/Rotate" };
        /// <summary>
        /// Written in /Parent before renumbering and replaced after it, because the tree's "1 0 R"
        /// written directly would be read by Renumera as the source document's object 1.
        /// </summary>
        private const string MarcaDaArvore = "#ARVORE#";

        /// <summary>
        /// The merged document; null or an empty list throws.
        /// </summary>
        public byte[] Merge(IEnumerable<byte[]> pdfs)
        {
            // ToList parses every input up front, so a bad or encrypted file throws before any
            // output is built.
            var documentos = pdfs?.Select(p => new Documento(p)).ToList();
            if (documentos == null || documentos.Count == 0) throw new Exception("Nenhum PDF para consolidar!");

            var saida = new List<string>();          // object bodies, new number = index + 1
            int numeroDaArvore = 1;                    // the new page tree, written first
            // Slot 0 is reserved for the page tree, object 1, whose Kids are known only after
            // every input is read.
            saida.Add(null);
            var paginas = new List<int>();
            foreach (var documento in documentos)
            {
                // A fresh map per input, since documents reuse each other's object numbers.
                var novos = new Dictionary<int, int>();
                var pendentes = new Queue<int>();
                // Later calls return the same number, so an object reached twice is copied once.
                // With saida holding only the tree, the first page gets 2 and the next 3.
                Func<int, int> numeroNovo = antigo =>
                {
                    if (!novos.TryGetValue(antigo, out int n))
                    {
                        saida.Add(null);
                        n = saida.Count;
                        novos[antigo] = n;
                        pendentes.Enqueue(antigo);
                    }
                    return n;
                };
                var paginasDoDocumento = documento.Paginas();
                // Pages are numbered before anything they use.
                foreach (var pagina in paginasDoDocumento)
                    paginas.Add(numeroNovo(pagina.Key));
                var herdados = paginasDoDocumento.ToDictionary(p => p.Key, p => p.Value);
                // Renumera calls numeroNovo for each reference it rewrites, which queues unseen
                // objects; the loop ends when everything reachable from the pages is copied.
                while (pendentes.Count > 0)
                {
                    int antigo = pendentes.Dequeue();
                    string corpo = documento.Objeto(antigo) ?? "null";
                    // Dropping the old /Parent keeps the old tree nodes from being copied. The
                    // inherited text goes in before renumbering, so references in it, such as
                    // /Resources 12 0 R, are renumbered too: "<< /Type /Page /Parent 4 0 R >>"
                    // with " /MediaBox [0 0 612 792]" becomes a body beginning "<< /Parent
                    // #ARVORE# /MediaBox [0 0 612 792]".
                    if (herdados.TryGetValue(antigo, out string atributos))
                        corpo = Dicionario.Define(Dicionario.Remove(corpo, "/Parent"), "/Parent " + MarcaDaArvore + atributos);
                    saida[novos[antigo] - 1] = Renumera(corpo, documento, numeroNovo).Replace(MarcaDaArvore, numeroDaArvore + " 0 R");
                }
            }
            // Written last, once all pages are numbered; Kids lists pages only, so /Count is their
            // number.
            saida[numeroDaArvore - 1] = string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>",
                string.Join(" ", paginas.Select(p => p + " 0 R")), paginas.Count);
            // The catalog is the final object, which Escreve relies on for /Root.
            saida.Add(string.Format("<< /Type /Catalog /Pages {0} 0 R >>", numeroDaArvore));
            return Escreve(saida);
        }

        /// <summary>
        /// Rewrites every reference outside the stream data to its new number.
        /// </summary>
        private static string Renumera(string corpo, Documento documento, Func<int, int> numeroNovo)
        {
            // Only the dictionary is rewritten; stream data stays byte for byte, so its /Length
            // holds and chance digits in it are not taken for references.
            int inicioDoFluxo = Documento.InicioDoFluxo(corpo);
            string dicionario = inicioDoFluxo < 0 ? corpo : corpo.Substring(0, inicioDoFluxo);
            dicionario = referencia.Replace(dicionario, m =>
            {
                int antigo = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                // A reference to an object the file lacks becomes null instead of taking a slot;
                // generations are always written as 0.
                return documento.Existe(antigo) ? numeroNovo(antigo) + " 0 R" : "null";
            });
            return inicioDoFluxo < 0 ? dicionario : dicionario + corpo.Substring(inicioDoFluxo);
        }

        private static byte[] Escreve(List<string> objetos)
        {
            var texto = new StringBuilder("%PDF-1.7\n%\u00E2\u00E3\u00CF\u00D3\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Count; i++)
            {
                // Char offsets equal byte offsets under latin1, as the xref table needs.
                posicoes.Add(texto.Length);
                texto.Append(i + 1).Append(" 0 obj\n").Append(objetos[i]).Append("\nendobj\n");
            }
            int xref = texto.Length;
            // Object 0 heads the free list; every entry is exactly 20 bytes, the space before the
            // line feed included.
            texto.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var posicao in posicoes)
                texto.Append(posicao.ToString("0000000000", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            // startxref gives the xref table's offset.
            texto.AppendFormat("trailer\n<< /Size {0} /Root {1} 0 R >>\nstartxref\n{2}\n%%EOF\n", objetos.Count + 1, objetos.Count, xref);
            return latin1.GetBytes(texto.ToString());
        }

        /// <summary>
        /// One source document: its objects by number (bodies as Latin-1 text, one char a byte)
        /// and its root.
        /// </summary>
        private class Documento
        {
            /// <summary>
            /// A number defined twice keeps the later body, as an incremental update expects.
            /// </summary>
            private readonly Dictionary<int, string> objetos = new Dictionary<int, string>();
            private readonly int raiz;

            public Documento(byte[] pdf)
            {
                if (pdf == null || pdf.Length == 0) throw new Exception("PDF vazio!");
                string texto = latin1.GetString(pdf);
                if (!texto.Contains("%PDF-")) throw new Exception("O arquivo não é um PDF!");

                // A first pass finds where every object starts, so that an indirect /Length can be
                // read; the second walks the file object by object, skipping stream data.
                var candidatos = new Dictionary<int, int>();
                // May also match text inside stream data; it serves only to locate indirect
                // /Length objects.
                foreach (Match m in cabecalhoDeObjeto.Matches(texto))
                    candidatos[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)] = m.Index + m.Length;

                int posicao = 0;
                Match cabecalho;
                // Each search resumes at the previous object's end, so stream data is never
                // scanned for headers.
                while ((cabecalho = cabecalhoDeObjeto.Match(texto, posicao)).Success)
                {
                    int inicio = cabecalho.Index + cabecalho.Length;
                    int fim = FimDoObjeto(texto, inicio, candidatos);
                    objetos[int.Parse(cabecalho.Groups[1].Value, CultureInfo.InvariantCulture)] = texto.Substring(inicio, fim - inicio).Trim();
                    posicao = fim;
                }
                if (Regex.IsMatch(texto, @"/Encrypt\s"))
                    throw new Exception("PDF protegido não pode ser consolidado!");

                // ToList copies first, since ExtraiObjetos adds to objetos.
                foreach (var fluxo in objetos.Values.Where(o => Dicionario.Tipo(o) == "/ObjStm").ToList())
                    ExtraiObjetos(fluxo);

                // The last /Root is taken, which in an incrementally updated file belongs to the
                // newest trailer.
                var raizes = Regex.Matches(texto, @"/Root\s+(\d+)\s+\d+\s+R");
                if (raizes.Count == 0) throw new Exception("PDF sem catálogo!");
                raiz = int.Parse(raizes[raizes.Count - 1].Groups[1].Value, CultureInfo.InvariantCulture);
            }

            public bool Existe(int numero) => objetos.ContainsKey(numero);

            public string Objeto(int numero) => objetos.TryGetValue(numero, out string corpo) ? corpo : null;

            /// <summary>
            /// The pages in order, each with the inherited attributes it lacks, as text to add to
            /// its dictionary.
            /// </summary>
            public List<KeyValuePair<int, string>> Paginas()
            {
                var paginas = new List<KeyValuePair<int, string>>();
                int? arvore = Dicionario.Referencia(Objeto(raiz), "/Pages");
                if (arvore == null) throw new Exception("PDF sem páginas!");
                Visita(arvore.Value, new Dictionary<string, string>(), paginas, new HashSet<int>());
                return paginas;
            }

            private void Visita(int numero, Dictionary<string, string> herdados, List<KeyValuePair<int, string>> paginas, HashSet<int> vistos)
            {
                // A node is visited once, so a cycle or a node listed twice neither loops nor
                // repeats pages.
                if (!vistos.Add(numero)) return;
                string corpo = Objeto(numero);
                if (corpo == null) return;
                // A copy, so one child's values do not reach its siblings; a node's own values
                // override its ancestors'.
                var atributos = new Dictionary<string, string>(herdados);
                foreach (var chave in atributosHerdados)
                {
                    var valor = Dicionario.Valor(corpo, chave);
                    if (valor != null) atributos[chave] = valor;
                }
                if (Dicionario.Tipo(corpo) == "/Page")
                {
                    // Only attributes the page lacks are listed: with /MediaBox [0 0 595 842]
                    // inherited and /Resources on the page, the text is " /MediaBox [0 0 595
                    // 842]".
                    paginas.Add(new KeyValuePair<int, string>(numero,
                        string.Concat(atributos.Where(a => Dicionario.Valor(corpo, a.Key) == null).Select(a => " " + a.Key + " " + a.Value))));
                    return;
                }
                var filhos = Dicionario.Valor(corpo, "/Kids");
                if (filhos == null) return;
                // Kids may itself be a reference to the array.
                var kidsIndireto = Regex.Match(filhos, @"^(\d+)\s+\d+\s+R$");
                if (kidsIndireto.Success) filhos = Objeto(int.Parse(kidsIndireto.Groups[1].Value, CultureInfo.InvariantCulture)) ?? "";
                // Kids are visited in array order, which fixes the page order.
                foreach (Match filho in referencia.Matches(filhos))
                    Visita(int.Parse(filho.Groups[1].Value, CultureInfo.InvariantCulture), atributos, paginas, vistos);
            }

            private int FimDoObjeto(string texto, int inicio, Dictionary<int, int> candidatos)
            {
                int fluxo = InicioDoFluxo(texto, inicio);
                int endobj = texto.IndexOf("endobj", inicio, StringComparison.Ordinal);
                if (fluxo >= 0 && (endobj < 0 || fluxo < endobj))
                {
                    int dados = InicioDosDados(texto, fluxo);
                    int? tamanho = Tamanho(texto.Substring(inicio, fluxo - inicio), texto, candidatos);
                    int fimDosDados = tamanho.HasValue && dados + tamanho.Value <= texto.Length ? dados + tamanho.Value : -1;
                    // A declared length counts only if endstream follows within 64 chars;
                    // otherwise the first endstream after the data start is used. With data at 500
                    // and /Length 120, endstream must lie between 620 and 684.
                    if (fimDosDados < 0 || texto.IndexOf("endstream", fimDosDados, Math.Min(64, texto.Length - fimDosDados), StringComparison.Ordinal) < 0)
                        fimDosDados = texto.IndexOf("endstream", dados, StringComparison.Ordinal);
                    // endobj is sought only after the stream data, so those letters inside the
                    // data do not end the object.
                    endobj = texto.IndexOf("endobj", fimDosDados, StringComparison.Ordinal);
                }
                return endobj < 0 ? texto.Length : endobj;
            }

            private static int? Tamanho(string dicionario, string texto, Dictionary<int, int> candidatos)
            {
                // "/Length 120" gives 120; "/Length 8 0 R" reads the first integer after object
                // 8's header, and gives null when object 8 is unknown, leaving the caller to
                // search for endstream.
                var m = Regex.Match(dicionario, @"/Length\s+(\d+)(\s+(\d+)\s+R)?");
                if (!m.Success) return null;
                int valor = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                if (!m.Groups[2].Success) return valor;
                if (!candidatos.TryGetValue(valor, out int posicao)) return null;
                var numero = Regex.Match(texto.Substring(posicao, Math.Min(40, texto.Length - posicao)), @"^\s*(\d+)");
                return numero.Success ? int.Parse(numero.Groups[1].Value, CultureInfo.InvariantCulture) : null;
            }

            /// <summary>
            /// The closing "&gt;&gt;" must come first, so the word stream elsewhere is not taken
            /// for a stream start.
            /// </summary>
            private static readonly Regex fluxo = new Regex(@">>\s*stream(\r\n|\n|\r)");

            public static int InicioDoFluxo(string corpo, int inicio = 0)
            {
                var m = fluxo.Match(corpo, inicio);
                if (!m.Success) return -1;
                // The keyword's index, not that of ">>", so a prefix cut there keeps the whole
                // dictionary: in "<< /Length 5 >>\nstream\n" it is 16.
                return m.Index + m.Value.IndexOf("stream", StringComparison.Ordinal);
            }

            private static int InicioDosDados(string texto, int fluxo)
            {
                int i = fluxo + "stream".Length;
                // The end of line after the keyword is CR LF, LF or a lone CR; the data begins
                // after it.
                if (texto[i] == '\r') i++;
                if (i < texto.Length && texto[i] == '\n') i++;
                return i;
            }

            /// <summary>
            /// Adds the objects kept in an object stream, where the file does not give them on
            /// their own.
            /// </summary>
            private void ExtraiObjetos(string fluxo)
            {
                int inicioDoFluxo = InicioDoFluxo(fluxo);
                string dicionario = fluxo.Substring(0, inicioDoFluxo);
                int dados = InicioDosDados(fluxo, inicioDoFluxo);
                int fim = fluxo.LastIndexOf("endstream", StringComparison.Ordinal);
                byte[] bytes = latin1.GetBytes(fluxo.Substring(dados, fim - dados));
                // Only FlateDecode is read; unfiltered data is used as it is, and any other filter
                // throws.
                if (Regex.IsMatch(dicionario, @"/FlateDecode"))
                    bytes = Descomprime(bytes);
                else if (Regex.IsMatch(dicionario, @"/Filter"))
                    throw new Exception("Compressão de PDF não suportada!");
                string conteudo = latin1.GetString(bytes);
                int n = int.Parse(Regex.Match(dicionario, @"/N\s+(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
                int primeiro = int.Parse(Regex.Match(dicionario, @"/First\s+(\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
                // The text before /First is number and offset pairs, offsets counted from /First.
                var pares = Regex.Matches(conteudo.Substring(0, primeiro), @"\d+").Cast<Match>().Select(m => int.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();
                for (int i = 0; i < n; i++)
                {
                    int numero = pares[2 * i], inicio = primeiro + pares[2 * i + 1];
                    // Each object runs to the next one's offset, the last to the end: with /First
                    // 10 and pairs "5 0 6 12", object 5 is chars 10 to 22.
                    int proximo = i + 1 < n ? primeiro + pares[2 * i + 3] : conteudo.Length;
                    // An object the file also gives on its own keeps that version.
                    if (!objetos.ContainsKey(numero))
                        objetos[numero] = conteudo.Substring(inicio, proximo - inicio).Trim();
                }
            }

            private static byte[] Descomprime(byte[] zlib)
            {
                // Skips the two-byte zlib header, since DeflateStream reads raw deflate data; the
                // trailing checksum goes unchecked.
                using (var entrada = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 2), CompressionMode.Decompress))
                using (var saida = new MemoryStream())
                {
                    entrada.CopyTo(saida);
                    return saida.ToArray();
                }
            }
        }

        /// <summary>
        /// Reading and editing the top level of a dictionary written as text.
        /// </summary>
        private static class Dicionario
        {
            /// <summary>
            /// The dictionary part of an object, without stream data.
            /// </summary>
            public static string Cabeca(string corpo)
            {
                int fluxo = Documento.InicioDoFluxo(corpo);
                return fluxo < 0 ? corpo : corpo.Substring(0, fluxo);
            }

            public static string Tipo(string corpo)
            {
                var valor = Valor(corpo, "/Type");
                return valor == null ? null : Regex.Match(valor, @"^/\w+").Value;
            }

            public static int? Referencia(string corpo, string chave)
            {
                var m = referencia.Match(Valor(corpo, chave) ?? "");
                return m.Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : null;
            }

            /// <summary>
            /// The text of a top-level key's value, or null when the key is absent.
            /// </summary>
            public static string Valor(string corpo, string chave)
            {
                var posicao = PosicaoDaChave(corpo ?? "", chave);
                if (posicao < 0) return null;
                int inicio = posicao + chave.Length, fim = FimDoValor(corpo, inicio);
                return corpo.Substring(inicio, fim - inicio).Trim();
            }

            public static string Remove(string corpo, string chave)
            {
                var posicao = PosicaoDaChave(corpo, chave);
                if (posicao < 0) return corpo;
                // Cuts from the key's slash to its value's end: removing /Parent from "<< /Parent
                // 4 0 R /Type /Page >>" leaves "<<  /Type /Page >>".
                return corpo.Remove(posicao, FimDoValor(corpo, posicao + chave.Length) - posicao);
            }

            /// <summary>
            /// Adds entries right after the dictionary's opening "&lt;&lt;".
            /// </summary>
            public static string Define(string corpo, string entradas)
            {
                int abertura = corpo.IndexOf("<<", StringComparison.Ordinal);
                return corpo.Insert(abertura + 2, " " + entradas + " ");
            }

            /// <summary>
            /// Where the key stands at nesting depth 1 (inside the outer "&lt;&lt;" only).
            /// </summary>
            private static int PosicaoDaChave(string corpo, string chave)
            {
                // Scanning stops at the stream keyword, so stream data is never searched.
                int profundidade = 0, limite = Cabeca(corpo).Length;
                for (int i = 0; i < limite; i++)
                {
                    char c = corpo[i];
                    // Literal strings are skipped whole, so brackets or slashes in them do not
                    // count.
                    if (c == '(') { i = FimDaString(corpo, i); continue; }
                    // Both "<<" and "[" raise the depth, so keys in nested dictionaries and arrays
                    // lie deeper than 1.
                    if (c == '<' && i + 1 < limite && corpo[i + 1] == '<') { profundidade++; i++; continue; }
                    if (c == '>' && i + 1 < limite && corpo[i + 1] == '>') { profundidade--; i++; continue; }
                    if (c == '[') { profundidade++; continue; }
                    if (c == ']') { profundidade--; continue; }
                    // The key must end at a delimiter, so "/Page" does not match "/Pages".
                    if (profundidade == 1 && c == '/' && string.CompareOrdinal(corpo, i, chave, 0, chave.Length) == 0
                        && (i + chave.Length >= limite || Delimita(corpo[i + chave.Length])))
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Where the value that starts at inicio ends: after a matching bracket, or before the
            /// next key or the dictionary's end.
            /// </summary>
            private static int FimDoValor(string corpo, int inicio)
            {
                int i = inicio;
                while (i < corpo.Length && char.IsWhiteSpace(corpo[i])) i++;
                if (i >= corpo.Length) return i;
                char c = corpo[i];
                // Arrays and dictionaries end at their matching close: for "[0 0 612 792] /Rotate
                // 90" the value ends after "]".
                if (c == '[' || (c == '<' && i + 1 < corpo.Length && corpo[i + 1] == '<'))
                {
                    int profundidade = 0;
                    for (; i < corpo.Length; i++)
                    {
                        if (corpo[i] == '(') { i = FimDaString(corpo, i); continue; }
                        if (corpo[i] == '[' || (corpo[i] == '<' && i + 1 < corpo.Length && corpo[i + 1] == '<')) { profundidade++; if (corpo[i] == '<') i++; }
                        else if (corpo[i] == ']' || (corpo[i] == '>' && i + 1 < corpo.Length && corpo[i + 1] == '>')) { profundidade--; if (corpo[i] == '>') i++; if (profundidade == 0) return i + 1; }
                    }
                    return i;
                }
                if (c == '(') return FimDaString(corpo, i) + 1;
                if (c == '/') { i++; while (i < corpo.Length && !Delimita(corpo[i])) i++; return i; }
                // Otherwise a whole reference such as "4 0 R", or else one token such as a number.
                var m = new Regex(@"\G(\d+\s+\d+\s+R\b|[^\s/\[\]<>()]+)").Match(corpo, i);
                return m.Success ? i + m.Length : i;
            }

            private static int FimDaString(string corpo, int abertura)
            {
                int profundidade = 0;
                for (int i = abertura; i < corpo.Length; i++)
                {
                    // A backslash skips the next char, so escaped parentheses are not counted;
                    // unescaped ones nest, and "(a(b)c)" ends at the last ")".
                    if (corpo[i] == '\\') { i++; continue; }
                    if (corpo[i] == '(') profundidade++;
                    else if (corpo[i] == ')' && --profundidade == 0) return i;
                }
                return corpo.Length - 1;
            }

            /// <summary>
            /// Whitespace and the PDF delimiters end a name or key.
            /// </summary>
            private static bool Delimita(char c) => char.IsWhiteSpace(c) || "/[]<>()".IndexOf(c) >= 0;
        }
    }
}
