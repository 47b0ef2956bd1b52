/*
 * Carries a list of Exportacao rows, each with an Id, a timestamp, a user name, a type and an item
 * count. Only replacing the whole list raises a change notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ExportacoesDeDadosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ExportacoesDeDadosDTO.Exportacao> exportacoes;

        public System.Collections.Generic.List<ExportacoesDeDadosDTO.Exportacao> Exportacoes
        {
            get { return this.exportacoes; }

            set
            {
                // This is a reference comparison, so changing the existing list in place raises no
                // notification. Callers must assign a new list for listeners to see a change.
                if (System.Object.Equals(this.exportacoes, value))
                {
                    return;
                }
                this.exportacoes = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Exportacoes);
            }
        }

        public class Exportacao
        {
            public int Id { get; set; }
            public System.DateTime DataEHora { get; set; }
            public string NomeDoUsuario { get; set; }
            public string Tipo { get; set; }
            public int NumeroDeItens { get; set; }
        }
    }
}
