using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Infra.Service
{
    /// <summary>
    /// Reads a multipart/form-data body (an HTML form posted with files) into its parts. The
    /// boundary is taken from the body's first line.
    /// </summary>
    public class MultipartParser
    {
        private static readonly Regex nome = new Regex("(?<![a-z])name=\"(?<valor>[^\"]*)\"", RegexOptions.IgnoreCase);
        private static readonly Regex nomeDoArquivo = new Regex("filename=\"(?<valor>[^\"]*)\"", RegexOptions.IgnoreCase);

        /// <summary>
        /// True when the body was multipart and had at least one of the wanted parts.
        /// </summary>
        public bool Success { get; private set; }

        public List<StreamContent> StreamContents { get; } = new List<StreamContent>();

        /// <summary>
        /// Keeps the parts whose field name is among nomes (all of them when nomes is null).
        /// </summary>
        public MultipartParser(Stream dados, IEnumerable<string> nomes)
        {
            byte[] corpo;
            using (var memoria = new MemoryStream())
            {
                dados.CopyTo(memoria);
                corpo = memoria.ToArray();
            }
            int fimDaPrimeiraLinha = IndexOf(corpo, Encoding.ASCII.GetBytes("\r\n"), 0);
            if (fimDaPrimeiraLinha <= 2 || corpo[0] != '-' || corpo[1] != '-') return;

            var separador = Encoding.ASCII.GetBytes("\r\n" + Encoding.ASCII.GetString(corpo, 0, fimDaPrimeiraLinha));
            var fimDoCabecalho = Encoding.ASCII.GetBytes("\r\n\r\n");
            var procurados = nomes == null ? null : new HashSet<string>(nomes);
            int inicio = fimDaPrimeiraLinha + 2;
            while (inicio < corpo.Length)
            {
                int fim = IndexOf(corpo, separador, inicio);
                if (fim < 0) break;
                int cabecalho = IndexOf(corpo, fimDoCabecalho, inicio);
                if (cabecalho >= 0 && cabecalho < fim)
                {
                    var cabecalhos = Encoding.UTF8.GetString(corpo, inicio, cabecalho - inicio);
                    var parte = new StreamContent(cabecalhos, corpo.Skip(cabecalho + 4).Take(fim - cabecalho - 4).ToArray());
                    if (parte.PropertyName != null && (procurados == null || procurados.Contains(parte.PropertyName)))
                        StreamContents.Add(parte);
                }
                inicio = fim + separador.Length + 2;
            }
            Success = StreamContents.Any();
        }

        private static int IndexOf(byte[] dados, byte[] procurado, int inicio)
        {
            for (int i = inicio; i <= dados.Length - procurado.Length; i++)
            {
                int j = 0;
                while (j < procurado.Length && dados[i + j] == procurado[j]) j++;
                if (j == procurado.Length) return i;
            }
            return -1;
        }

        /// <summary>
        /// One part of the form: its field name and, for a file, the file's name and bytes.
        /// </summary>
        public class StreamContent
        {
            public string PropertyName { get; }
            /// <summary>
            /// The file's name without any client path; empty when the field was sent with no file.
            /// </summary>
            public string FileName { get; }
            /// <summary>
            /// The extension without its dot, e.g. "pdf".
            /// </summary>
            public string FileExtension => string.IsNullOrEmpty(FileName) ? string.Empty : Path.GetExtension(FileName).TrimStart('.');
            public byte[] Data { get; }
            public bool IsFile { get; }

            internal StreamContent(string cabecalhos, byte[] dados)
            {
                var disposicao = cabecalhos.Split(new[] { "\r\n" }, StringSplitOptions.None)
                    .FirstOrDefault(l => l.StartsWith("Content-Disposition", StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
                var matchNome = nome.Match(disposicao);
                var matchArquivo = nomeDoArquivo.Match(disposicao);
                PropertyName = matchNome.Success ? matchNome.Groups["valor"].Value : null;
                IsFile = matchArquivo.Success;
                FileName = matchArquivo.Success ? matchArquivo.Groups["valor"].Value.Split('\\', '/').Last() : null;
                Data = dados;
            }
        }
    }
}
