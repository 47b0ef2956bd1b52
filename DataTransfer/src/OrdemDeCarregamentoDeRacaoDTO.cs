/*
 * Carries an order record and its nested Item lines as property bags derived from DTOBase, with no
 * validation or business logic beyond change detection. Every setter compares the incoming value
 * with its backing field. Only when they differ does it store the value and call
 * NotifyPropertyChanged with the matching PropertyNames entry, so assigning an equal value does
 * nothing. Setters for DateTime values label the stored value's Kind as Utc without shifting its
 * clock time. Item computes NumeroDoLote from DataDeProducao and NumeroDaBatelada, so the setters
 * of those two also notify for NumeroDoLote.
 */
namespace DataTransfer.DTO
{
	using System;
	using System.Collections.Generic;
    using System.Diagnostics;

	/// <summary>
	/// Order-level data is grouped by stage: emission, embarque and entrega each have a date, a
	/// user id and a user name. The emission fields are non-nullable, while the embarque and
	/// entrega fields are nullable, so they can stay empty until a value is recorded.
	/// </summary>
	public class OrdemDeCarregamentoDeRacaoDTO : DTOBase
	{
		/// <summary>
		/// DebuggerBrowsable Never hides this backing field from debugger variable windows, so only
		/// the Id property shows there; most fields below carry the same attribute.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _Id;

		/// <summary>
		/// Opaque byte array that the setter compares by reference, not by content.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] _TimeStamp;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdGranja;

		/// <summary>
		/// Non-nullable, so until the setter runs it holds default(DateTime), which is
		/// DateTime.MinValue with Kind Unspecified rather than Utc.
		/// </summary>
		private System.DateTime _DataDeEmissao;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _IdUsuarioDeEmissao;

		/// <summary>
		/// A null here means no value has been recorded; the setter keeps null as is rather than
		/// applying SpecifyKind.
		/// </summary>
		private Nullable<DateTime> _DataDeEmbarque;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _IdUsuarioDeEmbarque;

		private Nullable<DateTime> _DataDeEntrega;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _IdUsuarioDeEntrega;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _NomeDoMotorista;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _PlacaDoVeiculo;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _NomeDaGranja;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _NomeDoUsuarioDeEmissao;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _NomeDoUsuarioDeEmbarque;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _NomeDoUsuarioDeEntrega;

		/// <summary>
		/// The three quantity fields are independent. Nothing in this class keeps QuantidadeTotal,
		/// QuantidadePedida and QuantidadeExpedida consistent with each other or with the sum of
		/// the Itens quantities.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal _QuantidadeTotal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _QuantidadePedida;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<decimal> _QuantidadeExpedida;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Nullable<int> _IdPesagem;

