/*
 * Carries a list of Importacao summary rows: transaction date, timestamp, user name, type, unit
 * name, and counts of items and errors. Only replacing the whole list raises a change
 * notification; the row class has plain properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ImportacoesDeDadosDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<ImportacoesDeDadosDTO.Importacao> importacoes;

        public System.Collections.Generic.List<ImportacoesDeDadosDTO.Importacao> Importacoes
        {
            get { return this.importacoes; }

            set
            {
                // Compared by reference, so any different list instance notifies even when its
                // contents match, and in-place edits notify nothing.
                if (System.Object.Equals(this.importacoes, value))
                {
                    return;
                }
                this.importacoes = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Importacoes);
            }
        }

        public class Importacao
        {
            public int Id { get; set; }
            public System.DateTime DataDaTransacao { get; set; }
            public System.DateTime DataEHora { get; set; }
            public string NomeDoUsuario { get; set; }
            public string Tipo { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public int NumeroDeItens { get; set; }
            public int NumeroDeErros { get; set; }
        }
    }
}
