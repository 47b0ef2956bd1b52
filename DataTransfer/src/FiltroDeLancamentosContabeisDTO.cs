/*
 * Holds an accounting-entry filter made of a start date and an end date, each with a flag saying
 * whether it applies, plus a list of company ids. Dates pass through ToUtc when set, and Clona
 * builds its copy by running Copia on a fresh instance.
 */
using System;
using System.ComponentModel;
using Infra.TypeExtension;
using System.Linq;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class FiltroDeLancamentosContabeisDTO: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        DateTime dataInicial;
        public DateTime DataInicial
        {
            get { return dataInicial; }
            set
            {
                // DateTime equality compares ticks only, so an incoming value with the same ticks
                // as the stored one is ignored even if its Kind differs.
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

        public static void Copia(FiltroDeLancamentosContabeisDTO origem, FiltroDeLancamentosContabeisDTO destino)
        {
            destino.DataFinal = origem.DataFinal;
            destino.DataInicial = origem.DataInicial;
            destino.IsConsiderarDataFinal = origem.IsConsiderarDataFinal;
            destino.IsConsiderarDataInicial = origem.IsConsiderarDataInicial;
            // ToList gives the destination its own list, so later edits to one filter's ids leave
            // the other unchanged; a null source list throws here.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
        }

        public FiltroDeLancamentosContabeisDTO Clona()
        {
            FiltroDeLancamentosContabeisDTO clone = new FiltroDeLancamentosContabeisDTO();
            Copia(this,clone );
            return clone;
        }
    }
}
