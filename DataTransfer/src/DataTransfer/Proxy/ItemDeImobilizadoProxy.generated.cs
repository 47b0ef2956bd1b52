using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Constants;

namespace DataTransfer.Proxy
{
	/// <summary>
	/// The contract and member names are single letters, so the wire format depends on these Name
	/// values and not on the property names. Renaming a property is safe for serialization, but
	/// changing a Name or reusing a letter breaks payloads exchanged with the other side.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC008", Namespace = "")]
	public class ItemDeImobilizadoProxy: global::DataTransfer.DTO.DTOBase
	{
		/// <summary>
		/// Hidden from the debugger view so only the properties show. Fields must be written
		/// through the properties, or no change notice is raised.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int id;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> idItemPrincipal;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int idCategoria;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> idFazenda;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string descricao;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string marca;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string modelo;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string codigoDeFrota;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string placa;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string unidadeDeTrabalho;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool consomeCombustivel;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string tipoDeUso;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool ativo;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string nomeDaCategoria;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> idUnidadeDeNegocio;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string nomeDaUnidadeDeNegocio;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<decimal> horimetroOdometroAtual;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> codigoNuntec;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string tipoDeContratacao;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> idProprietario;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<global::System.DateTime> dataDeEntrada;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> numeroNotaFiscalDeEntrada;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string serieNotaFiscalDeEntrada;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<global::System.DateTime> dataDeSaida;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private global::System.Nullable<int> numeroNotaFiscalDeSaida;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string serieNotaFiscalDeSaida;
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int idEmpresa;

		/// <summary>
		/// Because of EmitDefaultValue = false, an Id of 0 is left out of the payload and reads
		/// back as 0. The same applies to every member below: false booleans, zero ints and null
		/// values are not written.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
		public int Id
		{
			get
			{
				return this.id;
			}
			set
			{
				var self = this;
				// The notice only fires on a real change, so assigning the current value is
				// silent. Every setter in this class follows the same
				// guard-then-assign-then-notify order, so handlers always observe the new value.
				if (this.id != value)
				{
					this.id = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
		public global::System.Nullable<int> IdItemPrincipal
		{
			get
			{
				return this.idItemPrincipal;
			}
			set
			{
				var self = this;
				// Nullable.Equals treats two nulls as equal and a null as different from any
				// value. Changing from null to 0 raises a notice, while null to null does not.
				if (!global::System.Nullable.Equals(this.idItemPrincipal, value))
				{
					this.idItemPrincipal = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemPrincipal);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
		public int IdCategoria
		{
			get
			{
				return this.idCategoria;
			}
			set
			{
				var self = this;
				if (this.idCategoria != value)
				{
					this.idCategoria = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdCategoria);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
		public global::System.Nullable<int> IdFazenda
		{
			get
			{
				return this.idFazenda;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.idFazenda, value))
				{
					this.idFazenda = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdFazenda);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
		public string Descricao
		{
			get
			{
				return this.descricao;
			}
			set
			{
				var self = this;
				// Comparison is ordinal, so a case-only edit such as "trator" to "Trator" counts
				// as a change and raises both notices. Assigning null over null raises nothing.
				if (!string.Equals(this.descricao, value, global::System.StringComparison.Ordinal))
				{
					this.descricao = value;
					// The combined label is notified before the field's own notice. When a
					// Descricao handler runs, the label already reflects the new description.
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
		public string Marca
		{
			get
			{
				return this.marca;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.marca, value, global::System.StringComparison.Ordinal))
				{
					this.marca = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Marca);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "G", EmitDefaultValue = false)]
		public string Modelo
		{
			get
			{
				return this.modelo;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.modelo, value, global::System.StringComparison.Ordinal))
				{
					this.modelo = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Modelo);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "H", EmitDefaultValue = false)]
		public string CodigoDeFrota
		{
			get
			{
				return this.codigoDeFrota;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.codigoDeFrota, value, global::System.StringComparison.Ordinal))
				{
					this.codigoDeFrota = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDeFrota);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "I", EmitDefaultValue = false)]
		public string Placa
		{
			get
			{
				return this.placa;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.placa, value, global::System.StringComparison.Ordinal))
				{
					this.placa = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Placa);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "J", EmitDefaultValue = false)]
		public string UnidadeDeTrabalho
		{
			get
			{
				return this.unidadeDeTrabalho;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.unidadeDeTrabalho, value, global::System.StringComparison.Ordinal))
				{
					this.unidadeDeTrabalho = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.UnidadeDeTrabalho);
				}
			}
		}

