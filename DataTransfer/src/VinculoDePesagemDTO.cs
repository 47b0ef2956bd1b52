/*
 * Holds a link record of a pesagem id, a document's type, id and number, a reference date and a
 * linked weight. Each setter stores the value and calls the base class's OnPropertyChanged only
 * when it differs; there is no copy or clone support here.
 */
using System;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class VinculoDePesagemDTO : DTOBase
    {
        private int _IdPesagem;
        private string _TipoDeDocumento;
        private int _IdDocumento;
        private string _NumeroDoDocumento;
        private DateTime _DataDeReferencia;
        private decimal _PesoVinculado;

        public int IdPesagem
        {
            get { return _IdPesagem; }
            set
            {
                if ((_IdPesagem != value))
                {
                    _IdPesagem = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdPesagem)));
                }
            }
        }

        public string TipoDeDocumento
        {
            get { return _TipoDeDocumento; }
            set
            {
                if ((_TipoDeDocumento != value))
                {
                    _TipoDeDocumento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipoDeDocumento)));
                }
            }
        }

        public int IdDocumento
        {
            get { return _IdDocumento; }
            set
            {
                if ((_IdDocumento != value))
                {
                    _IdDocumento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdDocumento)));
                }
            }
        }

        public string NumeroDoDocumento
        {
            get { return _NumeroDoDocumento; }
            set
            {
                if ((_NumeroDoDocumento != value))
                {
                    _NumeroDoDocumento = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumeroDoDocumento)));
                }
            }
        }

        public DateTime DataDeReferencia
        {
            get { return _DataDeReferencia; }
            set
            {
                // Unlike ContratoDeMutuoDTO.Data, the Kind is kept as given. Because the
                // comparison ignores Kind, assigning the same ticks with another Kind keeps the
                // old Kind and does not notify.
                if ((_DataDeReferencia != value))
                {
                    _DataDeReferencia = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeReferencia)));
                }
            }
        }

        public decimal PesoVinculado
        {
            get { return _PesoVinculado; }
            set
            {
                // Decimal equality ignores scale, so assigning 2.50 over a stored 2.5 is no change
                // and keeps the old scale.
                if ((_PesoVinculado != value))
                {
                    _PesoVinculado = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(PesoVinculado)));
                }
            }
        }
    }
}
