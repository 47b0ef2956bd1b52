/*
 * Holds a named document template, made of a document type string, a name and a text, each stored
 * only when it changes and announced through the inherited OnPropertyChanged.
 */
using System;
using System.Diagnostics;
using Constants.Enums;

namespace Domain.Administracao
{
    public class ModeloDeDocumentoBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipoDeDocumento;
        public string TipoDeDocumento
        {
            get => tipoDeDocumento;
            set
            {
                // Ordinal, case-sensitive comparison: null to null is no change, while an empty
                // string to null is a change.
                if (String.Equals(tipoDeDocumento, value, StringComparison.Ordinal)) return;
                tipoDeDocumento = value;
                this.OnPropertyChanged(JsonLabels.TipoDeDocumento);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get => nome;
            set
            {
                if (String.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string texto;
        public string Texto
        {
            get => texto;
            set
            {
                // The full strings are compared before any notice is raised, so assigning an
                // unchanged text, however long, raises nothing.
                if (String.Equals(texto, value, StringComparison.Ordinal)) return;
                texto = value;
                this.OnPropertyChanged(JsonLabels.Texto);
            }
        }
    }
}
