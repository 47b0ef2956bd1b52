/*
 * Groups a preferences object and a filter object into one request type that implements
 * INotifyPropertyChanged for change notification.
 */
using PropertyChanged;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public partial class ResultadoPorTalhaoRequestDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public PreferenciasDeResultadoPorTalhaoDTO Preferencias { get; set; }
        public FiltroDeResultadoPorTalhaoDTO Filtro { get; set; }
    }
}
