/*
 * Holds two lists of nested records, Eventos and Contas, that can be written and read by the
 * data-contract serializer. Each Evento keeps an id, descriptive text, an active flag and nineteen
 * nullable integer ids whose names pair a credit or debit side with a kind. Each Conta keeps an
 * id, a reduced integer code, a classification and a name. Both nested types store values in
 * private fields and raise PropertyChanged from a setter only when the stored value actually
 * changes. No code here checks that the ids held by an Evento match any Conta.Id in Contas.
 */
namespace DataTransfer.DTO
{
	/// <summary>
	/// The outer type has no data-contract attributes of its own, so only the nested Evento and
	/// Conta types carry explicit wire names.
	/// </summary>
	public class EventosDeFolhaDePagamentoDTO
	{
		/// <summary>
		/// Starts as null because the constructor assigns nothing, so a caller must create the list
		/// before adding to it.
		/// </summary>
		public global::System.Collections.Generic.List<EventosDeFolhaDePagamentoDTO.Evento> Eventos
		{
			get;
			set;
		}

		/// <summary>
		/// Like Eventos, stays null until assigned. A consumer enumerating both lists must handle
		/// null as well as empty.
		/// </summary>
		public global::System.Collections.Generic.List<EventosDeFolhaDePagamentoDTO.Conta> Contas
		{
			get;
			set;
		}

		/// <summary>
		/// Leaves both lists null. Serializers that skip constructors produce the same starting
		/// state.
		/// </summary>
		public EventosDeFolhaDePagamentoDTO()
		{
		}

		/// <summary>
		/// Uses a short contract name, an empty namespace and single-letter member names A through
		/// Y. With no Order set, the data-contract serializer writes members alphabetically, so A
		/// to Y also follows declaration order. Renaming any Name value changes the element
		/// written, and data written under the old name would no longer map to this property.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name="DC276a", Namespace="")]
		public class Evento : global::System.ComponentModel.INotifyPropertyChanged
		{
			/// <summary>
			/// Hiding each backing field from debugger views means a watch shows only the property,
			/// so every value appears once.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private int id;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string codigo;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string nome;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string tipo;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string categoria;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private bool isAtivo;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoLiquidoAPagar;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoSalarioMensal;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoDecimoTerceiro;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoProLabore;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoAdtoSalario;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoAdtoDecimoTerceiro;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoFerias;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoRescisao;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoAutonomos;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaDebitoTributo;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoSalarioMensal;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoDecimoTerceiro;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoProLabore;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoAdtoSalario;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoAdtoDecimoTerceiro;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoFerias;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoRescisao;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoAutonomos;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private global::System.Nullable<int> idContaCreditoTributo;

			/// <summary>
			/// Marked non-serialized so subscribers are never written out with the object. After
			/// deserialization the handler list starts empty, and any listeners must subscribe
			/// again.
			/// </summary>
			[global::System.NonSerialized]
			private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

			/// <summary>
			/// EmitDefaultValue=false omits Id when it is 0. On reading, a missing A leaves the
			/// field at 0, so the round trip still gives 0.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
			public int Id
			{
				get
				{
					return this.id;
				}
				set
				{
					// The guard keeps repeated assignments quiet. For example, setting Id to 5 and
					// then to 5 again raises PropertyChanged only once.
					if (this.id != value)
					{
						this.id = value;
						// nameof keeps the event's property name tied to the property if it is
						// renamed, so bound listeners keep matching.
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Id)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
			public string Codigo
			{
				get
				{
					return this.codigo;
				}
				set
				{
					// The static String.Equals accepts null on either side. Ordinal comparison
					// treats "abc" and "ABC" as different, and null and "" as different, so each
					// of those assignments raises the event.
					if (!global::System.String.Equals(this.codigo, value, global::System.StringComparison.Ordinal))
					{
						this.codigo = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Codigo)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="C", EmitDefaultValue=false)]
			public string Nome
			{
				get
				{
					return this.nome;
				}
				set
				{
					// Like Codigo, a null Nome is omitted from the serialized output and read back
					// as null.
					if (!global::System.String.Equals(this.nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Nome)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="D", EmitDefaultValue=false)]
			public string Tipo
			{
				get
				{
					return this.tipo;
				}
				set
				{
					// Tipo is free text. Nothing here limits it to a fixed set of values.
					if (!global::System.String.Equals(this.tipo, value, global::System.StringComparison.Ordinal))
					{
						this.tipo = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Tipo)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="E", EmitDefaultValue=false)]
			public string Categoria
			{
				get
				{
					return this.categoria;
				}
				set
				{
					// Like the other strings, an empty Categoria differs from null. An empty
					// string is still written, because only null is the default for string.
					if (!global::System.String.Equals(this.categoria, value, global::System.StringComparison.Ordinal))
					{
						this.categoria = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Categoria)));
					}
				}
			}