		/// <summary>
		/// Since false is the default and is not emitted, a payload without this member
		/// deserializes as false.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "K", EmitDefaultValue = false)]
		public bool ConsomeCombustivel
		{
			get
			{
				return this.consomeCombustivel;
			}
			set
			{
				var self = this;
				if (this.consomeCombustivel != value)
				{
					this.consomeCombustivel = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.ConsomeCombustivel);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "L", EmitDefaultValue = false)]
		public string TipoDeUso
		{
			get
			{
				return this.tipoDeUso;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.tipoDeUso, value, global::System.StringComparison.Ordinal))
				{
					this.tipoDeUso = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeUso);
				}
			}
		}

		/// <summary>
		/// An inactive item (false) is omitted from the payload on serialization. A reader missing
		/// this member therefore sees Ativo as false, not true.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "M", EmitDefaultValue = false)]
		public bool Ativo
		{
			get
			{
				return this.ativo;
			}
			set
			{
				var self = this;
				if (this.ativo != value)
				{
					this.ativo = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.Ativo);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "N", EmitDefaultValue = false)]
		public string NomeDaCategoria
		{
			get
			{
				return this.nomeDaCategoria;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.nomeDaCategoria, value, global::System.StringComparison.Ordinal))
				{
					this.nomeDaCategoria = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaCategoria);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "O", EmitDefaultValue = false)]
		public global::System.Nullable<int> IdUnidadeDeNegocio
		{
			get
			{
				return this.idUnidadeDeNegocio;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.idUnidadeDeNegocio, value))
				{
					this.idUnidadeDeNegocio = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "P", EmitDefaultValue = false)]
		public string NomeDaUnidadeDeNegocio
		{
			get
			{
				return this.nomeDaUnidadeDeNegocio;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.nomeDaUnidadeDeNegocio, value, global::System.StringComparison.Ordinal))
				{
					this.nomeDaUnidadeDeNegocio = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaUnidadeDeNegocio);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Q", EmitDefaultValue = false)]
		public global::System.Nullable<decimal> HorimetroOdometroAtual
		{
			get
			{
				return this.horimetroOdometroAtual;
			}
			set
			{
				var self = this;
				// Decimal equality ignores scale, so changing 10.0 to 10.00 is not treated as a
				// change and raises no notice.
				if (!global::System.Nullable.Equals(this.horimetroOdometroAtual, value))
				{
					this.horimetroOdometroAtual = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.HorimetroOdometroAtual);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "R", EmitDefaultValue = false)]
		public global::System.Nullable<int> CodigoNuntec
		{
			get
			{
				return this.codigoNuntec;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.codigoNuntec, value))
				{
					this.codigoNuntec = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoNuntec);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "S", EmitDefaultValue = false)]
		public string TipoDeContratacao
		{
			get
			{
				return this.tipoDeContratacao;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.tipoDeContratacao, value, global::System.StringComparison.Ordinal))
				{
					this.tipoDeContratacao = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeContratacao);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "T", EmitDefaultValue = false)]
		public global::System.Nullable<int> IdProprietario
		{
			get
			{
				return this.idProprietario;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.idProprietario, value))
				{
					this.idProprietario = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdProprietario);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "U", EmitDefaultValue = false)]
		public global::System.Nullable<global::System.DateTime> DataDeEntrada
		{
			get
			{
				return this.dataDeEntrada;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.dataDeEntrada, value))
				{
					this.dataDeEntrada = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeEntrada);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "V", EmitDefaultValue = false)]
		public global::System.Nullable<int> NumeroNotaFiscalDeEntrada
		{
			get
			{
				return this.numeroNotaFiscalDeEntrada;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.numeroNotaFiscalDeEntrada, value))
				{
					this.numeroNotaFiscalDeEntrada = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalDeEntrada);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "W", EmitDefaultValue = false)]
		public string SerieNotaFiscalDeEntrada
		{
			get
			{
				return this.serieNotaFiscalDeEntrada;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.serieNotaFiscalDeEntrada, value, global::System.StringComparison.Ordinal))
				{
					this.serieNotaFiscalDeEntrada = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.SerieNotaFiscalDeEntrada);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "X", EmitDefaultValue = false)]
		public global::System.Nullable<global::System.DateTime> DataDeSaida
		{
			get
			{
				return this.dataDeSaida;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.dataDeSaida, value))
				{
					this.dataDeSaida = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeSaida);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Y", EmitDefaultValue = false)]
		public global::System.Nullable<int> NumeroNotaFiscalDeSaida
		{
			get
			{
				return this.numeroNotaFiscalDeSaida;
			}
			set
			{
				var self = this;
				if (!global::System.Nullable.Equals(this.numeroNotaFiscalDeSaida, value))
				{
					this.numeroNotaFiscalDeSaida = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalDeSaida);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Z", EmitDefaultValue = false)]
		public string SerieNotaFiscalDeSaida
		{
			get
			{
				return this.serieNotaFiscalDeSaida;
			}
			set
			{
				var self = this;
				if (!string.Equals(this.serieNotaFiscalDeSaida, value, global::System.StringComparison.Ordinal))
				{
					this.serieNotaFiscalDeSaida = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.SerieNotaFiscalDeSaida);
				}
			}
		}

		/// <summary>
		/// IdEmpresa is excluded from the data contract, so it never crosses the wire. After
		/// deserialization it stays 0 until the receiving side assigns it, and that assignment
		/// raises PropertyChangedEventArgsCache.IdEmpresa.
		/// </summary>
		[global::System.Runtime.Serialization.IgnoreDataMember]
		public int IdEmpresa
		{
			get
			{
				return this.idEmpresa;
			}
			set
			{
				var self = this;
				if (this.idEmpresa != value)
				{
					this.idEmpresa = value;
					self.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
				}
			}
		}

		/// <summary>
		/// This label is computed on every read and has no setter. Its change notice is raised by
		/// the Descricao, Marca, Modelo and CodigoDeFrota setters, so a new input to the label must
		/// raise PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo in its own setter too.
		/// </summary>
		public string CodigoDescricaoMarcaModelo
		{
			get
			{
				// Descricao has no null fallback, so a null description contributes nothing but
				// the label still starts with a space. Example: Descricao "Trator", Marca "X",
				// Modelo "Y", CodigoDeFrota "12" gives "Trator X Y (12)". With Marca and Modelo
				// null and CodigoDeFrota "12" it gives "Trator   (12)", with the separating spaces
				// kept. With only CodigoDeFrota null it gives "Trator X Y".
				return Descricao + " " +
					(Marca ?? string.Empty) + " " +
					(Modelo ?? string.Empty) +
					(CodigoDeFrota == null ?
						string.Empty : " (" + CodigoDeFrota + ")");
			}
		}
	}
}
