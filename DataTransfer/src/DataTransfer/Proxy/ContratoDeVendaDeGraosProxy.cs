/*
 * Holds contract fields for data binding and raises INotifyPropertyChanged notifications. Each
 * settable property compares the new value with its field and returns early when nothing changed,
 * so a no-op set raises nothing. Setters also announce the computed properties that read them.
 * SaldoAEntregar is derived from the three volumes, while Descricao and DescricaoSimplificada
 * build text from the numbers, the year and the volumes. Event argument objects are built once per
 * property and reused for every notification.
 */
using System;
using System.Diagnostics;
using Constants;
namespace DataTransfer.Proxy
{
	public class ContratoDeVendaDeGraosProxy : global::System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// The field: target applies NonSerialized to the event's generated backing field, so
		/// formatters that honour the attribute do not capture subscribers.
		/// </summary>
		[field: NonSerialized]
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		[DebuggerNonUserCode]
		protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			// The delegate is copied to a local before the null check, so an unsubscribe on
			// another thread between the check and the call cannot leave the call with null.
			global::System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, eventArgs);
		}

		/// <summary>
		/// One shared PropertyChangedEventArgs per property, so notifications allocate nothing.
		/// Each nameof refers to the cache field itself, whose name matches its property, so
		/// renaming a property without its field here would announce the wrong name.
		/// </summary>
		private static class PropertyChangedEventArgsCache
		{
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs IdContrato = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContrato));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs Numero = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Numero));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs NumeroDoContratoDoCliente = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NumeroDoContratoDoCliente));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs IdAnoAgricola = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdAnoAgricola));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs AnoFormatado = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(AnoFormatado));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs LocalDeEntrega = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(LocalDeEntrega));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs VolumeNegociado = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(VolumeNegociado));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs VolumeEntregue = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(VolumeEntregue));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs VolumeEmTransito = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(VolumeEmTransito));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs SaldoAEntregar = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(SaldoAEntregar));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs Descricao = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Descricao));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs DescricaoSimplificada = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(DescricaoSimplificada));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs PrecoDeVenda = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(PrecoDeVenda));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs IdEmpresa = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdEmpresa));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs IdItemDeEstoque = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdItemDeEstoque));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs IdCliente = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdCliente));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs NomeDaEmpresa = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDaEmpresa));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs NomeDoCliente = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDoCliente));
			public static readonly global::System.ComponentModel.PropertyChangedEventArgs Situacao = new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Situacao));
		}

        /// <summary>
        /// Hides the backing field from debugger windows so only the property shows; the same
        /// attribute sits on each field below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int idContrato;
		/// <summary>
		/// Pattern shared by the int properties: an equal value returns without raising, otherwise
		/// the field is stored and then the name is announced.
		/// </summary>
		public int IdContrato {
			get { return this.idContrato; }
			set {
				if (this.idContrato == value)
					return;
				this.idContrato = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContrato);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string numero;
		public string Numero {
			get { return this.numero; }
			set {
				// Ordinal comparison treats values that differ only in case as changed, and null
				// equals null, so setting null twice raises only once.
				if (string.Equals(this.numero, value, global::System.StringComparison.Ordinal))
					return;
				this.numero = value;
				// Both descriptions print Numero, so they are announced too, before Numero itself;
				// a listener sees the derived properties change first.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoSimplificada);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Numero);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string numeroDoContratoDoCliente;
		public string NumeroDoContratoDoCliente {
			get { return this.numeroDoContratoDoCliente; }
			set {
				if (string.Equals(this.numeroDoContratoDoCliente, value, global::System.StringComparison.Ordinal))
					return;
				this.numeroDoContratoDoCliente = value;
				// Same dependency as Numero: both descriptions include this number.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoSimplificada);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoContratoDoCliente);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int idAnoAgricola;
		public int IdAnoAgricola {
			get { return this.idAnoAgricola; }
			set {
				if (this.idAnoAgricola == value)
					return;
				this.idAnoAgricola = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string anoFormatado;
		public string AnoFormatado {
			get { return this.anoFormatado; }
			set {
				if (string.Equals(this.anoFormatado, value, global::System.StringComparison.Ordinal))
					return;
				this.anoFormatado = value;
				// Only Descricao prints the year, so DescricaoSimplificada is not announced.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.AnoFormatado);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string localDeEntrega;
		public string LocalDeEntrega {
			get { return this.localDeEntrega; }
			set {
				if (string.Equals(this.localDeEntrega, value, global::System.StringComparison.Ordinal))
					return;
				this.localDeEntrega = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.LocalDeEntrega);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int volumeNegociado;
		public int VolumeNegociado {
			get { return this.volumeNegociado; }
			set {
				if (this.volumeNegociado == value)
					return;
				this.volumeNegociado = value;
				// The negotiated volume feeds the balance, Descricao and DescricaoSimplificada, so
				// all three are announced.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.SaldoAEntregar);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoSimplificada);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.VolumeNegociado);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int volumeEntregue;
		public int VolumeEntregue {
			get { return this.volumeEntregue; }
			set {
				if (this.volumeEntregue == value)
					return;
				this.volumeEntregue = value;
				// DescricaoSimplificada prints only the negotiated volume, so a change in
				// delivered volume leaves it out.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.SaldoAEntregar);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.VolumeEntregue);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int volumeEmTransito;
		public int VolumeEmTransito {
			get { return this.volumeEmTransito; }
			set {
				if (this.volumeEmTransito == value)
					return;
				this.volumeEmTransito = value;
				// Same set of dependents as VolumeEntregue.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.SaldoAEntregar);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.VolumeEmTransito);
			}
		}

		/// <summary>
		/// Computed on every read, with no field or setter: negotiated 10000, delivered 6000 and in
		/// transit 1500 give 2500. Nothing clamps the result, so it is negative when delivered plus
		/// in transit exceeds the negotiated volume.
		/// </summary>
		public int SaldoAEntregar {
			get {
				return this.VolumeNegociado - this.VolumeEntregue - this.VolumeEmTransito;
			}
		}

		public string Descricao {
			get {
				// Joins Numero and NumeroDoContratoDoCliente with two spaces, and Trim drops the
				// leading spaces when Numero is empty: Numero null with client number X9 gives
				// "X9", and both set gives "123  X9".
				string numero = string.Empty;
 
				if (!string.IsNullOrEmpty(this.Numero))
					numero += this.Numero;
 
				if (!string.IsNullOrEmpty(this.NumeroDoContratoDoCliente))
					numero = numero + "  " + this.NumeroDoContratoDoCliente;
 
				numero = numero.Trim();
 
				// The #,##0 format groups thousands and drops decimals with the current culture's
				// separators, so 12500 prints as 12,500 or 12.500 depending on culture; a null
				// AnoFormatado prints as empty text.
				return string.Format("Contrato {0} - Safra {1} - Total: {2:#,##0} Kg, Saldo a entregar: {3:#,##0} Kg", 
					numero,
					this.AnoFormatado,
					this.VolumeNegociado,
					this.SaldoAEntregar);
			}
		}

		public string DescricaoSimplificada {
			get {
				// Same number joining as Descricao, followed only by the negotiated volume.
				string numero = string.Empty;
 
				if (!string.IsNullOrEmpty(this.Numero))
					numero += this.Numero;
 
				if (!string.IsNullOrEmpty(this.NumeroDoContratoDoCliente))
					numero = numero + "  " + this.NumeroDoContratoDoCliente;
 
				numero = numero.Trim();
 
				return string.Format("{0} ({1:#,##0} Kg)",
					numero, 
					VolumeNegociado);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		decimal precoDeVenda;
		public decimal PrecoDeVenda {
			get { return this.precoDeVenda; }
			set {
				// decimal.Equals compares numeric value, so assigning 1.00m over 1.0m returns
				// early and the stored scale stays 1.0m.
				if (decimal.Equals(this.precoDeVenda, value))
					return;
				this.precoDeVenda = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.PrecoDeVenda);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int idEmpresa;
		/// <summary>
		/// No computed property reads this value, so only its own name is announced; the same holds
		/// for the remaining properties.
		/// </summary>
		public int IdEmpresa {
			get { return this.idEmpresa; }
			set {
				if (this.idEmpresa == value)
					return;
				this.idEmpresa = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int idItemDeEstoque;
		public int IdItemDeEstoque {
			get { return this.idItemDeEstoque; }
			set {
				if (this.idItemDeEstoque == value)
					return;
				this.idItemDeEstoque = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int idCliente;
		public int IdCliente {
			get { return this.idCliente; }
			set {
				if (this.idCliente == value)
					return;
				this.idCliente = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCliente);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string nomeDaEmpresa;
		public string NomeDaEmpresa {
			get { return this.nomeDaEmpresa; }
			set {
				if (string.Equals(this.nomeDaEmpresa, value, global::System.StringComparison.Ordinal))
					return;
				this.nomeDaEmpresa = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string nomeDoCliente;
		public string NomeDoCliente {
			get { return this.nomeDoCliente; }
			set {
				if (string.Equals(this.nomeDoCliente, value, global::System.StringComparison.Ordinal))
					return;
				this.nomeDoCliente = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoCliente);
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string situacao;
		public string Situacao {
			get { return this.situacao; }
			set {
				if (string.Equals(this.situacao, value, global::System.StringComparison.Ordinal))
					return;
				this.situacao = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Situacao);
			}
		}

	}
}
