/*
 * Carries a maintenance schedule as a list of `Item` rows plus lookup tables keyed by Id for asset
 * items, asset categories, maintenance types and business units. `Normaliza` reads the descriptive
 * text on each row and builds one lookup entry per distinct Id. `Denormaliza` does the reverse: it
 * copies the text from the lookups back onto every row. The descriptive row properties are
 * excluded from the row's data contract, so the lookups are the only place this text lives outside
 * the rows. `Denormaliza` needs `Itens` and all four dictionaries set first, either by `Normaliza`
 * or by assignment.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
namespace DataTransfer.DTO {
	public class AgendaDeManutencoesDTO
		: DTOBase
	{
		/// <summary>
		/// Members use one-letter contract names, and `EmitDefaultValue=false` leaves out any
		/// member holding its default, so a null nullable, a null string or an int of 0 is absent
		/// from the payload and reads back as that same default.
		/// </summary>
		[DataContract(Name="DC265a", Namespace="")]
		public class Item
			: DTOBase
		{
			/// <summary>
			/// Backing fields for the serialized row data; each setter below assigns and raises a
			/// change notification only when the new value differs from the stored one.
			/// </summary>
			int _Id;
			byte[] _TimeStamp;
			int? _IdRegra;
			int _IdItemDeImobilizado;
			int _IdCategoriaDeImobilizado;
			int _IdTipoDeManutencao;
			int? _HorimetroPrevisto;
			int? _KmPrevisto;
			DateTime? _DataPrevista;
			int? _HorimetroRealizado;
			int? _KmRealizado;
			DateTime? _DataRealizada;
			int? _IdUnidadeDeNegocio;
			/// <summary>
			/// An Id of 0 is not written because of `EmitDefaultValue=false`, and it comes back as
			/// 0 on read.
			/// </summary>
			[DataMember(Name="A", EmitDefaultValue=false)]
			public int Id
			{
				get
				{
					return _Id;
				}
				set
				{
					if ((_Id != value))
					{
						this._Id = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
					}
				}
			}
			string _TipoDeCiclo;
			/// <summary>
			/// `object.Equals` on two arrays compares references, so a new array with identical
			/// bytes still counts as a change and raises the notification.
			/// </summary>
			[DataMember(Name="B", EmitDefaultValue=false)]
			public byte[] TimeStamp
			{
				get
				{
					return _TimeStamp;
				}
				set
				{
					if ((object.Equals(_TimeStamp, value) == false))
					{
						this._TimeStamp = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
					}
				}
			}
			[DataMember(Name="C", EmitDefaultValue=false)]
			public int? IdRegra
			{
				get
				{
					return _IdRegra;
				}
				set
				{
					if ((_IdRegra != value))
					{
						this._IdRegra = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdRegra);
					}
				}
			}
			[DataMember(Name="D", EmitDefaultValue=false)]
			public int IdItemDeImobilizado
			{
				get
				{
					return _IdItemDeImobilizado;
				}
				set
				{
					if ((_IdItemDeImobilizado != value))
					{
						this._IdItemDeImobilizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeImobilizado);
					}
				}
			}
			[DataMember(Name="E", EmitDefaultValue=false)]
			public int IdCategoriaDeImobilizado
			{
				get
				{
					return _IdCategoriaDeImobilizado;
				}
				set
				{
					if ((_IdCategoriaDeImobilizado != value))
					{
						this._IdCategoriaDeImobilizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCategoriaDeImobilizado);
					}
				}
			}
			[DataMember(Name="F", EmitDefaultValue=false)]
			public int IdTipoDeManutencao
			{
				get
				{
					return _IdTipoDeManutencao;
				}
				set
				{
					if ((_IdTipoDeManutencao != value))
					{
						this._IdTipoDeManutencao = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdTipoDeManutencao);
					}
				}
			}
			[DataMember(Name="G", EmitDefaultValue=false)]
			public int? HorimetroPrevisto
			{
				get
				{
					return _HorimetroPrevisto;
				}
				set
				{
					if ((_HorimetroPrevisto != value))
					{
						this._HorimetroPrevisto = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.HorimetroPrevisto);
					}
				}
			}
			[DataMember(Name="H", EmitDefaultValue=false)]
			public int? KmPrevisto
			{
				get
				{
					return _KmPrevisto;
				}
				set
				{
					if ((_KmPrevisto != value))
					{
						this._KmPrevisto = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.KmPrevisto);
					}
				}
			}
			[DataMember(Name="I", EmitDefaultValue=false)]
			public DateTime? DataPrevista
			{
				get
				{
					return _DataPrevista;
				}
				set
				{
					if ((_DataPrevista != value))
					{
						this._DataPrevista = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.DataPrevista);
					}
				}
			}
			[DataMember(Name="J", EmitDefaultValue=false)]
			public int? HorimetroRealizado
			{
				get
				{
					return _HorimetroRealizado;
				}
				set
				{
					if ((_HorimetroRealizado != value))
					{
						this._HorimetroRealizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.HorimetroRealizado);
					}
				}
			}
			[DataMember(Name="K", EmitDefaultValue=false)]
			public int? KmRealizado
			{
				get
				{
					return _KmRealizado;
				}
				set
				{
					if ((_KmRealizado != value))
					{
						this._KmRealizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.KmRealizado);
					}
				}
			}
			[DataMember(Name="L", EmitDefaultValue=false)]
			public DateTime? DataRealizada
			{
				get
				{
					return _DataRealizada;
				}
				set
				{
					if ((_DataRealizada != value))
					{
						this._DataRealizada = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.DataRealizada);
					}
				}
			}
			[DataMember(Name="M", EmitDefaultValue=false)]
			public int? IdUnidadeDeNegocio
			{
				get
				{
					return _IdUnidadeDeNegocio;
				}
				set
				{
					if ((_IdUnidadeDeNegocio != value))
					{
						this._IdUnidadeDeNegocio = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio);
					}
				}
			}
			/// <summary>
			/// The ordinal comparison treats null and an empty string as different, so switching
			/// between them raises a notification.
			/// </summary>
			[DataMember(Name="N", EmitDefaultValue=false)]
			public string TipoDeCiclo
			{
				get
				{
					return _TipoDeCiclo;
				}
				set
				{
					if ((string.Equals(_TipoDeCiclo, value, StringComparison.Ordinal) == false))
					{
						this._TipoDeCiclo = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.TipoDeCiclo);
					}
				}
			}
			decimal? _HorimetroOdometroAtual;
			/// <summary>
			/// Unlike the int counters above, this reading is a nullable decimal, so it can hold
			/// fractional values.
			/// </summary>
			[DataMember(Name="O", EmitDefaultValue=false)]
			public decimal? HorimetroOdometroAtual
			{
				get
				{
					return _HorimetroOdometroAtual;
				}
				set
				{
					if ((_HorimetroOdometroAtual != value))
					{
						this._HorimetroOdometroAtual = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.HorimetroOdometroAtual);
					}
				}
			}
			string _DescricaoDoItemDeImobilizado;
			/// <summary>
			/// Not serialized: this text and the other `IgnoreDataMember` properties below are
			/// filled by `Denormaliza` from the lookup dictionaries and read by `Normaliza` to
			/// build them.
			/// </summary>
			[IgnoreDataMember]
			public string DescricaoDoItemDeImobilizado
			{
				get
				{
					return _DescricaoDoItemDeImobilizado;
				}
				set
				{
					if ((string.Equals(_DescricaoDoItemDeImobilizado, value, StringComparison.Ordinal) == false))
					{
						this._DescricaoDoItemDeImobilizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoItemDeImobilizado);
					}
				}
			}
			string _CodigoDeFrota;
			[IgnoreDataMember]
			public string CodigoDeFrota
			{
				get
				{
					return _CodigoDeFrota;
				}
				set
				{
					if ((string.Equals(_CodigoDeFrota, value, StringComparison.Ordinal) == false))
					{
						this._CodigoDeFrota = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDeFrota);
					}
				}
			}
			string _NomeDaCategoriaDeImobilizado;
			[IgnoreDataMember]
			public string NomeDaCategoriaDeImobilizado
			{
				get
				{
					return _NomeDaCategoriaDeImobilizado;
				}
				set
				{
					if ((string.Equals(_NomeDaCategoriaDeImobilizado, value, StringComparison.Ordinal) == false))
					{
						this._NomeDaCategoriaDeImobilizado = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaCategoriaDeImobilizado);
					}
				}
			}
			string _DescricaoDoTipoDeManutencao;
			[IgnoreDataMember]
			public string DescricaoDoTipoDeManutencao
			{
				get
				{
					return _DescricaoDoTipoDeManutencao;
				}
				set
				{
					if ((string.Equals(_DescricaoDoTipoDeManutencao, value, StringComparison.Ordinal) == false))
					{
						this._DescricaoDoTipoDeManutencao = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoTipoDeManutencao);
					}
				}
			}
			string _NomeDaUnidadeDeNegocio;
			[IgnoreDataMember]
			public string NomeDaUnidadeDeNegocio
			{
				get
				{
					return _NomeDaUnidadeDeNegocio;
				}
				set
				{
					if ((string.Equals(_NomeDaUnidadeDeNegocio, value, StringComparison.Ordinal) == false))
					{
						this._NomeDaUnidadeDeNegocio = value;
						this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaUnidadeDeNegocio);
					}
				}
			}
		}
		
		/// <summary>
		/// Lookup entry for an asset item, keyed by `Id` in `ItensDeImobilizado`; plain
		/// auto-properties with no change notification.
		/// </summary>
		[DataContract(Name="DC265b", Namespace="")]
		public class ItemDeImobilizado
		{
			[DataMember(Name="A", EmitDefaultValue=false)] 
			public int Id { get; set; }

			[DataMember(Name="B", EmitDefaultValue=false)] 
			public string CodigoDeFrota { get; set; }

			[DataMember(Name="C", EmitDefaultValue=false)] 
			public string Descricao { get; set; }
		}
		
		[DataContract(Name="DC265c", Namespace="")]
		public class CategoriaDeImobilizado
		{
			[DataMember(Name="A", EmitDefaultValue=false)] 
			public int Id { get; set; }

			[DataMember(Name="B", EmitDefaultValue=false)] 
			public string Nome { get; set; }
		}
		
		[DataContract(Name="DC265d", Namespace="")]
		public class TipoDeManutencao
		{
			[DataMember(Name="A", EmitDefaultValue=false)] 
			public int Id { get; set; }

			[DataMember(Name="B", EmitDefaultValue=false)] 
			public string Descricao { get; set; }
		}
		
		[DataContract(Name="DC265e", Namespace="")]
		public class UnidadeDeNegocio
		{
			[DataMember(Name="A", EmitDefaultValue=false)] 
			public int Id { get; set; }

			[DataMember(Name="B", EmitDefaultValue=false)] 
			public string Nome { get; set; }
		}

		/// <summary>
		/// The setter notifies only when a different list instance is assigned; adding or removing
		/// rows in the current list raises nothing.
		/// </summary>
		private List<Item> _Itens;
		public List<Item> Itens
		{
			get
			{
				return _Itens;
			}
			set
			{
				if ((object.Equals(_Itens, value) == false))
				{
					this._Itens = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
				}
			}
		}
		
		/// <summary>
		/// Lookup tables keyed by the same Id stored on each row; `Denormaliza` reads them and
		/// `Normaliza` replaces them with new instances.
		/// </summary>
		private Dictionary<Int32, ItemDeImobilizado> _ItensDeImobilizado;
		public Dictionary<Int32, ItemDeImobilizado> ItensDeImobilizado
		{
			get
			{
				return _ItensDeImobilizado;
			}
			set
			{
				if ((object.Equals(_ItensDeImobilizado, value) == false))
				{
					this._ItensDeImobilizado = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.ItensDeImobilizado);
				}
			}
		}
		
		private Dictionary<Int32, CategoriaDeImobilizado> _CategoriasDeImobilizado;
		public Dictionary<Int32, CategoriaDeImobilizado> CategoriasDeImobilizado
		{
			get
			{
				return _CategoriasDeImobilizado;
			}
			set
			{
				if ((object.Equals(_CategoriasDeImobilizado, value) == false))
				{
					this._CategoriasDeImobilizado = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CategoriasDeImobilizado);
				}
			}
		}
		
		private Dictionary<Int32, TipoDeManutencao> _TiposDeManutencoes;
		public Dictionary<Int32, TipoDeManutencao> TiposDeManutencoes
		{
			get
			{
				return _TiposDeManutencoes;
			}
			set
			{
				if ((object.Equals(_TiposDeManutencoes, value) == false))
				{
					this._TiposDeManutencoes = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.TiposDeManutencoes);
				}
			}
		}
		
		private Dictionary<Int32, UnidadeDeNegocio> _UnidadesDeNegocios;
		public Dictionary<Int32, UnidadeDeNegocio> UnidadesDeNegocios
		{
			get
			{
				return _UnidadesDeNegocios;
			}
			set
			{
				if ((object.Equals(_UnidadesDeNegocios, value) == false))
				{
					this._UnidadesDeNegocios = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.UnidadesDeNegocios);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds all four lookups from `Itens`; each step reads only `Itens`, so their order
		/// does not matter. A null `Itens` makes the LINQ query throw `ArgumentNullException`.
		/// </summary>
		public void Normaliza()
		{
			this.normalizaItensDeImobilizado();

			this.normalizaCategoriasDeImobilizado();

			this.normalizaTiposDeManutencao();

			this.normalizaUnidadesDeNegocio();
		}
		
		/// <summary>
		/// Throws `NullReferenceException` if `Itens` or any dictionary is null; rows whose Id has
		/// no lookup entry get null text instead of failing.
		/// </summary>
		public void Denormaliza()
		{
			foreach (Item item in this.Itens)
			{
				// Example: a row with `IdItemDeImobilizado` 7 and no key 7 in `ItensDeImobilizado`
				// gets null for both the fleet code and the description.
				item.CodigoDeFrota = (this.ItensDeImobilizado.ContainsKey(item.IdItemDeImobilizado) ? this.ItensDeImobilizado[item.IdItemDeImobilizado].CodigoDeFrota : null);
				item.DescricaoDoItemDeImobilizado = (this.ItensDeImobilizado.ContainsKey(item.IdItemDeImobilizado) ? this.ItensDeImobilizado[item.IdItemDeImobilizado].Descricao : null);
				item.NomeDaCategoriaDeImobilizado = (this.CategoriasDeImobilizado.ContainsKey(item.IdCategoriaDeImobilizado) ? this.CategoriasDeImobilizado[item.IdCategoriaDeImobilizado].Nome : null);
				item.DescricaoDoTipoDeManutencao = (this.TiposDeManutencoes.ContainsKey(item.IdTipoDeManutencao) ? this.TiposDeManutencoes[item.IdTipoDeManutencao].Descricao : null);
				// Three outcomes: no unit Id gives null; an Id found in the lookup gives its
				// `Nome`; an Id not found gives `string.Empty`. Example: `IdUnidadeDeNegocio` 4
				// with no key 4 yields an empty string, not null.
				item.NomeDaUnidadeDeNegocio = (item.IdUnidadeDeNegocio.HasValue ? (this.UnidadesDeNegocios.ContainsKey(item.IdUnidadeDeNegocio.Value) ? this.UnidadesDeNegocios[item.IdUnidadeDeNegocio.Value].Nome : string.Empty) : null);
			}
		}
		
		private void normalizaItensDeImobilizado()
		{
			// Grouping uses the Id together with its texts, so each distinct combination becomes
			// one entry. Example: two rows with Id 3, fleet code "X" and the same description
			// collapse to a single entry under key 3. If rows with the same Id carry different
			// texts, for example one with a null description, two groups share the key and
			// `ToDictionary` throws `ArgumentException`.
			var itensDeImobilizado = from item in this.Itens
						group item by new {
							item.IdItemDeImobilizado,
							item.CodigoDeFrota,
							item.DescricaoDoItemDeImobilizado
						} into grupo
						select new ItemDeImobilizado {
							Id = grupo.Key.IdItemDeImobilizado,
							CodigoDeFrota = grupo.Key.CodigoDeFrota,
							Descricao = grupo.Key.DescricaoDoItemDeImobilizado
						};

			this.ItensDeImobilizado = itensDeImobilizado.ToDictionary(c => c.Id);
		}
		
		private void normalizaCategoriasDeImobilizado()
		{
			// Same Id-plus-text grouping as for asset items: one entry per category Id, or an
			// `ArgumentException` from `ToDictionary` when one Id appears with two different
			// names.
			var categoriasDeImobilizado = from item in this.Itens
						group item by new {
							item.IdCategoriaDeImobilizado,
							item.NomeDaCategoriaDeImobilizado
						} into grupo
						select new CategoriaDeImobilizado {
							Id = grupo.Key.IdCategoriaDeImobilizado,
							Nome = grupo.Key.NomeDaCategoriaDeImobilizado
						};

			this.CategoriasDeImobilizado = categoriasDeImobilizado.ToDictionary(c => c.Id);
		}
		
		private void normalizaTiposDeManutencao()
		{
			// One entry per maintenance-type Id; differing descriptions for the same Id make
			// `ToDictionary` throw.
			var tiposDeManutencoes = from item in this.Itens
						group item by new {
							item.IdTipoDeManutencao,
							item.DescricaoDoTipoDeManutencao
						} into grupo
						select new TipoDeManutencao {
							Id = grupo.Key.IdTipoDeManutencao,
							Descricao = grupo.Key.DescricaoDoTipoDeManutencao
						};

			this.TiposDeManutencoes = tiposDeManutencoes.ToDictionary(e => e.Id);
		}
		
		private void normalizaUnidadesDeNegocio()
		{
			// Rows without a unit Id are skipped, so the unit lookup has no entry for them, and
			// `Denormaliza` gives those rows null for the unit name.
			var unidadesDeNegocios = from item in this.Itens
						where item.IdUnidadeDeNegocio.HasValue
						group item by new {
							// Projecting `.Value` names this anonymous-type member `Value`, which
							// is why the select below reads `grupo.Key.Value`.
							item.IdUnidadeDeNegocio.Value,
							item.NomeDaUnidadeDeNegocio
						} into grupo
						select new UnidadeDeNegocio {
							Id = grupo.Key.Value,
							Nome = grupo.Key.NomeDaUnidadeDeNegocio
						};

			this.UnidadesDeNegocios = unidadesDeNegocios.ToDictionary(e => e.Id);
		}
	}
}
