/*
 * Filters IRPF entries by an optional date range and by company ids, and each date comes with an
 * IsConsiderar flag telling whether it applies. Setters route dates through ToUtc, and Clona
 * builds a copy by passing a new instance to Copia.
 */
using System;
using System.ComponentModel;
using Infra.TypeExtension;
using System.Linq;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FiltroDeLancamentosIRPFDTO: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        DateTime dataInicial;
        public DateTime DataInicial
        {
            get { return dataInicial; }
            set
            {
                // Skips the store when the incoming value has the same ticks as the current one,
                // because boxed DateTime comparison ignores Kind.
                if( object.Equals(dataInicial,value))
                    return;

                dataInicial = value.ToUtc();
            }
        }


        DateTime dataFinal;
        public DateTime DataFinal
        {
            get { return dataFinal; }
            set
            {
                if ( object.Equals(dataFinal, value))
                    return;

                dataFinal = value.ToUtc();
            }
        }

        public bool IsConsiderarDataInicial { get; set; }
        public bool IsConsiderarDataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }

        public static void Copia(FiltroDeLancamentosIRPFDTO origem, FiltroDeLancamentosIRPFDTO destino)
        {
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.IsConsiderarDataFinal = origem.IsConsiderarDataFinal;
            destino.IsConsiderarDataInicial = origem.IsConsiderarDataInicial;
            // Copied with ToList so the clone owns a separate list; Copia requires
            // origem.IdsEmpresas to be non-null.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
        }

        public FiltroDeLancamentosIRPFDTO Clona()
        {
            FiltroDeLancamentosIRPFDTO clone = new FiltroDeLancamentosIRPFDTO();
            Copia(this,clone );
            return clone;
        }
    }
}
