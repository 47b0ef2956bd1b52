/*
 * Models a date range whose two bounds are each switched on or off by its own flag, and builds a
 * display text from them. Each date and flag setter skips an unchanged value. Otherwise it stores
 * the value and calls OnPropertyChanged, first for Descricao because that text depends on all four
 * values, then for the property itself. Clone and Copy go through those setters, while the
 * constructors write the date fields directly.
 */
using System;
using System.Diagnostics;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class PeriodoDTO : DTOBase
    {
        /// <summary>
        /// The setter stores this with Utc kind, but the constructors store it exactly as passed.
        /// </summary>
        private DateTime dataInicial;

        private DateTime dataFinal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean __considerarDataInicial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean __considerarDataFinal;
        
        public DateTime DataInicial
        {
            get
            {
                return this.dataInicial;
            }
            set
            {
                // DateTime.Equals compares ticks only, so a value with the same ticks but a
                // different Kind returns here without changing the stored kind or notifying.
                if (DateTime.Equals(this.dataInicial, value)) return;
                this.dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.DataInicial);
            }
        }

        public DateTime DataFinal
        {
            get
            {
                return this.dataFinal;
            }
            set
            {
                if (DateTime.Equals(this.dataFinal, value)) return;
                this.dataFinal = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.DataFinal);
            }
        }

        public Boolean ConsiderarDataInicial
        {
            get { return this.__considerarDataInicial; }
            set
            {
                if (this.__considerarDataInicial == value) return;
                this.__considerarDataInicial = value;
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.ConsiderarDataInicial);
            }
        }

        public Boolean ConsiderarDataFinal
        {
            get { return this.__considerarDataFinal; }
            set
            {
                if (this.__considerarDataFinal == value) return;
                this.__considerarDataFinal = value;
                OnPropertyChanged(PropertyNames.Descricao);
                OnPropertyChanged(PropertyNames.ConsiderarDataFinal);
            }
        }

        public String Descricao
        {
            get
            {
                // There are four cases. Neither flag set gives a fixed text, only the final bound
                // gives 'Até ...', only the initial bound gives 'A partir de ...', and both give
                // 'De ... a ...'. The '/' in the format is the current culture's date separator,
                // so the output can differ by culture.
                if (this.ConsiderarDataInicial == false && this.ConsiderarDataFinal == false) return "Período não definido";
                else if (this.ConsiderarDataInicial == false) return String.Format("Até {0:dd/MM/yyyy}", this.dataFinal);
                else if (this.ConsiderarDataFinal == false) return String.Format("A partir de {0:dd/MM/yyyy}", this.dataInicial);
                else return String.Format("De {0:dd/MM/yyyy} a {1:dd/MM/yyyy}", this.dataInicial, this.dataFinal);
            }
        }

        public PeriodoDTO()
        {
            // Both flags start true so that Descricao shows the full range, while both dates stay
            // at default(DateTime).
            this.ConsiderarDataInicial = true;
            this.ConsiderarDataFinal = true;
        }

        public PeriodoDTO(String dataInicial, String dataFinal, String formato)
        {
            // Parsing goes through the ToDateTime extension with the given format, and the fields
            // are set directly, so no change notification is raised for the dates.
            this.dataInicial = dataInicial.ToDateTime(formato).Value;
            this.dataFinal = dataFinal.ToDateTime(formato).Value;
            this.ConsiderarDataInicial = true;
            this.ConsiderarDataFinal = true;
        }

        public PeriodoDTO(DateTime dataInicial, DateTime dataFinal)
        {
            this.dataInicial = dataInicial;
            this.dataFinal = dataFinal;
            this.ConsiderarDataInicial = true;
            this.ConsiderarDataFinal = true;
        }

        public PeriodoDTO Clone()
        {
            PeriodoDTO result = new PeriodoDTO();
            Copy(this, result);
            return result;
        }

        public static void Copy(PeriodoDTO origem, PeriodoDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.ConsiderarDataInicial = origem.ConsiderarDataInicial;
            destino.ConsiderarDataFinal = origem.ConsiderarDataFinal;
        }

        /// <summary>
        /// Both bounds are inclusive and are compared with the time of day, and the Considerar
        /// flags are ignored. With DataFinal at midnight, any later time on that same day returns
        /// false.
        /// </summary>
        public Boolean Contains(DateTime date)
        {
            return this.dataInicial <= date && this.dataFinal >= date;
        }
    }
}
