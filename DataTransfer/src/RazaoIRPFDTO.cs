/*
 * Holds one ledger report for a single account as bindable data: header strings for account,
 * companies, business units, cost centres and period, plus a list of Partida entries. Every setter
 * compares the new value with the stored one and raises a change notification only when they
 * differ, passing prebuilt argument objects from PropertyChangedEventArgsCache. Members derived
 * from others (SaldoInicial, Valor) have no setter, so the setters they depend on also raise their
 * notifications. Partida entries serialize through a data contract with one-letter member names.
 */
namespace DataTransfer.DTO
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Runtime.Serialization;
	using Constants;

	public partial class RazaoIRPFDTO : DTOBase
	{
		#region Private Fields

		private string _descricaoDaContaContabil;
		private string _nomesDasEmpresas;
		private string _nomesDasUnidadesDeNegocios;
		private string _nomesDosCentrosDeCustos;
		private string _periodo;
		/// <summary>
		/// Starts as null unless assigned; while it is null, reading SaldoInicial throws
		/// ArgumentNullException from FirstOrDefault.
		/// </summary>
		private List<Partida> _partidas;

		#endregion

		#region Public Properties

		public string DescricaoDaContaContabil
		{
			get => _descricaoDaContaContabil;
			set
			{
				// Ordinal comparison: changing "Acme" to "ACME" notifies, null to null does not,
				// and null to an empty string does.
				if (string.Equals(_descricaoDaContaContabil, value, StringComparison.Ordinal)) return;

				_descricaoDaContaContabil = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDaContaContabil);
			}
		}

		public string NomesDasEmpresas
		{
			get => _nomesDasEmpresas;
			set
			{
				if (string.Equals(_nomesDasEmpresas, value, StringComparison.Ordinal)) return;

				_nomesDasEmpresas = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.NomesDasEmpresas);
			}
		}

		public string NomesDasUnidadesDeNegocios
		{
			get => _nomesDasUnidadesDeNegocios;
			set
			{
				if (string.Equals(_nomesDasUnidadesDeNegocios, value, StringComparison.Ordinal)) return;

				_nomesDasUnidadesDeNegocios = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.NomesDasUnidadesDeNegocios);
			}
		}

		public string NomesDosCentrosDeCustos
		{
			get => _nomesDosCentrosDeCustos;
			set
			{
				if (string.Equals(_nomesDosCentrosDeCustos, value, StringComparison.Ordinal)) return;

				_nomesDosCentrosDeCustos = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.NomesDosCentrosDeCustos);
			}
		}

		public string Periodo
		{
			get => _periodo;
			set
			{
				if (string.Equals(_periodo, value, StringComparison.Ordinal)) return;

				_periodo = value;
				OnPropertyChanged(PropertyChangedEventArgsCache.Periodo);
			}
		}

		public List<Partida> Partidas
		{
			get => _partidas;
			set
			{
				// List<T> does not override Equals, so this is a reference check: adding or
				// removing entries in the current list raises nothing, and only assigning another
				// list instance notifies.
				if (!Equals(_partidas, value))
				{
					_partidas = value;
					// SaldoInicial is read from Partidas, so its notification is raised here,
					// ahead of the one for Partidas itself.
					OnPropertyChanged(PropertyChangedEventArgsCache.SaldoInicial);
					OnPropertyChanged(PropertyChangedEventArgsCache.Partidas);
				}
			}
		}

		/// <summary>
		/// Returns the first entry flagged IsSaldoInicial in list order, or null when none is
		/// flagged.
		/// </summary>
		public Partida SaldoInicial => Partidas.FirstOrDefault(c => c.IsSaldoInicial);

		#endregion
	}

	public partial class RazaoIRPFDTO
	{
		#region Inner Classes

		/// <summary>
		/// Members go out under one-letter names, and EmitDefaultValue = false drops nulls, zero
		/// ids and false flags from the output; on reading, those absent members stay at their
		/// defaults.
		/// </summary>
		[DataContract(Name = "DC264", Namespace = "")]
		public class Partida : INotifyPropertyChanged
		{
			#region Private Fields

			private DateTime? _data;
			private Int32 _idLancamento;
			private int? _idLancamentoBaixa;
			private Int32 _idPartida;
			private string _numeroDocumento;
			private string _historico;
			private decimal? _valorDebito;
			private decimal? _valorCredito;
			private decimal? _valorSaldo;
			private bool _isSaldoInicial;
			private bool _isSaldoFinal;
			private string _natureza;
			private string _contraPartidas;
			private Int32 _idContaIRPF;

			#endregion

			#region Events

			/// <summary>
			/// Keeps the event's backing delegate field out of serializers that honour
			/// NonSerialized, so subscribers are not carried along with the data.
			/// </summary>
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			#endregion

			#region Data Members

			[DataMember(Name = "A", EmitDefaultValue = false)]
			public DateTime? Data
			{
				get => _data;
				set
				{
					// Nullable Equals treats null and null as equal, so clearing an already empty
					// date raises nothing.
					if (!(_data).Equals(value))
					{
						_data = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.Data);
					}
				}
			}

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public Int32 IdLancamento
			{
				get => _idLancamento;
				set
				{
					if (_idLancamento != value)
					{
						_idLancamento = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IdLancamento);
					}
				}
			}

			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int? IdLancamentoBaixa
			{
				get => _idLancamentoBaixa;
				set
				{
					if (!(_idLancamentoBaixa).Equals(value))
					{
						_idLancamentoBaixa = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IdLancamentoBaixa);
					}
				}
			}

			[DataMember(Name = "D", EmitDefaultValue = false)]
			public Int32 IdPartida
			{
				get => _idPartida;
				set
				{
					if (_idPartida != value)
					{
						_idPartida = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IdPartida);
					}
				}
			}

			[DataMember(Name = "E", EmitDefaultValue = false)]
			public string NumeroDocumento
			{
				get => _numeroDocumento;
				set
				{
					if (string.Equals(_numeroDocumento, value, StringComparison.Ordinal)) return;

					_numeroDocumento = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento);
				}
			}

			[DataMember(Name = "F", EmitDefaultValue = false)]
			public string Historico
			{
				get => _historico;
				set
				{
					if (string.Equals(_historico, value, StringComparison.Ordinal)) return;

					_historico = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Historico);
				}
			}

			[DataMember(Name = "G", EmitDefaultValue = false)]
			public decimal? ValorDebito
			{
				get => _valorDebito;
				set
				{
					if (!(_valorDebito).Equals(value))
					{
						_valorDebito = value;
						// Valor is computed from both amounts, so its notification goes out before
						// the one for this amount.
						OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
						OnPropertyChanged(PropertyChangedEventArgsCache.ValorDebito);
					}
				}
			}

			[DataMember(Name = "H", EmitDefaultValue = false)]
			public decimal? ValorCredito
			{
				get => _valorCredito;
				set
				{
					if (!(_valorCredito).Equals(value))
					{
						_valorCredito = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
						OnPropertyChanged(PropertyChangedEventArgsCache.ValorCredito);
					}
				}
			}

			[DataMember(Name = "I", EmitDefaultValue = false)]
			public decimal? ValorSaldo
			{
				get => _valorSaldo;
				set
				{
					if (!(_valorSaldo).Equals(value))
					{
						_valorSaldo = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.ValorSaldo);
					}
				}
			}

			/// <summary>
			/// Changing this flag notifies only this entry; the owning RazaoIRPFDTO raises no
			/// SaldoInicial change in response.
			/// </summary>
			[DataMember(Name = "J", EmitDefaultValue = false)]
			public bool IsSaldoInicial
			{
				get => _isSaldoInicial;
				set
				{
					if (_isSaldoInicial != value)
					{
						_isSaldoInicial = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IsSaldoInicial);
					}
				}
			}

			[DataMember(Name = "K", EmitDefaultValue = false)]
			public bool IsSaldoFinal
			{
				get => _isSaldoFinal;
				set
				{
					if (_isSaldoFinal != value)
					{
						_isSaldoFinal = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IsSaldoFinal);
					}
				}
			}

			/// <summary>
			/// Stored as given; nothing here ties it to ValorDebito or ValorCredito, unlike
			/// Detalhe.Natureza, which is computed from the credit.
			/// </summary>
			[DataMember(Name = "L", EmitDefaultValue = false)]
			public string Natureza
			{
				get => _natureza;
				set
				{
					if (string.Equals(_natureza, value, StringComparison.Ordinal)) return;

					_natureza = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.Natureza);
				}
			}

			[DataMember(Name = "M", EmitDefaultValue = false)]
			public string ContraPartidas
			{
				get => _contraPartidas;
				set
				{
					if (string.Equals(_contraPartidas, value, StringComparison.Ordinal)) return;

					_contraPartidas = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.ContraPartidas);
				}
			}

			/// <summary>
			/// IgnoreDataMember keeps this out of the contract, so after a serialize and read round
			/// trip it is 0.
			/// </summary>
			[IgnoreDataMember]
			public Int32 IdContaIRPF
			{
				get => _idContaIRPF;
				set
				{
					if (_idContaIRPF != value)
					{
						_idContaIRPF = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.IdContaIRPF);
					}
				}
			}

			#endregion
			
			#region Public Properties

			/// <summary>
			/// Computed on every read; the ValorDebito and ValorCredito setters raise its
			/// notification because it has no setter of its own.
			/// </summary>
			public decimal Valor
			{
				get
				{
					// A nonzero credit wins over debit: an entry with ValorCredito = 0 and
					// ValorDebito = 150 yields 150. Both null yields 0.
					if (ValorCredito.HasValue && ValorCredito.Value != 0m) return ValorCredito.Value;
					else if (ValorDebito.HasValue) return ValorDebito.Value;
					else return 0m;
				}
			}

			#endregion

			#region Protected Methods

			/// <summary>
			/// Takes prebuilt event arguments from PropertyChangedEventArgsCache rather than a property name string.
			/// </summary>
			protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				// With no subscribers the null-conditional call does nothing; handlers run
				// synchronously and already see the new field value.
				PropertyChanged?.Invoke(this, eventArgs);
			}

			#endregion
		}

		#endregion
	}
}
