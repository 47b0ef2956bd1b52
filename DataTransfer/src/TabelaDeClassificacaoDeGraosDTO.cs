/*
 * Carries a grain classification table through a DataContract serializer, together with its nested
 * variables and each variable's parameters and deductions. It also computes a display description
 * and a precedence order of the variables. Every property setter stores the value and raises
 * change notification through DTOBase only when the value differs, so listeners see each real
 * change once. Variavel and Parametro each offer Copia to fill an existing instance and Clona to
 * build a new one, and Variavel clones its child lists element by element.
 * VariaveisEmOrdemDePrecedencia follows Deducoes links between variables so that a variable's
 * deduction targets are placed ahead of it where the links allow.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Constants;

namespace DataTransfer.DTO {
	/// <summary>
	/// The short contract and member names (DC128, A, B and so on) are the names that appear in the
	/// serialized data. Renaming a C# property leaves the format unchanged, but editing these
	/// strings changes what the other side must read.
	/// </summary>
	[DataContract(Name = "DC128")]
	public class TabelaDeClassificacaoDeGraosDTO : DTOBase {
		#region Propriedades

		/// <summary>
		/// Hidden from the debugger's variable view so only the property appears there.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

		[DataMember(Name = "A")]
		public int Id {
			get { return this.id; }
			set {
				if (this.id != value) {
					this.id = value;
					this.NotifyPropertyChanged(PropertyNames.Id);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

		/// <summary>
		/// Object Equals on arrays compares references, so assigning a new array with the same
		/// bytes still raises the notification. With EmitDefaultValue false, a null stamp is left
		/// out of the serialized output.
		/// </summary>
		[DataMember(Name = "B", EmitDefaultValue = false)]
		public byte[] TimeStamp {
			get { return this.timeStamp; }
			set {
				if (!Equals(this.timeStamp, value)) {
					this.timeStamp = value;
					this.NotifyPropertyChanged(PropertyNames.TimeStamp);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idCultura;

		[DataMember(Name = "C")]
		public int IdCultura {
			get { return this.idCultura; }
			set {
				if (this.idCultura != value) {
					this.idCultura = value;
					this.NotifyPropertyChanged(PropertyNames.IdCultura);
				}
			}
		}

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        [DataMember(Name = "D")]
        public string Nome {
            get { return this.nome; }
            set {
                if (!string.Equals(this.nome, value, System.StringComparison.Ordinal)) {
                    this.nome = value;
                    // Descricao is derived from Nome, so both names are notified when Nome
                    // changes.
                    this.NotifyPropertyChanged(PropertyNames.Descricao);
                    this.NotifyPropertyChanged(PropertyNames.Nome);
                }
            }
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool ativa;

		[DataMember(Name = "E")]
		public bool Ativa {
			get { return this.ativa; }
			set {
				if (this.ativa != value) {
					this.ativa = value;
					this.NotifyPropertyChanged(PropertyNames.Ativa);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDaCultura;

		[DataMember(Name = "F")]
		public string NomeDaCultura {
			get { return this.nomeDaCultura; }
			set {
				if (!string.Equals(this.nomeDaCultura, value, System.StringComparison.Ordinal)) {
					this.nomeDaCultura = value;
					this.NotifyPropertyChanged(PropertyNames.NomeDaCultura);
				}
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Variavel> variaveis;

		/// <summary>
		/// The list is compared by reference, so adding or removing items in place raises nothing;
		/// only replacing the list notifies. VariaveisEmOrdemDePrecedencia is computed from this
		/// list, hence its notification as well.
		/// </summary>
		[DataMember(Name = "G")]
		public List<Variavel> Variaveis {
			get { return this.variaveis; }
			set {
				if (!Equals(this.variaveis, value)) {
					this.variaveis = value;
					this.NotifyPropertyChanged(PropertyNames.VariaveisEmOrdemDePrecedencia);
					this.NotifyPropertyChanged(PropertyNames.Variaveis);
				}
			}
		}

		
		/// <summary>
		/// Not a data member, so it is computed wherever it is read rather than sent. It uppercases
		/// Nome and prefixes "TABELA " unless the uppercased name already contains that word:
		/// "Soja" gives "TABELA SOJA", and "Tabela Milho" gives "TABELA MILHO". Nome must be
		/// non-null because ToUpper is called on it.
		/// </summary>
		public string Descricao {
			get { return this.Nome.ToUpper().Contains("TABELA") ? this.Nome.ToUpper() : string.Format("TABELA {0}", this.Nome.ToUpper()) ; }
		}

		[DataContract(Name = "DC129")]
		public class Variavel : DTOBase {
			#region Propriedades

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;

			[DataMember(Name = "A")]
			public int Id {
				get { return this.id; }
				set {
					if (this.id != value) {
						this.id = value;
						this.NotifyPropertyChanged(PropertyNames.Id);
					}
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idTabela;

			[DataMember(Name = "B")]
			public int IdTabela {
				get { return this.idTabela; }
				set {
					if (this.idTabela != value) {
						this.idTabela = value;
						this.NotifyPropertyChanged(PropertyNames.IdTabela);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int sequencia;
		
			[DataMember(Name = "C")]
			public int Sequencia {
				get { return this.sequencia; }
				set {
					if (this.sequencia != value) {
						this.sequencia = value;
						this.NotifyPropertyChanged(PropertyNames.Sequencia);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nome;
		
			[DataMember(Name = "D")]
			public string Nome {
				get { return this.nome; }
				set {
					if (!string.Equals(this.nome, value, System.StringComparison.Ordinal)) {
						this.nome = value;
						this.NotifyPropertyChanged(PropertyNames.Nome);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal tolerancia;

			[DataMember(Name = "E")]
			public decimal Tolerancia {
				get { return this.tolerancia; }
				set {
					if (!decimal.Equals(this.tolerancia, value)) {
						this.tolerancia = value;
						this.NotifyPropertyChanged(PropertyNames.Tolerancia);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string metodoDeArredondamento;
		
			[DataMember(Name = "F")]
			public string MetodoDeArredondamento {
				get { return this.metodoDeArredondamento; }
				set {
					if (!string.Equals(this.metodoDeArredondamento, value, System.StringComparison.Ordinal)) {
						this.metodoDeArredondamento = value;
						this.NotifyPropertyChanged(PropertyNames.MetodoDeArredondamento);
					}
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool deduzirTolerancia;
		
			[DataMember(Name = "G")]
			public bool DeduzirTolerancia {
				get { return this.deduzirTolerancia; }
				set {
					if (this.deduzirTolerancia != value) {
						this.deduzirTolerancia = value;
						this.NotifyPropertyChanged(PropertyNames.DeduzirTolerancia);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private bool toleranciaConjunta;
		
			[DataMember(Name = "H")]
			public bool ToleranciaConjunta {
				get { return this.toleranciaConjunta; }
				set {
					if (this.toleranciaConjunta != value) {
						this.toleranciaConjunta = value;
						this.NotifyPropertyChanged(PropertyNames.ToleranciaConjunta);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Parametro> parametros;
		
			[DataMember(Name = "I")]
			public List<Parametro> Parametros {
				get { return this.parametros; }
				set {
					if (!Equals(this.parametros, value)) {
						this.parametros = value;
						this.NotifyPropertyChanged(PropertyNames.Parametros);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<Deducao> deducoes;

			[DataMember(Name = "J")]
			public List<Deducao> Deducoes {
				get { return this.deducoes; }
				set {
					if (!Equals(this.deducoes, value)) {
						this.deducoes = value;
						this.NotifyPropertyChanged(PropertyNames.Deducoes);
					}
				}
			}
			#endregion

			#region Métodos

			/// <summary>
			/// Scalar fields go through the setters, so destino raises a notification for each
			/// value that changes. Parametros and Deducoes get new lists filled with clones, so
			/// editing the copy's children leaves origem's untouched. Both origem lists must be
			/// non-null or the foreach throws.
			/// </summary>
			public static void Copia(Variavel origem, Variavel destino) {
				destino.Id = origem.Id;
				destino.IdTabela = origem.IdTabela;
				destino.Sequencia = origem.Sequencia;
				destino.Nome = origem.Nome;
				destino.Tolerancia = origem.Tolerancia;
				destino.MetodoDeArredondamento = origem.MetodoDeArredondamento;
				destino.DeduzirTolerancia = origem.DeduzirTolerancia;
				destino.ToleranciaConjunta = origem.ToleranciaConjunta;
				destino.Parametros = new List<Parametro>();
				foreach (var parametro in origem.Parametros) {
					destino.Parametros.Add(parametro.Clona());
				}
				destino.Deducoes = new List<Deducao>();
				foreach (var deducao in origem.Deducoes) {
					destino.Deducoes.Add(deducao.Clona());
				}

			}

			/// <summary>
			/// Builds an empty instance and lets Copia fill it, so a clone and a Copia target get
			/// the same fields.
			/// </summary>
			public Variavel Clona(){
				Variavel clone = new Variavel();
				Copia(this, clone);
				return clone;
			}

			#endregion
		}
		
		[DataContract(Name = "DC171")]
		public class Parametro : DTOBase {
			#region Propriedades

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;
		
			[DataMember(Name = "A")]
			public int Id {
				get { return this.id; }
				set {
					if (this.id != value) {
						this.id = value;
						this.NotifyPropertyChanged(PropertyNames.Id);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idVariavel;
		
			[DataMember(Name = "B")]
			public int IdVariavel {
				get { return this.idVariavel; }
				set {
					if (this.idVariavel != value) {
						this.idVariavel = value;
						this.NotifyPropertyChanged(PropertyNames.IdVariavel);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal tolerancia;
		
			[DataMember(Name = "C")]
			public decimal Tolerancia {
				get { return this.tolerancia; }
				set {
					if (!decimal.Equals(this.tolerancia, value)) {
						this.tolerancia = value;
						this.NotifyPropertyChanged(PropertyNames.Tolerancia);
					}
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal desconto;

			[DataMember(Name = "D")]
			public decimal Desconto {
				get { return this.desconto; }
				set {
					if (!decimal.Equals(this.desconto, value)) {
						this.desconto = value;
						this.NotifyPropertyChanged(PropertyNames.Desconto);
					}
				}
			}


			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idTabela;
		
			/// <summary>
			/// IgnoreDataMember keeps this out of serialization, so after deserialization it holds
			/// 0 until set locally.
			/// </summary>
			[IgnoreDataMember]
			public int IdTabela {
				get { return this.idTabela; }
				set {
					if (this.idTabela != value) {
						this.idTabela = value;
						this.NotifyPropertyChanged(PropertyNames.IdTabela);
					}
				}
			}
			#endregion

			#region Métodos

			/// <summary>
			/// All fields are value types, so plain assignment yields an independent copy,
			/// including the unserialized IdTabela.
			/// </summary>
			public static void Copia(Parametro origem, Parametro destino) {
				destino.Id = origem.Id;
				destino.IdVariavel = origem.IdVariavel;
				destino.Tolerancia = origem.Tolerancia;
				destino.Desconto = origem.Desconto;
				destino.IdTabela = origem.IdTabela;
			}

			public Parametro Clona() {
				Parametro clone = new Parametro();
				Copia(this, clone);
				return clone;
			}
			#endregion
		}
		#endregion

		public class Deducao : DTOBase {
			#region Propriedades
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;
		
			[DataMember(Name = "A")]
			public int Id {
				get { return this.id; }
				set {
					if (this.id != value) {
						this.id = value;
						this.NotifyPropertyChanged(PropertyNames.Id);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idVariavel;
		
			[DataMember(Name = "B")]
			public int IdVariavel {
				get { return this.idVariavel; }
				set {
					if (this.idVariavel != value) {
						this.idVariavel = value;
						this.NotifyPropertyChanged(PropertyNames.IdVariavel);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idVariavelDeducao;
		
			/// <summary>
			/// Id of the variable this deduction points to; incluiPrecedentes looks it up among the
			/// table's Variaveis to place that variable first.
			/// </summary>
			[DataMember(Name = "C")]
			public int IdVariavelDeducao {
				get { return this.idVariavelDeducao; }
				set {
					if (this.idVariavelDeducao != value) {
						this.idVariavelDeducao = value;
						this.NotifyPropertyChanged(PropertyNames.IdVariavelDeducao);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nomeVariavel;
		
			[DataMember(Name = "D")]
			public string NomeVariavel {
				get { return this.nomeVariavel; }
				set {
					if (!string.Equals(this.nomeVariavel, value, System.StringComparison.Ordinal)) {
						this.nomeVariavel = value;
						this.NotifyPropertyChanged(PropertyNames.NomeVariavel);
					}
				}
			}
		
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nomeVariavelDeducao;
		
			[DataMember(Name = "E")]
			public string NomeVariavelDeducao {
				get { return this.nomeVariavelDeducao; }
				set {
					if (!string.Equals(this.nomeVariavelDeducao, value, System.StringComparison.Ordinal)) {
						this.nomeVariavelDeducao = value;
						this.NotifyPropertyChanged(PropertyNames.NomeVariavelDeducao);
					}
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idTabela;
		
			[IgnoreDataMember]
			public int IdTabela {
				get { return this.idTabela; }
				set {
					if (this.idTabela != value) {
						this.idTabela = value;
						this.NotifyPropertyChanged(PropertyNames.IdTabela);
					}
				}
			}
			#endregion

			#region Métodos
			public static void Copia(Deducao origem, Deducao destino) {
				destino.Id = origem.Id;
				destino.IdVariavel = origem.IdVariavel;
				destino.IdVariavelDeducao = origem.IdVariavelDeducao;
				destino.NomeVariavel = origem.NomeVariavel;
				destino.NomeVariavelDeducao = origem.NomeVariavelDeducao;
			}

			public Deducao Clona() {
				Deducao clone = new Deducao();
				Copia(this, clone);
				return clone;
			}
			#endregion
		}
		
		/// <summary>
		/// Recomputed on every read, returning a new list each time, and Variaveis must be
		/// non-null. For each variable in list order, its deduction targets are added first through
		/// incluiPrecedentes and then the variable itself, keyed by Id, so each Id appears once and
		/// the first variable with a given Id wins. Example: Variaveis [A (Id 1, deduction to 2), B
		/// (Id 2)] adds B and then A, and B's own turn finds it already present.
		/// </summary>
		public List<Variavel> VariaveisEmOrdemDePrecedencia {
			get {
				Dictionary<int, Variavel> result = new Dictionary<int, Variavel>();
				foreach (var origem in this.Variaveis) {
					this.incluiPrecedentes(origem, result);
					if (!result.ContainsKey(origem.Id)) {
						result.Add(origem.Id, origem);
					}
				}

				// Debug.WriteLine calls are removed outside DEBUG builds; the loop only traces
				// names and does not change the result.
				foreach (var variavel in result.Values) {
					Debug.WriteLine(variavel.Nome);
				}
				return result.Values.ToList();
			}
		}

		/// <summary>
		/// Starts a fresh visited set for each top-level variable, so a variable walked for one
		/// entry can be walked again for the next. The shared result dictionary keeps those repeat
		/// walks from adding duplicates.
		/// </summary>
		private void incluiPrecedentes(Variavel variavel, Dictionary<int, Variavel> result) {
			this.incluiPrecedentes(variavel, result, new HashSet<int>());
		}

		private void incluiPrecedentes(Variavel variavel, Dictionary<int, Variavel> result, HashSet<int> visitados) {
			// Marking the variable visited before following its deductions stops recursion on
			// cycles. With A deducting B and B deducting A, the walk from A enters B, finds A
			// already visited and returns.
			if (!visitados.Add(variavel.Id))
				return;
			foreach (var deducao in variavel.Deducoes) {
				// A target that is already placed needs no further walk.
				if (result.ContainsKey(deducao.IdVariavelDeducao))
					continue;
				// A deduction whose target Id is not in Variaveis is skipped; with duplicate Ids,
				// the first match is used.
				var variavelDeducao = this.Variaveis.FirstOrDefault(v => v.Id == deducao.IdVariavelDeducao);
				if (variavelDeducao == null)
					continue;
				// Places the target's own precedents first, depth first.
				this.incluiPrecedentes(variavelDeducao, result, visitados);
				// The recursion may already have added this target through a cycle. With A
				// deducting B, B deducting C and C deducting B, the walk from A reaches C, whose
				// loop adds B, so B is already present when control returns to A's loop.
				if(result.ContainsKey(variavelDeducao.Id))
					continue;
				result.Add(variavelDeducao.Id, variavelDeducao);
			}
		}

	}
}
