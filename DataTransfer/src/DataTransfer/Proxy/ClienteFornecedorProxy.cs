/*
 * Holds one client or supplier record as a data-transfer object that raises PropertyChanged
 * whenever a setter stores a value different from the current one. Each property writes its
 * private backing field and then calls RaisePropertyChanged with a member of
 * PropertyChangedEventArgsCache, so an assignment that changes nothing raises nothing. Setting
 * CpfCnpj also recomputes CpfCnpjFormatado through Infra.Service.FormatadorDeCnpjCpf, and that is
 * the only place in the class that assigns the formatted value. Most properties are data contract
 * members under one-letter wire names, while IsCliente and IsAtivo are kept out of serialization.
 */
#pragma warning disable 1591

namespace DataTransfer.Proxy
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The contract name and empty namespace set the type's identity in serialized data, so a peer
	/// exchanging this type must use the same name "DC218" and namespace; changing either one
	/// breaks that exchange.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute(Name="DC218", Namespace="")]
	public class ClienteFornecedorProxy : INotifyPropertyChanged
	{
    
		/// <summary>
		/// Backing field for CpfCnpj. It breaks the underscore naming of the other fields but is
		/// used the same way, and its setter is the one that also drives CpfCnpjFormatado.
		/// </summary>
		private string cpfCnpj;
    
		/// <summary>
		/// Nothing is initialized here, so a new instance starts with null strings, a zero Id, null
		/// account ids and false flags. DataContractSerializer does not run constructors when it
		/// deserializes, so any setup added here would be skipped for received objects.
		/// </summary>
		public ClienteFornecedorProxy()
		{
		}

		#region PropertyChanged;
		/// <summary>
		/// NonSerialized on the backing field keeps subscribed handlers out of formatter-based
		/// serialization, so a deserialized copy starts with no listeners.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[field: System.NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		protected void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
		{
			// The delegate is copied to a local first, so a handler removed on another thread
			// between the null check and the call cannot cause a NullReferenceException.
			var propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, eventArgs);
			}
		}
		#endregion

		/// <summary>
		/// Backing fields are hidden from the debugger's variable views, so inspect the public
		/// properties instead.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private int _Id;
    	
		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private byte[] _TimeStamp;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Nome;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeFantasia;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _CpfCnpjFormatado;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _SiglaDaUnidadeDaFederacao;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Nullable<int> _IdContaContabilCliente;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Nullable<int> _IdContaContabilFornecedor;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeDoMunicipio;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Telefone;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Email;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _Situacao;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeContaContabilCliente;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeContaContabilFornecedor;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _CodigoDoBanco;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeDoBanco;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _CodigoDaAgencia;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NomeDaAgencia;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _NumeroDaConta;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private string _TipoDeConta;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsCliente;

		[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool _IsAtivo;

		/// <summary>
		/// With EmitDefaultValue=false, default values are left out of the serialized form. An Id
		/// of 0 is not written, and the receiver keeps its own default of 0. Null strings and null
		/// account ids below are omitted the same way.
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Assigning the current Id again returns quietly, so only a real change notifies
				// listeners.
				if ((this._Id != value))
				{
					this._Id = value;
					// The args object handed to listeners is the cached
					// PropertyChangedEventArgsCache member, not one built here, so the property
					// name they see is whatever that member carries.
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
		public byte[] TimeStamp
		{
			get
			{
				return this._TimeStamp;
			}
			set
			{
				// object.Equals on two arrays compares references. A new byte array with identical
				// contents still counts as a change and raises the event, while assigning the same
				// array instance again does not.
				if ((object.Equals(this._TimeStamp, value) != true))
				{
					this._TimeStamp = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="C", EmitDefaultValue=false)]
		public string Nome
		{
			get
			{
				return this._Nome;
			}
			set
			{
				// The ordinal comparison is case-sensitive and ignores culture. Changing "Ana" to
				// "ANA" raises the event, while assigning null over null does not.
				if ((global::System.String.Equals(this._Nome, value, global::System.StringComparison.Ordinal) != true))
				{
					this._Nome = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Nome);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="D", EmitDefaultValue=false)]
		public string NomeFantasia
		{
			get
			{
				return this._NomeFantasia;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeFantasia, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeFantasia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeFantasia);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="E", EmitDefaultValue=false)]
		public string CpfCnpj
		{
			get
			{
				return this.cpfCnpj;
			}
			set
			{
				if ((global::System.String.Equals(this.cpfCnpj, value, global::System.StringComparison.Ordinal) != true))
				{
					this.cpfCnpj = value;
					// The CpfCnpj notification fires before the formatted value is recomputed, so
					// a handler reacting to it still reads the previous CpfCnpjFormatado.
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.CpfCnpj);
					// The formatter runs only when the raw value actually changes. The private
					// setter then raises its own notification only if the formatter's result
					// differs ordinally from the stored text.
					this.CpfCnpjFormatado = new Infra.Service.FormatadorDeCnpjCpf().Formata(value);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="F", EmitDefaultValue=false)]
		public string CpfCnpjFormatado
		{
			get
			{
				return this._CpfCnpjFormatado;
			}
			// Because the setter is private, code outside the class changes the formatted text
			// only by setting CpfCnpj, which keeps the two values in step.
			private set
			{
				if ((global::System.String.Equals(this._CpfCnpjFormatado, value, global::System.StringComparison.Ordinal) != true))
				{
					this._CpfCnpjFormatado = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.CpfCnpjFormatado);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="G", EmitDefaultValue=false)]
		public string SiglaDaUnidadeDaFederacao
		{
			get
			{
				return this._SiglaDaUnidadeDaFederacao;
			}
			set
			{
				if ((global::System.String.Equals(this._SiglaDaUnidadeDaFederacao, value, global::System.StringComparison.Ordinal) != true))
				{
					this._SiglaDaUnidadeDaFederacao = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.SiglaDaUnidadeDaFederacao);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="H", EmitDefaultValue=false)]
		public System.Nullable<int> IdContaContabilCliente
		{
			get
			{
				return this._IdContaContabilCliente;
			}
			set
			{
				// The lifted != operator treats null and null as equal and treats null against any
				// number as different. Clearing a set account id therefore raises the event once,
				// and clearing it again raises nothing.
				if ((this._IdContaContabilCliente != value))
				{
					this._IdContaContabilCliente = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContaContabilCliente);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="I", EmitDefaultValue=false)]
		public System.Nullable<int> IdContaContabilFornecedor
		{
			get
			{
				return this._IdContaContabilFornecedor;
			}
			set
			{
				if ((this._IdContaContabilFornecedor != value))
				{
					this._IdContaContabilFornecedor = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdContaContabilFornecedor);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="J", EmitDefaultValue=false)]
		public string NomeDoMunicipio
		{
			get
			{
				return this._NomeDoMunicipio;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeDoMunicipio, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeDoMunicipio = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoMunicipio);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="K", EmitDefaultValue=false)]
		public string Telefone
		{
			get
			{
				return this._Telefone;
			}
			set
			{
				if ((global::System.String.Equals(this._Telefone, value, global::System.StringComparison.Ordinal) != true))
				{
					this._Telefone = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Telefone);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="L", EmitDefaultValue=false)]
		public string Email
		{
			get
			{
				return this._Email;
			}
			set
			{
				if ((global::System.String.Equals(this._Email, value, global::System.StringComparison.Ordinal) != true))
				{
					this._Email = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Email);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="M", EmitDefaultValue=false)]
		public string Situacao
		{
			get
			{
				return this._Situacao;
			}
			set
			{
				if ((global::System.String.Equals(this._Situacao, value, global::System.StringComparison.Ordinal) != true))
				{
					this._Situacao = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.Situacao);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="N", EmitDefaultValue=false)]
		public string NomeContaContabilCliente
		{
			get
			{
				return this._NomeContaContabilCliente;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeContaContabilCliente, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeContaContabilCliente = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeContaContabilCliente);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="O", EmitDefaultValue=false)]
		public string NomeContaContabilFornecedor
		{
			get
			{
				return this._NomeContaContabilFornecedor;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeContaContabilFornecedor, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeContaContabilFornecedor = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeContaContabilFornecedor);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="P", EmitDefaultValue=false)]
		public string CodigoDoBanco
		{
			get
			{
				return this._CodigoDoBanco;
			}
			set
			{
				if ((global::System.String.Equals(this._CodigoDoBanco, value, global::System.StringComparison.Ordinal) != true))
				{
					this._CodigoDoBanco = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoDoBanco);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="Q", EmitDefaultValue=false)]
		public string NomeDoBanco
		{
			get
			{
				return this._NomeDoBanco;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeDoBanco, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeDoBanco = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDoBanco);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="R", EmitDefaultValue=false)]
		public string CodigoDaAgencia
		{
			get
			{
				return this._CodigoDaAgencia;
			}
			set
			{
				if ((global::System.String.Equals(this._CodigoDaAgencia, value, global::System.StringComparison.Ordinal) != true))
				{
					this._CodigoDaAgencia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.CodigoDaAgencia);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="S", EmitDefaultValue=false)]
		public string NomeDaAgencia
		{
			get
			{
				return this._NomeDaAgencia;
			}
			set
			{
				if ((global::System.String.Equals(this._NomeDaAgencia, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NomeDaAgencia = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDaAgencia);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="T", EmitDefaultValue=false)]
		public string NumeroDaConta
		{
			get
			{
				return this._NumeroDaConta;
			}
			set
			{
				if ((global::System.String.Equals(this._NumeroDaConta, value, global::System.StringComparison.Ordinal) != true))
				{
					this._NumeroDaConta = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDaConta);
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute(Name="U", EmitDefaultValue=false)]
		public string TipoDeConta
		{
			get
			{
				return this._TipoDeConta;
			}
			set
			{
				if ((global::System.String.Equals(this._TipoDeConta, value, global::System.StringComparison.Ordinal) != true))
				{
					this._TipoDeConta = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.TipoDeConta);
				}
			}
		}

		/// <summary>
		/// IgnoreDataMember keeps this flag out of the contract, so after a round trip through the
		/// serializer it reads false whatever value the sender had.
		/// </summary>
		[global::System.Runtime.Serialization.IgnoreDataMember]
		public bool IsCliente
		{
			get
			{
				return this._IsCliente;
			}
			set
			{
				if ((this._IsCliente != value))
				{
					this._IsCliente = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IsCliente);
				}
			}
		}

		/// <summary>
		/// Like IsCliente, this flag is not serialized, so a deserialized instance reports false
		/// here until something sets it.
		/// </summary>
		[global::System.Runtime.Serialization.IgnoreDataMember]
		public bool IsAtivo
		{
			get
			{
				return this._IsAtivo;
			}
			set
			{
				if ((this._IsAtivo != value))
				{
					this._IsAtivo = value;
					this.RaisePropertyChanged(PropertyChangedEventArgsCache.IsAtivo);
				}
			}
		}
	}
}
#pragma warning restore 1591
