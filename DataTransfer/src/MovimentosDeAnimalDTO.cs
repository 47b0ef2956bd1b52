using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Constants.VO;

namespace DataTransfer.DTO
{
	/// <summary>Esta classe tem como finalidade atender a solicitação tardia por uma demonstração para venda do produto. </summary>
	public class MovimentosDeAnimalDTO : DTOBase
	{
		#region Atributos e Propriedades

		/// <summary>Identificador do animal. </summary>
		public int IdAnimal
		{
			get { return this.idAnimal; }
			set
			{
				if (this.idAnimal == value)
					return;
				this.idAnimal = value;
				this.OnPropertyChanged(PropertyNames.IdAnimal);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		int idAnimal;

		/// <summary>Propriedade da classe. </summary>
		public string CodigoDoAnimal
		{
			get { return this.codigoDoAnimal; }
			set
			{
				if (object.Equals(this.codigoDoAnimal, value))
					return;
				this.codigoDoAnimal = value;
				this.OnPropertyChanged(PropertyNames.CodigoDoAnimal);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string codigoDoAnimal;

		/// <summary>Propriedade da classe. </summary>
		public string CategoriaDoAnimal
		{
			get { return this.categoriaDoAnimal; }
			set
			{
				if (object.Equals(this.categoriaDoAnimal, value))
					return;
				this.categoriaDoAnimal = value;
				this.OnPropertyChanged(PropertyNames.CategoriaDoAnimal);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string categoriaDoAnimal;

		/// <summary>Propriedade da classe. </summary>
		public string RacaDoAnimal
		{
			get { return this.racaDoAnimal; }
			set
			{
				if (object.Equals(this.racaDoAnimal, value))
					return;
				this.racaDoAnimal = value;
				this.OnPropertyChanged(PropertyNames.RacaDoAnimal);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string racaDoAnimal;

		/// <summary>Propriedade da classe. </summary>
		public string ProcedenciaDoAnimal
		{
			get { return this.procedenciaDoAnimal; }
			set
			{
				if (object.Equals(this.procedenciaDoAnimal, value))
					return;
				this.procedenciaDoAnimal = value;
				this.OnPropertyChanged(PropertyNames.ProcedenciaDoAnimal);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string procedenciaDoAnimal;

		/// <summary>Propriedade da classe. </summary>
		public string NumeroDaGTA
		{
			get { return this.numeroDaGTA; }
			set
			{
				if (object.Equals(this.numeroDaGTA, value))
					return;
				this.numeroDaGTA = value;
				this.OnPropertyChanged(PropertyNames.NumeroDaGTA);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string numeroDaGTA;

		/// <summary>Propriedade da classe. </summary>
		public string NomeDaEmpresaGTA
		{
			get { return this.nomeDaEmpresaGTA; }
			set
			{
				if (object.Equals(this.nomeDaEmpresaGTA, value))
					return;
				this.nomeDaEmpresaGTA = value;
				this.OnPropertyChanged(PropertyNames.NomeDaEmpresaGTA);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		string nomeDaEmpresaGTA;

		/// <summary>Resumo dos movimentos de um animal. </summary>
		public List<Item> Itens
		{
			get { return this.itens; }
			set
			{
				// Compares list references only, so adding or removing items in the same list
				// raises no notification for Itens.
				if (object.Equals(this.itens, value))
					return;
				this.itens = value;
				this.OnPropertyChanged(PropertyNames.Itens);
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		List<Item> itens;

		#endregion
		#region Classe

		/// <summary>
		/// The short contract and member names ("DC189", "A" to "H") are the names on the wire.
		/// Renaming them breaks compatibility with data already serialized.
		/// </summary>
		[DataContract(Name = "DC189", Namespace = "")]
		public class Item : DTOBase
		{
			#region Atributos e Propriedades

			/// <summary>Identificador do movimento. </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int IdMovimento
			{
				get { return this.idMovimento; }
				set
				{
					if (this.idMovimento == value)
						return;
					this.idMovimento = value;
					this.OnPropertyChanged(PropertyNames.IdMovimento);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			int idMovimento;

			/// <summary>Data de movimento de um determinado animal ou lote. </summary>
			[DataMember(Name = "B", EmitDefaultValue = false)]
			public DateTime Data
			{
				get { return this.data; }
				set
				{
					// Unlike the other setters, this uses DateTime ==, which compares ticks only
					// and ignores Kind. A value equal in ticks but with a different Kind is
					// therefore ignored.
					if (this.data == value)
						return;
					// Keeps the ticks as given and only marks them as Utc, with no time zone
					// conversion.
					this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					this.OnPropertyChanged(PropertyNames.Data);
				}
			}
			DateTime data;

			/// <summary>Identificador do tipo de movimento, relacionado ao id do tipo de movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int IdTipoDeMovimento
			{
				get { return this.idTipoDeMovimento; }
				set
				{
					if (this.idTipoDeMovimento == value)
						return;
					this.idTipoDeMovimento = value;
					// TipoDeMovimento, Natureza, IsEntrada, IsSaida and IsPesagem have no setters
					// of their own and are all derived from this id, so they are notified here.
					// Any new property derived from the id must be added to this list.
					this.OnPropertyChanged(PropertyNames.TipoDeMovimento);//Dependência 
					this.OnPropertyChanged(PropertyNames.Natureza);//Dependência
					this.OnPropertyChanged(PropertyNames.IsEntrada);//Dependência
					this.OnPropertyChanged(PropertyNames.IsSaida);//Dependência
					this.OnPropertyChanged(PropertyNames.IsPesagem);//Dependência
					// IdTipoDeMovimento itself is raised last, after all the properties that
					// depend on it.
					this.OnPropertyChanged(PropertyNames.IdTipoDeMovimento);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			int idTipoDeMovimento;

			/// <summary>número de documento do movimento de um determinado animal ou lote. </summary>
			[DataMember(Name = "D", EmitDefaultValue = false)]
			public string NumeroDocumento
			{
				get { return this.numeroDocumento; }
				set
				{
					if (object.Equals(this.numeroDocumento, value))
						return;
					this.numeroDocumento = value;
					this.OnPropertyChanged(PropertyNames.NumeroDocumento);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			string numeroDocumento;

			/// <summary>Nome do local relacionado a este movimento. </summary>
			[DataMember(Name = "E", EmitDefaultValue = false)]
			public string NomeDoLocal
			{
				get { return this.nomeDoLocal; }
				set
				{
					if (object.Equals(this.nomeDoLocal, value))
						return;
					this.nomeDoLocal = value;
					this.OnPropertyChanged(PropertyNames.NomeDoLocal);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeDoLocal;

			/// <summary>Peso do animal no movimento. </summary>
			[DataMember(Name = "F", EmitDefaultValue = false)]
			public decimal Peso
			{
				get { return this.peso; }
				set
				{
					if (object.Equals(this.peso, value))
						return;
					this.peso = value;
					this.OnPropertyChanged(PropertyNames.Peso);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal peso;

			/// <summary>Valor do movimento de um determinado animal ou lote. </summary>
			[DataMember(Name = "G", EmitDefaultValue = false)]
			public decimal Valor
			{
				get { return this.valor; }
				set
				{
					if (object.Equals(this.valor, value))
						return;
					this.valor = value;
					this.OnPropertyChanged(PropertyNames.Valor);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			decimal valor;

			/// <summary>Observações do movimento de um determinado animal ou lote. </summary>
			[DataMember(Name = "H", EmitDefaultValue = false)]
			public string Observacoes
			{
				get { return this.observacoes; }
				set
				{
					if (object.Equals(this.observacoes, value))
						return;
					this.observacoes = value;
					this.OnPropertyChanged(PropertyNames.Observacoes);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			string observacoes;

			/// <summary>Identificador do animal. </summary>
			[IgnoreDataMember]
			public int IdAnimal
			{
				get { return this.idAnimal; }
				set
				{
					if (this.idAnimal == value)
						return;
					this.idAnimal = value;
					this.OnPropertyChanged(PropertyNames.IdAnimal);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			int idAnimal;

			/// <summary>número de gta do movimento de um determinado animal ou lote. </summary>
			[IgnoreDataMember]
			public string NumeroDaGTA
			{
				get { return this.numeroDaGTA; }
				set
				{
					if (object.Equals(this.numeroDaGTA, value))
						return;
					this.numeroDaGTA = value;
					this.OnPropertyChanged(PropertyNames.NumeroDaGTA);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			string numeroDaGTA;

			/// <summary>Nome da empresa da gta do movimento de um determinado animal ou lote. </summary>
			[IgnoreDataMember]
			public string NomeDaEmpresaGTA
			{
				get { return this.nomeDaEmpresaGTA; }
				set
				{
					if (object.Equals(this.nomeDaEmpresaGTA, value))
						return;
					this.nomeDaEmpresaGTA = value;
					this.OnPropertyChanged(PropertyNames.NomeDaEmpresaGTA);
				}
			}
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
			string nomeDaEmpresaGTA;

			#endregion
			#region Propriedades Auxiliares

			/// <summary>Objeto do tipo de movimento no movimento de rebanho, cuja chave é IdMovimentoDeRebanho, relacionado ao id do tipo de movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			public TipoDeMovimentoDeRebanhoVO TipoDeMovimento
			{
				// This is computed on every read. Its result for an id that
				// TipoDeMovimentoDeRebanhoVO.Tipo does not recognize depends on that method.
				get { return TipoDeMovimentoDeRebanhoVO.Tipo(this.IdTipoDeMovimento); }
			}

			/// <summary>Informa se é uma entrada, saida ou pesagem no movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			public string Natureza
			{
				// If TipoDeMovimento returns null, this getter throws a NullReferenceException,
				// and so do the three flags below it.
				get { return this.TipoDeMovimento.Natureza; }
			}

			/// <summary>Informa se é uma entrada no movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			public bool IsEntrada
			{
				// This is an exact, case-sensitive, accented comparison with the Natureza text.
				// Any change in the spelling of the VO text makes all three flags false.
				get { return this.Natureza == "Entrada"; }
			}

			/// <summary>Informa se é uma saida no movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			public bool IsSaida
			{
				get { return this.Natureza == "Saída"; }
			}

			/// <summary>Informa se é uma pesagem no movimento de rebanho(Constants.VO.TipoDeMovimentoDeRebanhoVO). </summary>
			public bool IsPesagem
			{
				get { return this.Natureza == "Pesagem"; }
			}

			#endregion
		}
		#endregion
	}
}