		/// <summary>
		/// Starts as null; nothing in this class creates the list, so readers of Itens must handle
		/// null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Item> _Itens;

		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// This guard makes assigning the current Id again a no-op, so no notification
				// fires; every int and Nullable<int> property below works the same way.
				if ((_Id != value))
				{
					this._Id = value;
					NotifyPropertyChanged(PropertyNames.Id);
				}
			}
		}

		public Byte[] TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				// Object.Equals on arrays compares references. A new array with identical bytes
				// counts as a change and notifies, while bytes edited in place inside the existing
				// array never notify.
				if ((Object.Equals(_TimeStamp, value) == false))
				{
					this._TimeStamp = value;
					NotifyPropertyChanged(PropertyNames.TimeStamp);
				}
			}
		}

		public int IdGranja
		{
			get
			{
				return this._IdGranja;
			}
			set
			{
				if ((_IdGranja != value))
				{
					this._IdGranja = value;
					NotifyPropertyChanged(PropertyNames.IdGranja);
				}
			}
		}

		public System.DateTime DataDeEmissao
		{
			get
			{
				return this._DataDeEmissao;
			}
			set
			{
				// DateTime equality compares ticks only and ignores Kind. The same clock time
				// passed in as Local therefore counts as unchanged, and the stored Utc value
				// stays.
				if ((System.DateTime.Equals(_DataDeEmissao, value) == false))
				{
					// SpecifyKind only relabels the value: a Local value of 14:00 is stored as
					// 14:00 Utc with no offset applied, so callers must already pass UTC clock
					// times.
					this._DataDeEmissao = System.DateTime.SpecifyKind(value, DateTimeKind.Utc);
					NotifyPropertyChanged(PropertyNames.DataDeEmissao);
				}
			}
		}

		public int IdUsuarioDeEmissao
		{
			get
			{
				return this._IdUsuarioDeEmissao;
			}
			set
			{
				if ((_IdUsuarioDeEmissao != value))
				{
					this._IdUsuarioDeEmissao = value;
					NotifyPropertyChanged(PropertyNames.IdUsuarioDeEmissao);
				}
			}
		}

		public Nullable<System.DateTime> DataDeEmbarque
		{
			get
			{
				return this._DataDeEmbarque;
			}
			set
			{
				// The static Equals treats two nulls as equal and a null against a value as
				// different. Clearing a set date therefore notifies, while clearing an
				// already-null date does not.
				if ((System.Nullable<System.DateTime>.Equals(_DataDeEmbarque, value) == false))
				{
					// SpecifyKind runs only when HasValue is true, because reading Value on a null
					// Nullable would throw; null is stored as is.
					this._DataDeEmbarque = (value.HasValue == true) ? System.DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
					NotifyPropertyChanged(PropertyNames.DataDeEmbarque);
				}
			}
		}

		public Nullable<int> IdUsuarioDeEmbarque
		{
			get
			{
				return this._IdUsuarioDeEmbarque;
			}
			set
			{
				if ((System.Nullable<int>.Equals(_IdUsuarioDeEmbarque, value) == false))
				{
					this._IdUsuarioDeEmbarque = value;
					NotifyPropertyChanged(PropertyNames.IdUsuarioDeEmbarque);
				}
			}
		}

		public Nullable<System.DateTime> DataDeEntrega
		{
            get
            {
                return this._DataDeEntrega;
            }
            set
            {
                if ((System.Nullable<System.DateTime>.Equals(_DataDeEntrega, value) == false))
                {
                    // Same rule as DataDeEmbarque: a value is relabelled as Utc, and null passes
                    // through.
                    this._DataDeEntrega = (value.HasValue == true) ? System.DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    NotifyPropertyChanged(PropertyNames.DataDeEntrega);
                }
            }
		}

		public Nullable<int> IdUsuarioDeEntrega
        {
            get
            {
                return this._IdUsuarioDeEntrega;
            }
            set
            {
                if ((System.Nullable<int>.Equals(_IdUsuarioDeEntrega, value) == false))
                {
                    this._IdUsuarioDeEntrega = value;
                    NotifyPropertyChanged(PropertyNames.IdUsuarioDeEntrega);
                }
            }
        }

        public string NomeDoMotorista
		{
			get
			{
				return this._NomeDoMotorista;
			}
			set
			{
				// Ordinal comparison is case-sensitive and ignores culture, so changing "abc" to
				// "ABC" notifies. Null and the empty string count as different, so switching
				// between them notifies too; the other string properties follow the same rule.
				if ((String.Equals(_NomeDoMotorista, value, StringComparison.Ordinal) == false))
				{
					this._NomeDoMotorista = value;
					NotifyPropertyChanged(PropertyNames.NomeDoMotorista);
				}
			}
		}

		public string PlacaDoVeiculo
		{
			get
			{
				return this._PlacaDoVeiculo;
			}
			set
			{
				if ((String.Equals(_PlacaDoVeiculo, value, StringComparison.Ordinal) == false))
				{
					this._PlacaDoVeiculo = value;
					NotifyPropertyChanged(PropertyNames.PlacaDoVeiculo);
				}
			}
		}

		public string NomeDaGranja
		{
			get
			{
				return this._NomeDaGranja;
			}
			set
			{
				if ((String.Equals(_NomeDaGranja, value, StringComparison.Ordinal) == false))
				{
					this._NomeDaGranja = value;
					NotifyPropertyChanged(PropertyNames.NomeDaGranja);
				}
			}
		}

		public string NomeDoUsuarioDeEmissao
		{
			get
			{
				return this._NomeDoUsuarioDeEmissao;
			}
			set
			{
				if ((String.Equals(_NomeDoUsuarioDeEmissao, value, StringComparison.Ordinal) == false))
				{
					this._NomeDoUsuarioDeEmissao = value;
					NotifyPropertyChanged(PropertyNames.NomeDoUsuarioDeEmissao);
				}
			}
		}

		public string NomeDoUsuarioDeEmbarque
		{
			get
			{
				return this._NomeDoUsuarioDeEmbarque;
			}
			set
			{
				if ((String.Equals(_NomeDoUsuarioDeEmbarque, value, StringComparison.Ordinal) == false))
				{
					this._NomeDoUsuarioDeEmbarque = value;
					NotifyPropertyChanged(PropertyNames.NomeDoUsuarioDeEmbarque);
				}
			}
		}

		public string NomeDoUsuarioDeEntrega
		{
			get
			{
				return this._NomeDoUsuarioDeEntrega;
			}
			set
			{
				if ((String.Equals(_NomeDoUsuarioDeEntrega, value, StringComparison.Ordinal) == false))
				{
					this._NomeDoUsuarioDeEntrega = value;
					NotifyPropertyChanged(PropertyNames.NomeDoUsuarioDeEntrega);
				}
			}
		}

		public decimal QuantidadeTotal
		{
			get
			{
				return this._QuantidadeTotal;
			}
			set
			{
				// decimal equality compares numeric value and ignores scale. Replacing 1.0m with
				// 1.00m is seen as no change, so the old scale is kept and nothing notifies.
				if ((decimal.Equals(_QuantidadeTotal, value) == false))
				{
					this._QuantidadeTotal = value;
					NotifyPropertyChanged(PropertyNames.QuantidadeTotal);
				}
			}
		}

        public decimal QuantidadePedida
        {
            get
            {
                return this._QuantidadePedida;
            }
            set
            {
                if ((decimal.Equals(_QuantidadePedida, value) == false))
                {
                    this._QuantidadePedida = value;
                    NotifyPropertyChanged(PropertyNames.QuantidadePedida);
                }
            }
        }

        public Nullable<decimal> QuantidadeExpedida
		{
			get
			{
				return this._QuantidadeExpedida;
			}
			set
			{
				// Nullable decimals follow the same value rule, so a null and 0m count as
				// different.
				if ((System.Nullable<decimal>.Equals(_QuantidadeExpedida, value) == false))
				{
					this._QuantidadeExpedida = value;
					NotifyPropertyChanged(PropertyNames.QuantidadeExpedida);
				}
			}
		}

		public Nullable<int> IdPesagem
		{
			get
			{
				return this._IdPesagem;
			}
			set
			{
				if ((System.Nullable<int>.Equals(_IdPesagem, value) == false))
				{
					this._IdPesagem = value;
					NotifyPropertyChanged(PropertyNames.IdPesagem);
				}
			}
		}

		public List<Item> Itens
		{
			get
			{
				return this._Itens;
			}
			set
			{
				// Only replacing the whole list notifies. Add, Remove or edits to items inside the
				// current list pass unnoticed here, and assigning the same list instance again
				// does nothing.
				if ((Object.Equals(_Itens, value) == false))
				{
					this._Itens = value;
					NotifyPropertyChanged(PropertyNames.Itens);
				}
			}
		}

        /// <summary>
        /// One line of the order with its own ids and change notification. Nothing here fills
        /// IdOrdem from the parent's Id or keeps the two in sync, and a parent does not observe
        /// changes made to its items.
        /// </summary>
        public class Item : DTOBase
	    {
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _Id;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _IdOrdem;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _IdItemDePedido;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal _Quantidade;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _IdPedido;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _IdItemDeEstoque;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _NomeDoItem;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Nullable<int> _IdBatelada;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Nullable<int> _NumeroDaCaixa;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string _NumeroDoLacre;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Nullable<decimal> _ValorUnitario;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Nullable<int> _NumeroDaBatelada;

			private System.Nullable<System.DateTime> _DataDeProducao;

			public int Id
			{
				get
				{
					return this._Id;
				}
				set
				{
					if ((_Id != value))
					{
						this._Id = value;
						NotifyPropertyChanged(PropertyNames.Id);
					}
				}
			}

			public int IdOrdem
			{
				get
				{
					return this._IdOrdem;
				}
				set
				{
					if ((_IdOrdem != value))
					{
						this._IdOrdem = value;
						NotifyPropertyChanged(PropertyNames.IdOrdem);
					}
				}
			}

			public int IdItemDePedido
			{
				get
				{
					return this._IdItemDePedido;
				}
				set
				{
					if ((_IdItemDePedido != value))
					{
						this._IdItemDePedido = value;
						NotifyPropertyChanged(PropertyNames.IdItemDePedido);
					}
				}
			}

			/// <summary>
			/// Same decimal rule as the order quantities: a value that differs only in scale is
			/// ignored.
			/// </summary>
			public decimal Quantidade
			{
				get
				{
					return this._Quantidade;
				}
				set
				{
					if ((decimal.Equals(_Quantidade, value) == false))
					{
						this._Quantidade = value;
						NotifyPropertyChanged(PropertyNames.Quantidade);
					}
				}
			}

			public int IdPedido
			{
				get
				{
					return this._IdPedido;
				}
				set
				{
					if ((_IdPedido != value))
					{
						this._IdPedido = value;
						NotifyPropertyChanged(PropertyNames.IdPedido);
					}
				}
			}

			public int IdItemDeEstoque
			{
				get
				{
					return this._IdItemDeEstoque;
				}
				set
				{
					if ((_IdItemDeEstoque != value))
					{
						this._IdItemDeEstoque = value;
						NotifyPropertyChanged(PropertyNames.IdItemDeEstoque);
					}
				}
			}

			public string NomeDoItem
			{
				get
				{
					return this._NomeDoItem;
				}
				set
				{
					if ((String.Equals(_NomeDoItem, value, StringComparison.Ordinal) == false))
					{
						this._NomeDoItem = value;
						NotifyPropertyChanged(PropertyNames.NomeDoItem);
					}
				}
			}

			public Nullable<int> IdBatelada
			{
				get
				{
					return this._IdBatelada;
				}
				set
				{
					if ((System.Nullable<int>.Equals(_IdBatelada, value) == false))
					{
						this._IdBatelada = value;
						NotifyPropertyChanged(PropertyNames.IdBatelada);
					}
				}
			}

			public Nullable<int> NumeroDaCaixa
			{
				get
				{
					return this._NumeroDaCaixa;
				}
				set
				{
					if ((System.Nullable<int>.Equals(_NumeroDaCaixa, value) == false))
					{
						this._NumeroDaCaixa = value;
						NotifyPropertyChanged(PropertyNames.NumeroDaCaixa);
					}
				}
			}

			public string NumeroDoLacre
			{
				get
				{
					return this._NumeroDoLacre;
				}
				set
				{
					if ((String.Equals(_NumeroDoLacre, value, StringComparison.Ordinal) == false))
					{
						this._NumeroDoLacre = value;
						NotifyPropertyChanged(PropertyNames.NumeroDoLacre);
					}
				}
			}

			public Nullable<decimal> ValorUnitario
			{
				get
				{
					return this._ValorUnitario;
				}
				set
				{
					if ((System.Nullable<decimal>.Equals(_ValorUnitario, value) == false))
					{
						this._ValorUnitario = value;
						NotifyPropertyChanged(PropertyNames.ValorUnitario);
					}
				}
			}

			public Nullable<int> NumeroDaBatelada
			{
				get
				{
					return this._NumeroDaBatelada;
				}
				set
				{
					if ((System.Nullable<int>.Equals(_NumeroDaBatelada, value) == false))
					{
						this._NumeroDaBatelada = value;
						// NumeroDoLote is computed partly from this value and has no setter, so
						// this setter raises its notification first, then the property's own.
						NotifyPropertyChanged(PropertyNames.NumeroDoLote);
						NotifyPropertyChanged(PropertyNames.NumeroDaBatelada);
					}
				}
			}

			public System.Nullable<System.DateTime> DataDeProducao
			{
				get
				{
					return this._DataDeProducao;
				}
				set
				{
					if ((System.Nullable<System.DateTime>.Equals(_DataDeProducao, value) == false))
					{
						this._DataDeProducao = (value.HasValue == true) ? System.DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
						// A change of production date also changes the computed lot number, so
						// NumeroDoLote is notified here as well, before DataDeProducao.
						NotifyPropertyChanged(PropertyNames.NumeroDoLote);
						NotifyPropertyChanged(PropertyNames.DataDeProducao);
					}
				}
			}

            /// <summary>
            /// Computed on every read and never stored. Its notifications come only from the
            /// NumeroDaBatelada and DataDeProducao setters, so any new input to this value needs
            /// the same extra notify call.
            /// </summary>
            public string NumeroDoLote
            {
                get
                {
                    // The result is null unless both inputs have values. Otherwise it is the
                    // production date as eight digits (year, month, day), a hyphen, and then
                    // NumeroDaBatelada padded to at least two digits: batelada 7 gives a suffix of
                    // "-07", and 123 gives "-123". The Utc label has no effect on the date digits.
                    return (DataDeProducao.HasValue == true) && (NumeroDaBatelada.HasValue == true) ? $"{DataDeProducao:yyyyMMdd}-{NumeroDaBatelada:00}" : null;
                }
            }
        }
	}
}
