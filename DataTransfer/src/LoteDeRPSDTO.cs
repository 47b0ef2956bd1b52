/*
 * Holds one batch record: ids, a byte-array timestamp, a batch number, a receipt time, a protocol
 * string, an integer status code, a company name and a list of notes. Each setter raises
 * PropertyChanged only on a real change. DescricaoDaSituacao is worked out from Situacao and never
 * stored, so the Situacao setter announces both names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DataTransfer.DTO
{
    public class LoteDeRPSDTO: INotifyPropertyChanged
    {
		private int _id;
		private byte[] _timeStamp;
		private int _idEmpresa;
		private int _numeroDoLote;
		private DateTime? _dataRecebimento;
		private string _numeroProtocolo;
		private int _situacao;
		private string _nomeDaEmpresa;
	    private List<NotaFiscalDeServicosDTO> _notas;

		public int Id
	    {
		    get
		    {
			    return _id;
		    }

		    set
		    {
			    if (_id == value)
				    return;

			    _id = value;
			    RaisePropertyChanged(nameof(Id));
		    }
	    }

		public byte[] TimeStamp
	    {
		    get
		    {
			    return _timeStamp;
		    }

		    set
		    {
			    // Arrays compare by reference here, so a new array with identical bytes still
			    // counts as a change and raises the event.
			    if (Equals(_timeStamp, value))
				    return;

			    _timeStamp = value;
			    RaisePropertyChanged(nameof(TimeStamp));
		    }
	    }

		public int IdEmpresa
	    {
		    get
		    {
			    return _idEmpresa;
		    }

		    set
		    {
			    if (_idEmpresa == value)
				    return;

			    _idEmpresa = value;
			    RaisePropertyChanged(nameof(IdEmpresa));
		    }
	    }

		public int NumeroDoLote
	    {
		    get
		    {
			    return _numeroDoLote;
		    }

		    set
		    {
			    if (_numeroDoLote == value)
				    return;

			    _numeroDoLote = value;
			    RaisePropertyChanged(nameof(NumeroDoLote));
		    }
	    }

		public DateTime? DataRecebimento
	    {
		    get
		    {
			    return _dataRecebimento;
		    }

		    set
		    {
			    if (Nullable.Equals(_dataRecebimento, value))
				    return;

			    // SpecifyKind relabels the value as UTC without shifting the clock time. The check
			    // above it ignores Kind: setting 10:00 Local over a stored 10:00 Utc returns early
			    // and keeps the stored value.
			    _dataRecebimento = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
			    RaisePropertyChanged(nameof(DataRecebimento));
		    }
	    }

		public string NumeroProtocolo
	    {
		    get
		    {
			    return _numeroProtocolo;
		    }

		    set
		    {
			    // Ordinal comparison treats differing case as a change, and two nulls as equal.
			    if (string.Equals(_numeroProtocolo, value, StringComparison.Ordinal))
				    return;

			    _numeroProtocolo = value;
			    RaisePropertyChanged(nameof(NumeroProtocolo));
		    }
	    }

		public int Situacao
	    {
		    get
		    {
			    return _situacao;
		    }

		    set
		    {
			    if (_situacao == value)
				    return;

			    _situacao = value;
			    // DescricaoDaSituacao has no setter, so this is the only place its change is
			    // announced.
			    RaisePropertyChanged(nameof(DescricaoDaSituacao));
			    RaisePropertyChanged(nameof(Situacao));
		    }
	    }

		public string NomeDaEmpresa
	    {
		    get
		    {
			    return _nomeDaEmpresa;
		    }

		    set
		    {
			    if (string.Equals(_nomeDaEmpresa, value, StringComparison.Ordinal))
				    return;

			    _nomeDaEmpresa = value;
			    RaisePropertyChanged(nameof(NomeDaEmpresa));
		    }
	    }

	    public string DescricaoDaSituacao
	    {
		    get
		    {
				// Codes 1 to 4 map to fixed labels. Any other code, including the default 0, falls
				// through to an empty string.
				switch (Situacao)
				{
					case 1:
						return "Não recebido";
					case 2:
						return "Aguardando processamento";
					case 3:
						return "Processado com erros";
					case 4:
						return "Processado com sucesso";
				}

				return "";
		    }
	    }

	    public List<NotaFiscalDeServicosDTO> Notas
	    {
		    get
		    {
			    return _notas;
		    }

		    set
		    {
			    // Reference comparison: replacing the list notifies listeners, but editing its
			    // items does not.
			    if (Equals(_notas, value))
				    return;

			    _notas = value;
			    RaisePropertyChanged(nameof(Notas));
		    }
	    }

	    public event PropertyChangedEventHandler PropertyChanged;

		private void RaisePropertyChanged(string propertyName)
	    {
		    RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
	    }

		protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
	    {
		    var propertyChangedEventHandler = PropertyChanged;
		    propertyChangedEventHandler?.Invoke(this, eventArgs);
	    }
	}
}