			/// <summary>
			/// Because false is the default for bool, an inactive Evento writes no F element.
			/// Reading a payload without F yields IsAtivo false.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="F", EmitDefaultValue=false)]
			public bool IsAtivo
			{
				get
				{
					return this.isAtivo;
				}
				set
				{
					if (this.isAtivo != value)
					{
						this.isAtivo = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IsAtivo)));
					}
				}
			}

			/// <summary>
			/// The default for int? is null, so only null is omitted. A value of 0 is still
			/// written, which keeps 0 and "no account" distinct on the wire.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="G", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoLiquidoAPagar
			{
				get
				{
					return this.idContaCreditoLiquidoAPagar;
				}
				set
				{
					// Nullable.Equals treats two nulls as equal and null against 0 as different.
					// Changing from null to 0 therefore raises the event, while null to null does
					// not.
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoLiquidoAPagar, value))
					{
						this.idContaCreditoLiquidoAPagar = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoLiquidoAPagar)));
					}
				}
			}

			/// <summary>
			/// Starts the nine debit ids, H through P, whose kinds are mirrored in the same order
			/// by the credit ids Q through Y.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="H", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoSalarioMensal
			{
				get
				{
					return this.idContaDebitoSalarioMensal;
				}
				set
				{
					// Uses the same null-aware comparison as every nullable id setter, so clearing
					// an already empty id raises nothing.
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoSalarioMensal, value))
					{
						this.idContaDebitoSalarioMensal = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoSalarioMensal)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="I", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoDecimoTerceiro
			{
				get
				{
					return this.idContaDebitoDecimoTerceiro;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoDecimoTerceiro, value))
					{
						this.idContaDebitoDecimoTerceiro = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoDecimoTerceiro)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="J", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoProLabore
			{
				get
				{
					return this.idContaDebitoProLabore;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoProLabore, value))
					{
						this.idContaDebitoProLabore = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoProLabore)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="K", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoAdtoSalario
			{
				get
				{
					return this.idContaDebitoAdtoSalario;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoAdtoSalario, value))
					{
						this.idContaDebitoAdtoSalario = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoAdtoSalario)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="L", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoAdtoDecimoTerceiro
			{
				get
				{
					return this.idContaDebitoAdtoDecimoTerceiro;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoAdtoDecimoTerceiro, value))
					{
						this.idContaDebitoAdtoDecimoTerceiro = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoAdtoDecimoTerceiro)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="M", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoFerias
			{
				get
				{
					return this.idContaDebitoFerias;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoFerias, value))
					{
						this.idContaDebitoFerias = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoFerias)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="N", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoRescisao
			{
				get
				{
					return this.idContaDebitoRescisao;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoRescisao, value))
					{
						this.idContaDebitoRescisao = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoRescisao)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="O", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoAutonomos
			{
				get
				{
					return this.idContaDebitoAutonomos;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoAutonomos, value))
					{
						this.idContaDebitoAutonomos = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoAutonomos)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="P", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaDebitoTributo
			{
				get
				{
					return this.idContaDebitoTributo;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaDebitoTributo, value))
					{
						this.idContaDebitoTributo = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaDebitoTributo)));
					}
				}
			}

			/// <summary>
			/// Starts the credit group, which lists the same kinds as H through P in the same
			/// order.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="Q", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoSalarioMensal
			{
				get
				{
					return this.idContaCreditoSalarioMensal;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoSalarioMensal, value))
					{
						this.idContaCreditoSalarioMensal = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoSalarioMensal)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="R", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoDecimoTerceiro
			{
				get
				{
					return this.idContaCreditoDecimoTerceiro;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoDecimoTerceiro, value))
					{
						this.idContaCreditoDecimoTerceiro = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoDecimoTerceiro)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="S", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoProLabore
			{
				get
				{
					return this.idContaCreditoProLabore;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoProLabore, value))
					{
						this.idContaCreditoProLabore = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoProLabore)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="T", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoAdtoSalario
			{
				get
				{
					return this.idContaCreditoAdtoSalario;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoAdtoSalario, value))
					{
						this.idContaCreditoAdtoSalario = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoAdtoSalario)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="U", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoAdtoDecimoTerceiro
			{
				get
				{
					return this.idContaCreditoAdtoDecimoTerceiro;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoAdtoDecimoTerceiro, value))
					{
						this.idContaCreditoAdtoDecimoTerceiro = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoAdtoDecimoTerceiro)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="V", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoFerias
			{
				get
				{
					return this.idContaCreditoFerias;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoFerias, value))
					{
						this.idContaCreditoFerias = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoFerias)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="W", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoRescisao
			{
				get
				{
					return this.idContaCreditoRescisao;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoRescisao, value))
					{
						this.idContaCreditoRescisao = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoRescisao)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="X", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoAutonomos
			{
				get
				{
					return this.idContaCreditoAutonomos;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoAutonomos, value))
					{
						this.idContaCreditoAutonomos = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoAutonomos)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="Y", EmitDefaultValue=false)]
			public global::System.Nullable<int> IdContaCreditoTributo
			{
				get
				{
					return this.idContaCreditoTributo;
				}
				set
				{
					if (!global::System.Nullable.Equals<int>(this.idContaCreditoTributo, value))
					{
						this.idContaCreditoTributo = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdContaCreditoTributo)));
					}
				}
			}

			/// <summary>
			/// The add and remove accessors update the handler field without a lock. Each takes a
			/// snapshot, builds a new delegate and publishes it with a compare-and-swap, then
			/// retries if another thread changed the field in between.
			/// </summary>
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
			{
				add
				{
					// Snapshot of the current handler list. It may be null when nothing is
					// subscribed.
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
					do
					{
						propertyChangedEventHandler2 = propertyChangedEventHandler;
						// Delegates are immutable, so Combine returns a new list and leaves the
						// snapshot unchanged. Combine with a null snapshot simply returns value.
						global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(propertyChangedEventHandler2, value);
						// Stores value2 only if the field still holds the snapshot, and always
						// returns what the field held. For example, if thread B added a handler
						// after thread A's snapshot, A's exchange fails and returns B's list.
						propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
					}
					while ((object)propertyChangedEventHandler != (object)propertyChangedEventHandler2);
				}
				remove
				{
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
					do
					{
						propertyChangedEventHandler2 = propertyChangedEventHandler;
						// Delegate.Remove drops the last matching occurrence of value. If value is
						// not subscribed it returns the list unchanged, and removing the only
						// handler yields null.
						global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(propertyChangedEventHandler2, value);
						propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
					}
					while ((object)propertyChangedEventHandler != (object)propertyChangedEventHandler2);
				}
			}

			/// <summary>
			/// Called by every setter after the field has been assigned.
			/// </summary>
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0"), global::System.Diagnostics.DebuggerNonUserCode]
			protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
			{
				// Copying the field to a local means a concurrent removal cannot turn it null
				// between the check and the call.
				global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					// Handlers run synchronously on the setter's thread. If one throws, the
					// exception reaches the setter's caller, but the new value is already stored.
					propertyChangedEventHandler(this, eventArgs);
				}
			}
		}

		/// <summary>
		/// A separate contract name lets its member names A through D repeat Evento's letters
		/// without clashing. Alphabetical member order again matches declaration order.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name="DC276b", Namespace="")]
		public class Conta : global::System.ComponentModel.INotifyPropertyChanged
		{
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private int id;

			/// <summary>
			/// Held as an int, unlike Evento.Codigo, which is a string.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private int codigoReduzido;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string classificacao;

			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			private string nome;

			[global::System.NonSerialized]
			private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

			/// <summary>
			/// Id 0 is omitted when written and read back as 0.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
			public int Id
			{
				get
				{
					return this.id;
				}
				set
				{
					if (this.id != value)
					{
						this.id = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Id)));
					}
				}
			}

			/// <summary>
			/// A reduced code of 0 is not written, and reading a payload without B leaves it at 0.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
			public int CodigoReduzido
			{
				get
				{
					return this.codigoReduzido;
				}
				set
				{
					// Integer equality guard. Assigning the current code raises no event.
					if (this.codigoReduzido != value)
					{
						this.codigoReduzido = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(CodigoReduzido)));
					}
				}
			}

			/// <summary>
			/// Classificacao is stored as given, with no format check. Equality is ordinal, so any
			/// character difference counts as a change.
			/// </summary>
			[global::System.Runtime.Serialization.DataMemberAttribute(Name="C", EmitDefaultValue=false)]
			public string Classificacao
			{
				get
				{
					return this.classificacao;
				}
				set
				{
					if (!global::System.String.Equals(this.classificacao, value, global::System.StringComparison.Ordinal))
					{
						this.classificacao = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Classificacao)));
					}
				}
			}

			[global::System.Runtime.Serialization.DataMemberAttribute(Name="D", EmitDefaultValue=false)]
			public string Nome
			{
				get
				{
					return this.nome;
				}
				set
				{
					// Same ordinal, null-aware comparison as the other string setters, so null and
					// "" are distinct values here.
					if (!global::System.String.Equals(this.nome, value, global::System.StringComparison.Ordinal))
					{
						this.nome = value;
						this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Nome)));
					}
				}
			}

			/// <summary>
			/// Same lock-free subscription scheme as Evento: snapshot, build a new delegate,
			/// compare-and-swap, and retry on mismatch.
			/// </summary>
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
			public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
			{
				add
				{
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
					do
					{
						propertyChangedEventHandler2 = propertyChangedEventHandler;
						global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(propertyChangedEventHandler2, value);
						// If another thread changed the field since the snapshot, the returned
						// value differs and the loop combines again onto that newer list.
						propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
					}
					while ((object)propertyChangedEventHandler != (object)propertyChangedEventHandler2);
				}
				remove
				{
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
					global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
					do
					{
						propertyChangedEventHandler2 = propertyChangedEventHandler;
						// Removing a handler that was never added returns the same list, so the
						// exchange succeeds and nothing changes.
						global::System.ComponentModel.PropertyChangedEventHandler value2 = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(propertyChangedEventHandler2, value);
						propertyChangedEventHandler = global::System.Threading.Interlocked.CompareExchange<global::System.ComponentModel.PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
					}
					while ((object)propertyChangedEventHandler != (object)propertyChangedEventHandler2);
				}
			}

			/// <summary>
			/// Raised only after a setter's value check has passed and the field has been written.
			/// </summary>
			[global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0"), global::System.Diagnostics.DebuggerNonUserCode]
			protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
			{
				// The local copy keeps a concurrent unsubscribe from causing a null invocation
				// between the check and the call.
				global::System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
				if (propertyChangedEventHandler != null)
				{
					propertyChangedEventHandler(this, eventArgs);
				}
			}
		}
	}
}
