/*
 * Holds a list of fuel-supply rows together with id-keyed lookup tables for the entities those
 * rows refer to, and moves descriptive text between the two. Normaliza reads the names and codes
 * carried on each row and rebuilds every lookup dictionary from them. Denormaliza goes the other
 * way, copying names and codes from the dictionaries back onto each row by its ids. The text
 * fields on Abastecimento are excluded from its data contract, so on a deserialized row they stay
 * null until Denormaliza fills them, which needs the dictionaries populated first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using DataTransfer;

#pragma warning disable 1591

namespace DataTransfer.DTO
{
	
	/// <summary>
	/// Derives from DTOBase, which supplies OnPropertyChanged. Of the types declared here, only the
	/// nested ones carry DataContract attributes, so only they fix serialized names. All nine
	/// collection fields start out null until assigned.
	/// </summary>
	public class AbastecimentosDeCombustiveisDTO : DTOBase
	{
		/// <summary>
		/// The backing fields are hidden from the debugger's variable view, so inspect the public
		/// properties instead. Each dictionary is keyed by the same id that Abastecimento rows
		/// carry in the matching Id property.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<AbastecimentosDeCombustiveisDTO.Abastecimento> abastecimentos;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.AnoAgricola> anosAgricolas;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.LocalDeArmazenagem> locaisDeArmazenagem;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.ItemDeEstoque> itensDeEstoque;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.ItemDeImobilizado> itensDeImobilizado;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Operacao> operacoes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Operador> operadores;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Fazenda> fazendas;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.CentroDeCusto> centrosDeCustos;
		
		/// <summary>
		/// Source rows for Normaliza and target rows for Denormaliza. Both methods enumerate this
		/// list directly with no null check, so it must be assigned before either runs.
		/// </summary>
		public System.Collections.Generic.List<AbastecimentosDeCombustiveisDTO.Abastecimento> Abastecimentos
		{
			get
			{
				return this.abastecimentos;
			}
			set
			{
				// For a List or Dictionary this compares references, so assigning a new collection
				// with the same contents still counts as a change. OnPropertyChanged is only reached when the
				// reference differs.
				if (object.Equals(this.abastecimentos, value))
				{
					return;
				}
				this.abastecimentos = value;
				this.OnPropertyChanged("Abastecimentos");
			}
		}
		
		/// <summary>
		/// Keyed by IdAnoAgricola. Normaliza replaces it wholesale and never merges into an
		/// existing dictionary.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.AnoAgricola> AnosAgricolas
		{
			get
			{
				return this.anosAgricolas;
			}
			set
			{
				if (object.Equals(this.anosAgricolas, value))
				{
					return;
				}
				this.anosAgricolas = value;
				this.OnPropertyChanged("AnosAgricolas");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.LocalDeArmazenagem> LocaisDeArmazenagem
		{
			get
			{
				return this.locaisDeArmazenagem;
			}
			set
			{
				if (object.Equals(this.locaisDeArmazenagem, value))
				{
					return;
				}
				this.locaisDeArmazenagem = value;
				this.OnPropertyChanged("LocaisDeArmazenagem");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.ItemDeEstoque> ItensDeEstoque
		{
			get
			{
				return this.itensDeEstoque;
			}
			set
			{
				if (object.Equals(this.itensDeEstoque, value))
				{
					return;
				}
				this.itensDeEstoque = value;
				this.OnPropertyChanged("ItensDeEstoque");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.ItemDeImobilizado> ItensDeImobilizado
		{
			get
			{
				return this.itensDeImobilizado;
			}
			set
			{
				if (object.Equals(this.itensDeImobilizado, value))
				{
					return;
				}
				this.itensDeImobilizado = value;
				this.OnPropertyChanged("ItensDeImobilizado");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Operacao> Operacoes
		{
			get
			{
				return this.operacoes;
			}
			set
			{
				if (object.Equals(this.operacoes, value))
				{
					return;
				}
				this.operacoes = value;
				this.OnPropertyChanged("Operacoes");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Operador> Operadores
		{
			get
			{
				return this.operadores;
			}
			set
			{
				if (object.Equals(this.operadores, value))
				{
					return;
				}
				this.operadores = value;
				this.OnPropertyChanged("Operadores");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.Fazenda> Fazendas
		{
			get
			{
				return this.fazendas;
			}
			set
			{
				if (object.Equals(this.fazendas, value))
				{
					return;
				}
				this.fazendas = value;
				this.OnPropertyChanged("Fazendas");
			}
		}
		
		public System.Collections.Generic.Dictionary<int, AbastecimentosDeCombustiveisDTO.CentroDeCusto> CentrosDeCustos
		{
			get
			{
				return this.centrosDeCustos;
			}
			set
			{
				if (object.Equals(this.centrosDeCustos, value))
				{
					return;
				}
				this.centrosDeCustos = value;
				this.OnPropertyChanged("CentrosDeCustos");
			}
		}
		
		/// <summary>
		/// Rebuilds all eight lookup dictionaries from the current Abastecimentos. The calls read
		/// only the rows and write separate properties, so their order does not matter. Each
		/// assigns a freshly built dictionary, so every setter sees a new reference and reaches
		/// OnPropertyChanged, giving eight notifications per call. An empty list yields eight empty
		/// dictionaries.
		/// </summary>
		public void Normaliza()
		{
			this.NormalizaAnosAgricolas();
			this.NormalizaLocaisDeArmazenagem();
			this.NormalizaItensDeEstoque();
			this.NormalizaItensDeImobilizado();
			this.NormalizaOperacoes();
			this.NormalizaOperadores();
			this.NormalizaFazendas();
			this.NormalizaCentrosDeCustos();
		}
		
		/// <summary>
		/// Every dictionary must hold an entry for each id on every row. A missing key for a
		/// required id, or for a nullable id that has a value, throws KeyNotFoundException, and a
		/// null dictionary throws as well. Rows are changed in place and no change notification is
		/// raised. Example: a row with IdFazenda 7 gets Fazendas[7].Nome.
		/// </summary>
		public void Denormaliza()
		{
			foreach (var item in this.Abastecimentos)
			{
				item.AnoFormatado = this.AnosAgricolas[item.IdAnoAgricola].AnoFormatado;
				item.NomeDoLocalDeArmazenagem = this.LocaisDeArmazenagem[item.IdLocalDeArmazenagem].Nome;
				item.NomeDoItemDeEstoque = this.ItensDeEstoque[item.IdItemDeEstoque].Nome;
				// The four nullable references are looked up only when the id has a value. Without
				// one, the name is set to null, overwriting whatever text the row held before.
				item.NomeDaOperacao = item.IdOperacao.HasValue ? this.Operacoes[item.IdOperacao.Value].Nome : null;
				item.NomeDoOperador = item.IdOperador.HasValue ? this.Operadores[item.IdOperador.Value].Nome : null;
				item.NomeDaFazenda = item.IdFazenda.HasValue ? this.Fazendas[item.IdFazenda.Value].Nome : null;
				item.NomeDoCentroDeCusto = item.IdCentroDeCusto.HasValue ? this.CentrosDeCustos[item.IdCentroDeCusto.Value].Nome : null;
				// Fetched once because three row fields come from the same entry.
				var itemDeImobilizado = this.ItensDeImobilizado[item.IdItemDeImobilizado];
				item.CodigoDeFrota = itemDeImobilizado.CodigoDeFrota;
				item.DescricaoDoItemDeImobilizado = itemDeImobilizado.Descricao;
				item.Placa = itemDeImobilizado.Placa;
			}
		}
		
		/// <summary>
		/// Groups on the id and the text together, because anonymous-type keys compare by value.
		/// Duplicate rows collapse into one entry. Example: rows (1, "X"), (1, "X"), (2, "Y") give
		/// keys 1 and 2. The same id with two different texts, (1, "X") and (1, "Z"), gives two
		/// groups with Id 1, and ToDictionary throws ArgumentException.
		/// </summary>
		private void NormalizaAnosAgricolas()
		{
			var anosAgricolas = this.Abastecimentos.GroupBy(a => new
			{
				a.IdAnoAgricola,
				a.AnoFormatado
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.AnoAgricola { Id = grupo.Key.IdAnoAgricola, AnoFormatado = grupo.Key.AnoFormatado });
			this.AnosAgricolas = anosAgricolas.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Same scheme as NormalizaAnosAgricolas: one entry per distinct id and name pair. An id
		/// seen with two different names throws in ToDictionary.
		/// </summary>
		private void NormalizaLocaisDeArmazenagem()
		{
			var locaisDeArmazenagem = this.Abastecimentos.GroupBy(a => new
			{
				a.IdLocalDeArmazenagem,
				a.NomeDoLocalDeArmazenagem
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.LocalDeArmazenagem { Id = grupo.Key.IdLocalDeArmazenagem, Nome = grupo.Key.NomeDoLocalDeArmazenagem });
			this.LocaisDeArmazenagem = locaisDeArmazenagem.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Same rule. A null name is a valid group key and produces an entry whose Nome is null,
		/// which Denormaliza later copies back as null.
		/// </summary>
		private void NormalizaItensDeEstoque()
		{
			var itensDeEstoque = this.Abastecimentos.GroupBy(a => new
			{
				a.IdItemDeEstoque,
				a.NomeDoItemDeEstoque
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.ItemDeEstoque { Id = grupo.Key.IdItemDeEstoque, Nome = grupo.Key.NomeDoItemDeEstoque });
			this.ItensDeEstoque = itensDeEstoque.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Groups on all four fields, so an id must carry the same fleet code, plate and
		/// description on every row. A difference in any one of them creates a second group with
		/// the same Id, and ToDictionary throws.
		/// </summary>
		private void NormalizaItensDeImobilizado()
		{
			var itensDeImobilizado = this.Abastecimentos.GroupBy(a => new
			{
				a.IdItemDeImobilizado,
				a.CodigoDeFrota,
				a.Placa,
				a.DescricaoDoItemDeImobilizado,
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.ItemDeImobilizado { Id = grupo.Key.IdItemDeImobilizado, CodigoDeFrota = grupo.Key.CodigoDeFrota, Placa = grupo.Key.Placa, Descricao = grupo.Key.DescricaoDoItemDeImobilizado });
			this.ItensDeImobilizado = itensDeImobilizado.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Rows without an operation id are filtered out before grouping, so they add no entry. The
		/// .Value inside the key is reached only for rows that passed the filter.
		/// </summary>
		private void NormalizaOperacoes()
		{
			var operacoes = this.Abastecimentos.Where(a => a.IdOperacao.HasValue).GroupBy(a => new
			{
				IdOperacao = a.IdOperacao.Value,
				a.NomeDaOperacao
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.Operacao { Id = grupo.Key.IdOperacao, Nome = grupo.Key.NomeDaOperacao });
			this.Operacoes = operacoes.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Same filter-then-group pattern: rows with a null IdOperador contribute nothing, and one
		/// id with two names throws.
		/// </summary>
		private void NormalizaOperadores()
		{
			var operadores = this.Abastecimentos.Where(a => a.IdOperador.HasValue).GroupBy(a => new
			{
				IdOperador = a.IdOperador.Value,
				a.NomeDoOperador
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.Operador { Id = grupo.Key.IdOperador, Nome = grupo.Key.NomeDoOperador });
			this.Operadores = operadores.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Same pattern for farms. If no row has an IdFazenda, the result is an empty dictionary,
		/// not null.
		/// </summary>
		private void NormalizaFazendas()
		{
			var fazendas = this.Abastecimentos.Where(a => a.IdFazenda.HasValue).GroupBy(a => new
			{
				IdFazenda = a.IdFazenda.Value,
				a.NomeDaFazenda
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.Fazenda { Id = grupo.Key.IdFazenda, Nome = grupo.Key.NomeDaFazenda });
			this.Fazendas = fazendas.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// Same pattern for cost centers. Denormaliza only indexes this dictionary for rows whose
		/// IdCentroDeCusto has a value, matching the filter here.
		/// </summary>
		private void NormalizaCentrosDeCustos()
		{
			var centrosDeCustos = this.Abastecimentos.Where(a => a.IdCentroDeCusto.HasValue).GroupBy(a => new
			{
				IdCentroDeCusto = a.IdCentroDeCusto.Value,
				a.NomeDoCentroDeCusto
			}).Select(grupo => new AbastecimentosDeCombustiveisDTO.CentroDeCusto { Id = grupo.Key.IdCentroDeCusto, Nome = grupo.Key.NomeDoCentroDeCusto });
			this.CentrosDeCustos = centrosDeCustos.ToDictionary(a => a.Id);
		}
		
		/// <summary>
		/// A single fuel-supply row. Members marked DataMember travel under the short contract
		/// names given here, which must match on both ends of the serializer; the C# property names
		/// can change without affecting the wire format. EmitDefaultValue=false drops zero numbers,
		/// null values and the default DateTime from the output, and they read back as those same
		/// defaults.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259a", Namespace = "")]
		public class Abastecimento
		{
			/// <summary>
			/// Kept private so every write passes through SpecifyKind, including a write the data
			/// contract serializer makes through the setter.
			/// </summary>
			private System.DateTime dataReferencia;
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.DateTime DataReferencia
			{
				get
				{
					return this.dataReferencia;
				}
				set
				{
					// SpecifyKind relabels the kind without shifting the clock. A value of 10:00
					// with Kind Local stays 10:00 and is marked Utc. A DateTime that is never
					// assigned keeps default(DateTime), whose Kind is Unspecified.
					this.dataReferencia = System.DateTime.SpecifyKind(value, DateTimeKind.Utc);
				}
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "C")]
			public System.Int32 IdAnoAgricola
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "D")]
			public System.Int32 IdLocalDeArmazenagem
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "E")]
			public System.Int32 IdItemDeEstoque
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "F")]
			public System.Int32 IdItemDeImobilizado
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "G")]
			public System.Nullable<System.Int32> IdCentroDeCusto
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "H")]
			public System.Int32 HorimetroOdometro
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "I")]
			public System.Nullable<System.Int32> IdOperacao
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "J")]
			public System.Nullable<System.Int32> IdOperador
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "K")]
			public System.Nullable<System.Int32> IdFazenda
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "L")]
			public System.Decimal Quantidade
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "M")]
			public System.Decimal CustoMedio
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "N")]
			public System.Decimal ValorTotal
			{
				get;
				set;
			}
			
			/// <summary>
			/// Origem and IdOrigem are serialized but not touched by Normaliza or Denormaliza.
			/// </summary>
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "O")]
			public System.String Origem
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "P")]
			public System.Nullable<System.Int32> IdOrigem
			{
				get;
				set;
			}
			
			/// <summary>
			/// This and every following name field are marked IgnoreDataMember, so they are absent
			/// from the serialized row. Normaliza reads them as its source and Denormaliza writes
			/// them.
			/// </summary>
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String AnoFormatado
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDoLocalDeArmazenagem
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDoItemDeEstoque
			{
				get;
				set;
			}
			
			/// <summary>
			/// Placa, CodigoDeFrota and DescricaoDoItemDeImobilizado together form one
			/// ItemDeImobilizado entry, so they must agree for a given IdItemDeImobilizado across
			/// rows.
			/// </summary>
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String Placa
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String CodigoDeFrota
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String DescricaoDoItemDeImobilizado
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDaOperacao
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDoOperador
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDaFazenda
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.IgnoreDataMemberAttribute()]
			public System.String NomeDoCentroDeCusto
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Lookup entry built by NormalizaAnosAgricolas and read by Denormaliza. Its Id equals the
		/// dictionary key it is stored under.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259b", Namespace = "")]
		public class AnoAgricola
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String AnoFormatado
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built from IdLocalDeArmazenagem and NomeDoLocalDeArmazenagem. Denormaliza copies Nome
		/// back to the row.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259c", Namespace = "")]
		public class LocalDeArmazenagem
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built from IdItemDeEstoque and NomeDoItemDeEstoque. Every row references one, because
		/// the id is not nullable.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259d", Namespace = "")]
		public class ItemDeEstoque
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// The only lookup type with more than one text field. Denormaliza copies all three text
		/// fields to the row from a single dictionary lookup.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259e", Namespace = "")]
		public class ItemDeImobilizado
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String CodigoDeFrota
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "C")]
			public System.String Placa
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "D")]
			public System.String Descricao
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built only from rows whose IdOperacao has a value, so its dictionary can be smaller than
		/// the row count suggests.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259f", Namespace = "")]
		public class Operacao
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built only from rows whose IdOperador has a value. Denormaliza writes its Nome to
		/// NomeDoOperador.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259g", Namespace = "")]
		public class Operador
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built only from rows whose IdFazenda has a value. Denormaliza writes its Nome to
		/// NomeDaFazenda.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259h", Namespace = "")]
		public class Fazenda
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
		
		/// <summary>
		/// Built only from rows whose IdCentroDeCusto has a value. Like every nested lookup type
		/// here, its Id and Nome serialize as A and B.
		/// </summary>
		[global::System.Runtime.Serialization.DataContractAttribute(Name = "DC259i", Namespace = "")]
		public class CentroDeCusto
		{
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "A")]
			public System.Int32 Id
			{
				get;
				set;
			}
			
			[System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Name = "B")]
			public System.String Nome
			{
				get;
				set;
			}
		}
	}
}

#pragma warning restore 1591
