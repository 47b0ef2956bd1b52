/*
 * Holds a ledger report with the same header strings as RazaoIRPFDTO, but its entries are Detalhe
 * objects kept in an ExtendedBindingList that the constructor creates up front. Setters raise a
 * change notification only when the value actually changes, using shared argument objects from
 * PropertyChangedEventArgsCache. Detalhe computes Natureza and Valor from its credit and debit
 * amounts, so the amount setters also announce those derived properties. Unlike Partida, Detalhe
 * carries no data-contract attributes.
 */
namespace DataTransfer.DTO
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using Constants;
	using Infra.Type;

	public partial class RazaoRegimeDeCaixaDTO : DTOBase
    {

		#region Private Fields

		private string _descricaoDaContaContabil;
		private string _nomesDasEmpresas;
		private string _nomesDasUnidadesDeNegocios;
		private string _nomesDosCentrosDeCustos;
		private string _periodo;
		private ExtendedBindingList<Detalhe> _detalhes;

		#endregion

		#region Constructors

		public RazaoRegimeDeCaixaDTO()
		{
			// Created here so SaldoInicial works on a fresh instance; assigning null through the
			// setter later makes SaldoInicial throw ArgumentNullException.
			Detalhes = new ExtendedBindingList<Detalhe>();
		}

		#endregion

		#region Public Properties

		public string DescricaoDaContaContabil
		{
			get => _descricaoDaContaContabil;
			set
			{
				// Ordinal comparison: a change in letter case alone still notifies, while null to
				// null does not.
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

		public ExtendedBindingList<Detalhe> Detalhes
		{
			get => _detalhes;
			set
			{
				// Raises nothing when Equals says the lists match; otherwise SaldoInicial is
				// announced first because it is read from Detalhes.
				if (!Equals(_detalhes, value))
				{
					_detalhes = value;
					OnPropertyChanged(PropertyChangedEventArgsCache.SaldoInicial);
					OnPropertyChanged(PropertyChangedEventArgsCache.Detalhes);
				}
			}
		}

		/// <summary>
		/// Null when no entry is flagged; when several entries are flagged, the first in list order
		/// is returned.
		/// </summary>
		public Detalhe SaldoInicial => Detalhes.FirstOrDefault(c => c.IsSaldoInicial);
		
		#endregion
	}

	public partial class RazaoRegimeDeCaixaDTO
    {
		#region Inner Classes

		/// <summary>
		/// Has no DataContract or DataMember attributes, so it does not use the short member names
		/// that Partida uses.
		/// </summary>
		public class Detalhe : INotifyPropertyChanged
        {
			#region Private Fields

			private DateTime? _data;
			private Int32 _idLancamento;
			private string _historico;
			private decimal? _valorDebito;
			private decimal? _valorCredito;
			private decimal? _valorSaldo;
			private bool _isSaldoInicial;
			private bool _isSaldoFinal;

			#endregion

			#region Events

			/// <summary>
			/// Keeps the event's backing delegate field out of serializers that honour
			/// NonSerialized.
			/// </summary>
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			#endregion

			#region Data Members

			public DateTime? Data
			{
				get => _data;
				set
				{
					if (!(_data).Equals(value))
					{
						_data = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.Data);
					}
				}
			}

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

			public decimal? ValorDebito
			{
				get => _valorDebito;
				set
				{
					// A debit change alters Valor but not Natureza, which reads only the credit,
					// so Natureza is not announced here.
					if (!(_valorDebito).Equals(value))
					{
						_valorDebito = value;
						OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
						OnPropertyChanged(PropertyChangedEventArgsCache.ValorDebito);
					}
				}
			}

			public decimal? ValorCredito
			{
				get => _valorCredito;
				set
				{
					if (!(_valorCredito).Equals(value))
					{
						_valorCredito = value;
						// Natureza and Valor both depend on the credit, so both are announced
						// before ValorCredito itself.
						OnPropertyChanged(PropertyChangedEventArgsCache.Natureza);
						OnPropertyChanged(PropertyChangedEventArgsCache.Valor);
						OnPropertyChanged(PropertyChangedEventArgsCache.ValorCredito);
					}
				}
			}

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
			/// Changing this flag notifies only this entry; the owning RazaoRegimeDeCaixaDTO raises
			/// no SaldoInicial change.
			/// </summary>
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

			#endregion
			
			#region Public Properties

			/// <summary>
			/// A null or zero credit gives "DEBITO", even when the debit is null too; decimal
			/// equality ignores scale, so a credit of 0.00 also counts as zero.
			/// </summary>
			public string Natureza => ValorCredito != null && ValorCredito != 0m ? "CREDITO" : "DEBITO";

			public decimal Valor
			{
				get
				{
					// A nonzero credit wins over debit: credit 0 and debit 80 yield 80, as
					// Natureza calls that entry "DEBITO". Both null yields 0.
					if (ValorCredito.HasValue && ValorCredito.Value != 0m) return ValorCredito.Value;
					else if (ValorDebito.HasValue) return ValorDebito.Value;
					else return 0m;
				}
			}

			#endregion

			#region Protected Methods

			/// <summary>
			/// Does nothing when no one has subscribed; handlers run synchronously after the field
			/// already holds the new value.
			/// </summary>
			protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
			{
				PropertyChanged?.Invoke(this, eventArgs);
			}

			#endregion
		}

		#endregion
	}
}
