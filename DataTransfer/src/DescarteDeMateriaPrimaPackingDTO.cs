/*
 * Records three nullable discard amounts of raw material for one production order, and null and
 * zero are distinct values for each of them. Every setter raises PropertyChanged only when the new
 * value differs from the stored one. Copia moves all values from one instance to another through
 * those same setters.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class DescarteDeMateriaPrimaPackingDTO : INotifyPropertyChanged
    {
        int id;
        byte[] timeStamp;
        int idOrdemDeProducao;
        decimal? descartePreLimpeza;
        decimal? descarteDeColheita;
        decimal? descarteDeEmbalamento;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public int Id
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }
        public byte[] TimeStamp
        {
            get => timeStamp;
            set
            {
                // Reference comparison of arrays: a fresh array with the same bytes still raises
                // TimeStamp.
                if (timeStamp != value)
                {
                    timeStamp = value;
                    RaisePropertyChanged(nameof(TimeStamp));
                }
            }
        }
        public int IdOrdemDeProducao
        {
            get => idOrdemDeProducao;
            set
            {
                if (idOrdemDeProducao != value)
                {
                    idOrdemDeProducao = value;
                    RaisePropertyChanged(nameof(IdOrdemDeProducao));
                }
            }
        }
        public decimal? DescartePreLimpeza
        {
            get => descartePreLimpeza;
            set
            {
                // Lifted nullable comparison: changing null to 0 counts as a change and raises the
                // event, while null to null does not.
                if (descartePreLimpeza != value)
                {
                    descartePreLimpeza = value;
                    RaisePropertyChanged(nameof(DescartePreLimpeza));
                }
            }
        }
        public decimal? DescarteDeColheita
        {
            get => descarteDeColheita;
            set
            {
                if (descarteDeColheita != value)
                {
                    descarteDeColheita = value;
                    RaisePropertyChanged(nameof(DescarteDeColheita));
                }
            }
        }
        public decimal? DescarteDeEmbalamento
        {
            get => descarteDeEmbalamento;
            set
            {
                if (descarteDeEmbalamento != value)
                {
                    descarteDeEmbalamento = value;
                    RaisePropertyChanged(nameof(DescarteDeEmbalamento));
                }
            }
        }

        /// <summary>
        /// Assigns through the public setters, so destino raises PropertyChanged only for the
        /// properties whose values differ, in the order of these lines. TimeStamp is copied as a
        /// reference, which leaves both objects holding one array. Both arguments must be non-null.
        /// </summary>
        public static void Copia(DescarteDeMateriaPrimaPackingDTO origem, DescarteDeMateriaPrimaPackingDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdOrdemDeProducao = origem.IdOrdemDeProducao;
            destino.DescartePreLimpeza = origem.DescartePreLimpeza;
            destino.DescarteDeColheita = origem.DescarteDeColheita;
            destino.DescarteDeEmbalamento = origem.DescarteDeEmbalamento;
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
