/*
 * Holds a list of freight-on-purchase records, each a bindable item that raises PropertyChanged
 * and is serialized through data contracts. Every item setter first compares the new value with
 * the stored one and, only when they differ, stores it and calls NotifyPropertyChanged, so
 * assigning an equal value raises no event. Date setters pass the value through ToUtc before
 * storing it. On the wire each member travels under a one-letter name and is left out when it
 * holds its type's default, while IdOrigem is not serialized at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infra.TypeExtension;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Container whose only state is the Itens list; it carries no data-contract attributes of its
	/// own.
	/// </summary>
	public class FretesDeComprasDTO
	{
		/// <summary>
		/// Not initialized here, so it stays null until a caller assigns a list.
		/// </summary>
		public List<Item> Itens {get; set; }
		
		
		/// <summary>
		/// The empty namespace and the short contract name fix the element names the serializer
		/// reads and writes; changing them, or any DataMember Name below, breaks exchange with data
		/// written under the old names.
		/// </summary>
		[DataContract(Name = "DC166", Namespace = "")]
		public class Item : INotifyPropertyChanged
		{
			private DateTime dataDeEntrada;
			private DateTime? dataFechamento;
			private int id;
			private int numeroDoConhecimento;
			private int numeroNotaFiscal;
			private int idEmpresa;
			private string nomeDaEmpresa;
			private string nomesDosLocaisDeArmazenagem;
			private string nomeDoFornecedor;
			private int idTransportadora;
			private string nomeDaTransportadora;
			private string cpfCnpjDaTransportadora;
			private string nomeDoMotorista;
			private string placaDoVeiculo1;
			private Decimal pesoLiquido;
			private Decimal valorPorTonelada;
			private decimal valorTotalBruto;
			private Decimal pesoBaseDesconto;
			private Decimal precoDesconto;
			private Decimal valorDesconto;
			private decimal valorTotalLiquido;
			private int? idAutorizacaoDePagamento;
			private string nomeDaContaContabil;
			private string nomeDoCentroDeCustos;
			private int? idOrigem;

			/// <summary>
			/// The field target puts NonSerialized on the compiler-generated delegate field, so
			/// serializers that honor that attribute do not carry the subscribers along with the
			/// item.
			/// </summary>
			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// With EmitDefaultValue false an Id of 0 is not written, and a missing element leaves
			/// the field at 0 on read, so a reader cannot tell 0 from absent.
			/// </summary>
			[DataMember(Name="A", EmitDefaultValue = false)]
			public int Id
			{
				get => id;
				set
				{
					if (id != value)
					{
						id = value;
						NotifyPropertyChanged(nameof(Id));
					}
				}
			}
			
			[DataMember(Name="B", EmitDefaultValue = false)]
			public DateTime DataDeEntrada
			{
				get => dataDeEntrada;
				set
				{
					// DateTime.Equals compares ticks only and ignores Kind, and it compares the
					// incoming value, before ToUtc is applied, with the already converted stored
					// one.
					if (!dataDeEntrada.Equals(value))
					{
						// Data-contract deserialization sets DataMember properties through their
						// setters, so values read from the wire also pass through ToUtc.
						dataDeEntrada = value.ToUtc();
						NotifyPropertyChanged(nameof(DataDeEntrada));
					}
				}
			}
			
			[DataMember(Name="C", EmitDefaultValue = false)]
			public int NumeroDoConhecimento
			{
				get => numeroDoConhecimento;
				set
				{
					if (numeroDoConhecimento != value)
					{
						numeroDoConhecimento = value;
						NotifyPropertyChanged(nameof(NumeroDoConhecimento));
					}
				}
			}
			
			[DataMember(Name="D", EmitDefaultValue = false)]
			public int NumeroNotaFiscal
			{
				get => numeroNotaFiscal;
				set
				{
					if (numeroNotaFiscal != value)
					{
						numeroNotaFiscal = value;
						NotifyPropertyChanged(nameof(NumeroNotaFiscal));
					}
				}
			}
			
			[DataMember(Name="E", EmitDefaultValue = false)]
			public int IdEmpresa
			{
				get => idEmpresa;
				set
				{
					if (idEmpresa != value)
					{
						idEmpresa = value;
						NotifyPropertyChanged(nameof(IdEmpresa));
					}
				}
			}
			
			[DataMember(Name="F", EmitDefaultValue = false)]
			public string NomeDaEmpresa
			{
				get => nomeDaEmpresa;
				set
				{
					// The static Ordinal comparison accepts null on either side and is
					// case-sensitive, so changing only letter case still counts as a change and
					// notifies.
					if (!string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal))
					{
						nomeDaEmpresa = value;
						NotifyPropertyChanged(nameof(NomeDaEmpresa));
					}
				}
			}
			
			[DataMember(Name="G", EmitDefaultValue = false)]
			public string NomesDosLocaisDeArmazenagem
			{
				get => nomesDosLocaisDeArmazenagem;
				set
				{
					if (!string.Equals(nomesDosLocaisDeArmazenagem, value, StringComparison.Ordinal))
					{
						nomesDosLocaisDeArmazenagem = value;
						NotifyPropertyChanged(nameof(NomesDosLocaisDeArmazenagem));
					}
				}
			}
			
			[DataMember(Name="H", EmitDefaultValue = false)]
			public string NomeDoFornecedor
			{
				get => nomeDoFornecedor;
				set
				{
					if (!string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal))
					{
						nomeDoFornecedor = value;
						NotifyPropertyChanged(nameof(NomeDoFornecedor));
					}
				}
			}
			
			[DataMember(Name="I", EmitDefaultValue = false)]
			public int IdTransportadora
			{
				get => idTransportadora;
				set
				{
					if (idTransportadora != value)
					{
						idTransportadora = value;
						NotifyPropertyChanged(nameof(IdTransportadora));
					}
				}
			}
			
			[DataMember(Name="J", EmitDefaultValue = false)]
			public string NomeDaTransportadora
			{
				get => nomeDaTransportadora;
				set
				{
					if (!string.Equals(nomeDaTransportadora, value, StringComparison.Ordinal))
					{
						nomeDaTransportadora = value;
						NotifyPropertyChanged(nameof(NomeDaTransportadora));
					}
				}
			}
			
			[DataMember(Name="K", EmitDefaultValue = false)]
			public string CpfCnpjDaTransportadora
			{
				get => cpfCnpjDaTransportadora;
				set
				{
					if (!string.Equals(cpfCnpjDaTransportadora, value, StringComparison.Ordinal))
					{
						cpfCnpjDaTransportadora = value;
						NotifyPropertyChanged(nameof(CpfCnpjDaTransportadora));
					}
				}
			}
			
			[DataMember(Name="L", EmitDefaultValue = false)]
			public string NomeDoMotorista
			{
				get => nomeDoMotorista;
				set
				{
					if (!string.Equals(nomeDoMotorista, value, StringComparison.Ordinal))
					{
						nomeDoMotorista = value;
						NotifyPropertyChanged(nameof(NomeDoMotorista));
					}
				}
			}
			
			[DataMember(Name="M", EmitDefaultValue = false)]
			public string PlacaDoVeiculo1
			{
				get => placaDoVeiculo1;
				set
				{
					if (!string.Equals(placaDoVeiculo1, value, StringComparison.Ordinal))
					{
						placaDoVeiculo1 = value;
						NotifyPropertyChanged(nameof(PlacaDoVeiculo1));
					}
				}
			}
			
			[DataMember(Name="N", EmitDefaultValue = false)]
			public Decimal PesoLiquido
			{
				get => pesoLiquido;
				set
				{
					// Decimal equality is numeric and ignores scale: if the field holds 1.0m,
					// assigning 1.00m is treated as equal, so the field keeps 1.0m and no event is
					// raised.
					if (!pesoLiquido.Equals(value))
					{
						pesoLiquido = value;
						NotifyPropertyChanged(nameof(PesoLiquido));
					}
				}
			}
			
			[DataMember(Name="O", EmitDefaultValue = false)]
			public Decimal ValorPorTonelada
			{
				get => valorPorTonelada;
				set
				{
					if (!valorPorTonelada.Equals(value))
					{
						valorPorTonelada = value;
						NotifyPropertyChanged(nameof(ValorPorTonelada));
					}
				}
			}
			
			[DataMember(Name="P", EmitDefaultValue = false)]
			public decimal ValorTotalBruto
			{
				get => valorTotalBruto;
				set
				{
					if (!valorTotalBruto.Equals(value))
					{
						valorTotalBruto = value;
						NotifyPropertyChanged(nameof(ValorTotalBruto));
					}
				}
			}
			
			[DataMember(Name="Q", EmitDefaultValue = false)]
			public Decimal PesoBaseDesconto
			{
				get => pesoBaseDesconto;
				set
				{
					if (!pesoBaseDesconto.Equals(value))
					{
						pesoBaseDesconto = value;
						NotifyPropertyChanged(nameof(PesoBaseDesconto));
					}
				}
			}
			
			[DataMember(Name="R", EmitDefaultValue = false)]
			public Decimal PrecoDesconto
			{
				get => precoDesconto;
				set
				{
					if (!precoDesconto.Equals(value))
					{
						precoDesconto = value;
						NotifyPropertyChanged(nameof(PrecoDesconto));
					}
				}
			}
			
			[DataMember(Name="S", EmitDefaultValue = false)]
			public Decimal ValorDesconto
			{
				get => valorDesconto;
				set
				{
					if (!valorDesconto.Equals(value))
					{
						valorDesconto = value;
						NotifyPropertyChanged(nameof(ValorDesconto));
					}
				}
			}
			
			[DataMember(Name="T", EmitDefaultValue = false)]
			public decimal ValorTotalLiquido
			{
				get => valorTotalLiquido;
				set
				{
					if (!valorTotalLiquido.Equals(value))
					{
						valorTotalLiquido = value;
						NotifyPropertyChanged(nameof(ValorTotalLiquido));
					}
				}
			}
			
			[DataMember(Name="U", EmitDefaultValue = false)]
			public DateTime? DataFechamento
			{
				get => dataFechamento;
				set
				{
					// Nullable Equals treats two nulls as equal and null against a value as
					// different, so clearing a set date notifies while clearing an already null
					// one does not.
					if (!dataFechamento.Equals(value))
					{
						dataFechamento = value.ToUtc();
						NotifyPropertyChanged(nameof(DataFechamento));
					}
				}
			}
			
			/// <summary>
			/// The default of int? is null, so EmitDefaultValue false omits only null here; a value
			/// of 0 is still written, unlike the non-nullable ids such as Id.
			/// </summary>
			[DataMember(Name="V", EmitDefaultValue = false)]
			public int? IdAutorizacaoDePagamento
			{
				get => idAutorizacaoDePagamento;
				set
				{
					if (!idAutorizacaoDePagamento.Equals(value))
					{
						idAutorizacaoDePagamento = value;
						NotifyPropertyChanged(nameof(IdAutorizacaoDePagamento));
					}
				}
			}
			
			[DataMember(Name="X", EmitDefaultValue = false)]
			public string NomeDaContaContabil
			{
				get => nomeDaContaContabil;
				set
				{
					if (!string.Equals(nomeDaContaContabil, value, StringComparison.Ordinal))
					{
						nomeDaContaContabil = value;
						NotifyPropertyChanged(nameof(NomeDaContaContabil));
					}
				}
			}

			[DataMember(Name="Y", EmitDefaultValue = false)]
			public string NomeDoCentroDeCustos
			{
				get => nomeDoCentroDeCustos;
				set
				{
					if (!string.Equals(nomeDoCentroDeCustos, value, StringComparison.Ordinal))
					{
						nomeDoCentroDeCustos = value;
						NotifyPropertyChanged(nameof(NomeDoCentroDeCustos));
					}
				}
			}
			
			/// <summary>
			/// IgnoreDataMember keeps this value off the wire, so after deserialization it stays
			/// null until something assigns it.
			/// </summary>
			[IgnoreDataMember]
			public int? IdOrigem
			{
				get => idOrigem;
				set
				{
					if (!idOrigem.Equals(value))
					{
						idOrigem = value;
						NotifyPropertyChanged(nameof(IdOrigem));
					}
				}
			}

			protected void NotifyPropertyChanged(string propertyName)
			{
				// The null-conditional call reads the delegate once, so with no subscribers it
				// does nothing, and a subscriber removed concurrently cannot cause a null
				// dereference.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
