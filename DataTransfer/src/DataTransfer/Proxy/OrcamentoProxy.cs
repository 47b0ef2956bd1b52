/*
 * Holds an Orcamento's identity, title, Abrangencia and period for display. Both period dates pass
 * through the ToUtc extension when they are set. DescricaoDoPeriodo builds its text from those
 * stored values.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.ComponentModel;

namespace DataTransfer.Proxy
{
    public class OrcamentoProxy : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }

        public int Numero { get; set; }

        public int Versao { get; set; }

        public string Titulo { get; set; }

        /// <summary>
        /// The backing field keeps the result of value.ToUtc(), so reading DataInicial returns that
        /// result rather than the value that was assigned.
        /// </summary>
        DateTime dataInicial;
        public DateTime DataInicial
        {
            get { return dataInicial; }
            set { dataInicial = value.ToUtc(); }
        }

        DateTime dataFinal;
        public DateTime DataFinal
        {
            get { return dataFinal; }
            set { dataFinal = value.ToUtc(); }
        }

        public string Abrangencia { get; set; }

        /// <summary>
        /// The text is recomputed on every read, and each month is padded to two digits. For months
        /// 3 and 12, it gives "03/yyyy a 12/yyyy". The "00" format only sets a minimum width, so a
        /// four-digit year keeps all four digits.
        /// </summary>
        public string DescricaoDoPeriodo
        {
            get
            {
                var mesDataInicial = dataInicial.Month.ToString("00");
                var anoDataInicial = dataInicial.Year.ToString("00");
                var mesDataFinal = dataFinal.Month.ToString("00");
                var anoDataFinal = dataFinal.Year.ToString("00");

                return mesDataInicial + "/" + anoDataInicial + " a " + mesDataFinal + "/" + anoDataFinal;
            }
        }
    }
}
