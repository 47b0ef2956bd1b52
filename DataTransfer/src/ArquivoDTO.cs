/*
 * A stored file with its bytes, name, extension, document type, folder, origin and row version,
 * plus two computed read-only properties.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArquivoDTO
    {
        public DateTime ArquivadoEm { get; set; }
        public string Comentarios { get; set; }
        /// <summary>
        /// The file's contents, which AnexoDTO does not carry.
        /// </summary>
        public byte[] Dados { get; set; }
        public string Extensao { get; set; }
        public int Id { get; set; }
        public int? IdOrigem { get; set; }
        public int? IdPasta { get; set; }
        public int IdTipoDeDocumento { get; set; }
        public int IdUsuario { get; set; }
        public string Nome { get; set; }
        public string Origem { get; set; }
        public int Tamanho { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// The file name with its extension, the dot put in when Extensao lacks it.
        /// </summary>
        public string NomeEExtensao => string.IsNullOrEmpty(Extensao) ? Nome : Nome + (Extensao.StartsWith(".") ? "" : ".") + Extensao;
        public string NomeTipoDeDocumento { get; set; }
        public string NumeroDoDocumentoDeOrigem { get; set; }
        /// <summary>
        /// Anything int.TryParse rejects, such as null, empty, text or a number too large, gives 0;
        /// e.g. "123" gives 123 and "A-12" gives 0.
        /// </summary>
        public int NumeroDoDocumentoDeOrigemAsInt => int.TryParse(NumeroDoDocumentoDeOrigem, out var numero) ? numero : 0;
    }
}
