/*
 * Carries a document type string and a list of foreign-currency document DTOs, each stored behind
 * a setter that ignores unchanged values and otherwise calls OnPropertyChanged with a cached
 * arguments object.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Dados de fixação de câmbio
    /// </summary>
    public class FixacaoDeCambioDTO : DTOBase
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string tipoDeDocumento;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<DocumentoEmMoedaEstrangeiraDTO> documentos;

        /// <summary>
        /// Tipo de Documento
        /// </summary>
        public string TipoDeDocumento
        {
            get => tipoDeDocumento;
            set
            {
                // The ordinal comparison is case-sensitive, so changing "a" to "A" notifies, while
                // assigning null over null returns without notifying.
                if (String.Equals(tipoDeDocumento, value, StringComparison.Ordinal))
                    return;
                tipoDeDocumento = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeDocumento);
            }
        }

        /// <summary>
        /// Documentos
        /// </summary>
        public List<DocumentoEmMoedaEstrangeiraDTO> Documentos
        {
            get => documentos;
            set
            {
                // List<T> does not override Equals, so only assigning the same list instance is
                // skipped; a new list with identical items still notifies, and in-place adds or
                // removes never reach this setter.
                if (Object.Equals(documentos, value))
                    return;
                documentos = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Documentos);
            }
        }
    }
}
