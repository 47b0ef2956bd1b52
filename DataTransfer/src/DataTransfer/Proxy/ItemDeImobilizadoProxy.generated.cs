/*
 * A serializable data-transfer object that holds one item's values in private fields. It exposes
 * them through properties that go on the wire under single-letter member names inside a contract
 * called "DC008". Each setter compares the incoming value with the stored one and, only on a real
 * change, stores it and then calls the inherited OnPropertyChanged with a shared instance from
 * PropertyChangedEventArgsCache. IdEmpresa is kept out of the contract. CodigoDescricaoMarcaModelo
 * is a read-only label built from four other properties, and the setters of those four raise its
 * change notice.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Constants;

namespace DataTransfer.Proxy
{
	/// <summary>
	/// Peers match the contract by this Name and the empty Namespace, not by the class name, so
	/// renaming the class is harmless but changing either value breaks the match with the other
	/// side. Properties without DataMember (IdEmpresa, CodigoDescricaoMarcaModelo) are not
	/// serialized.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC008", Namespace = "")]
	public class ItemDeImobilizadoProxy: global::DataTransfer.DTO.DTOBase
	{
		/// <summary>
		/// Every backing field is hidden from the debugger, so each value shows once in watch
		/// windows, under its property.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int id;
		/// <summary>
		/// Nullable ids use null for "not set". Plain int ids such as idCategoria cannot express
		/// that and start at 0.
		/// </summary>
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
		/// With EmitDefaultValue = false a zero Id is left out of the payload, and the reader then
		/// keeps the field's default of 0, so the value survives the round trip. No Order is given,
		/// so the serializer sorts members by name and the letters A to Z keep declaration order on
		/// the wire.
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
				// The guard keeps handlers from firing when a caller assigns the value already
				// held. Setting Id to 5 twice raises one notice.
				if (this.id != value)
				{
					this.id = value;
					// The field is written before the notice, so a handler that reads Id sees the
					// new value. The event args come from a shared cache instead of being created
					// in the setter.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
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
				// Nullable.Equals treats two nulls as equal and null against 5 as different, so
				// assigning null to an already-null value raises nothing.
				if (!global::System.Nullable.Equals(this.idItemPrincipal, value))
				{
					this.idItemPrincipal = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemPrincipal);
				}
			}
		}

		/// <summary>
		/// Unlike the nullable ids, a zero IdCategoria is treated as a default and is omitted when
		/// serialized.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
		public int IdCategoria
		{
			get
			{
				return this.idCategoria;
			}
			set
			{
				if (this.idCategoria != value)
				{
					this.idCategoria = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCategoria);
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
				if (!global::System.Nullable.Equals(this.idFazenda, value))
				{
					this.idFazenda = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFazenda);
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
				// Ordinal comparison is case- and culture-sensitive: "abc" to "ABC" counts as a
				// change, and so does null to "", because the two are not equal.
				if (!string.Equals(this.descricao, value, global::System.StringComparison.Ordinal))
				{
					this.descricao = value;
					// The label notice goes out before the Descricao notice. Both fire after the
					// field is stored, so either handler reads the updated label.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Descricao);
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
				if (!string.Equals(this.marca, value, global::System.StringComparison.Ordinal))
				{
					this.marca = value;
					// Marca feeds the label, so its setter raises the label notice as well as its
					// own.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Marca);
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
				if (!string.Equals(this.modelo, value, global::System.StringComparison.Ordinal))
				{
					this.modelo = value;
					// Modelo is a label input as well and follows the same two-notice order.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Modelo);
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
				if (!string.Equals(this.codigoDeFrota, value, global::System.StringComparison.Ordinal))
				{
					this.codigoDeFrota = value;
					// CodigoDeFrota is the fourth label input, so this setter also raises the
					// label notice first.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDescricaoMarcaModelo);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDeFrota);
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
				if (!string.Equals(this.placa, value, global::System.StringComparison.Ordinal))
				{
					this.placa = value;
					// Placa is not part of the label, so only its own notice is raised.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Placa);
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
				if (!string.Equals(this.unidadeDeTrabalho, value, global::System.StringComparison.Ordinal))
				{
					this.unidadeDeTrabalho = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.UnidadeDeTrabalho);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "K", EmitDefaultValue = false)]
		public bool ConsomeCombustivel
		{
			get
			{
				return this.consomeCombustivel;
			}
			set
			{
				// A bool is omitted from the payload when false, and it reads back as false.
				if (this.consomeCombustivel != value)
				{
					this.consomeCombustivel = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ConsomeCombustivel);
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
				if (!string.Equals(this.tipoDeUso, value, global::System.StringComparison.Ordinal))
				{
					this.tipoDeUso = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeUso);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "M", EmitDefaultValue = false)]
		public bool Ativo
		{
			get
			{
				return this.ativo;
			}
			set
			{
				if (this.ativo != value)
				{
					this.ativo = value;
					// Because of EmitDefaultValue = false, an item with Ativo false carries no "M"
					// member, and the receiver still gets false from the field's default.
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Ativo);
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
				if (!string.Equals(this.nomeDaCategoria, value, global::System.StringComparison.Ordinal))
				{
					this.nomeDaCategoria = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaCategoria);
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
				if (!global::System.Nullable.Equals(this.idUnidadeDeNegocio, value))
				{
					this.idUnidadeDeNegocio = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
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
				if (!string.Equals(this.nomeDaUnidadeDeNegocio, value, global::System.StringComparison.Ordinal))
				{
					this.nomeDaUnidadeDeNegocio = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaUnidadeDeNegocio);
				}
			}
		}

		/// <summary>
		/// For a nullable decimal the default is null, not zero, so 0m is still written and only
		/// null is left out.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name = "Q", EmitDefaultValue = false)]
		public global::System.Nullable<decimal> HorimetroOdometroAtual
		{
			get
			{
				return this.horimetroOdometroAtual;
			}
			set
			{
				if (!global::System.Nullable.Equals(this.horimetroOdometroAtual, value))
				{
					this.horimetroOdometroAtual = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.HorimetroOdometroAtual);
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
				// Same null-aware comparison as the other nullable ints: a change between null and
				// a number raises the notice.
				if (!global::System.Nullable.Equals(this.codigoNuntec, value))
				{
					this.codigoNuntec = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoNuntec);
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
				if (!string.Equals(this.tipoDeContratacao, value, global::System.StringComparison.Ordinal))
				{
					this.tipoDeContratacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeContratacao);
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
				if (!global::System.Nullable.Equals(this.idProprietario, value))
				{
					this.idProprietario = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdProprietario);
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
				// Nullable.Equals on DateTime compares the wrapped values, so two equal dates
				// count as unchanged.
				if (!global::System.Nullable.Equals(this.dataDeEntrada, value))
				{
					this.dataDeEntrada = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeEntrada);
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
				// The entry invoice number and series (V and W) are separate properties and raise
				// separate notices. Setting both raises two.
				if (!global::System.Nullable.Equals(this.numeroNotaFiscalDeEntrada, value))
				{
					this.numeroNotaFiscalDeEntrada = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalDeEntrada);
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
				if (!string.Equals(this.serieNotaFiscalDeEntrada, value, global::System.StringComparison.Ordinal))
				{
					this.serieNotaFiscalDeEntrada = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.SerieNotaFiscalDeEntrada);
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
				// DataDeSaida may stay null while DataDeEntrada is set, because neither setter
				// checks the other.
				if (!global::System.Nullable.Equals(this.dataDeSaida, value))
				{
					this.dataDeSaida = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeSaida);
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
				if (!global::System.Nullable.Equals(this.numeroNotaFiscalDeSaida, value))
				{
					this.numeroNotaFiscalDeSaida = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroNotaFiscalDeSaida);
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
				// Z is the last single-letter member name in use, and the ordinal comparison here
				// matches the other string setters.
				if (!string.Equals(this.serieNotaFiscalDeSaida, value, global::System.StringComparison.Ordinal))
				{
					this.serieNotaFiscalDeSaida = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.SerieNotaFiscalDeSaida);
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
				if (this.idEmpresa != value)
				{
					this.idEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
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
			// The label is rebuilt on every read and, lacking DataMember, is never serialized. The
			// receiver recomputes it from the four transferred inputs.
			get
			{
				// Example: Descricao "Trator", Marca null, Modelo "X", CodigoDeFrota "F1" gives
				// "Trator  X (F1)", with two spaces because the null Marca becomes empty between
				// the fixed separators. A null Descricao concatenates as empty and leaves a
				// leading space. An empty CodigoDeFrota is not null, so it still appends " ()".
				return Descricao + " " +
					(Marca ?? string.Empty) + " " +
					(Modelo ?? string.Empty) +
					(CodigoDeFrota == null ?
						string.Empty : " (" + CodigoDeFrota + ")");
			}
		}
	}
}
