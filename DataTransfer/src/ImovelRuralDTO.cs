/*
 * Holds one rural property record as a change-notifying data object, with two nested row types for
 * its counterparts and its explorations, each kept in a list on the parent. Every property is
 * written through a setter that compares the old and new values. The kind of comparison chosen for
 * each field type therefore decides what counts as a change. The nested types add Copia, which
 * pushes each property of one instance into another through those setters, and Clona, which builds
 * a fresh instance and fills it with Copia. A property name used in more than one type, such as
 * Id, raises the same PropertyChangedEventArgsCache member in each.
 */
using System;
using System.Collections.Generic;
using Infra;
using System.Diagnostics;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using Constants;

namespace DataTransfer.DTO {
	/// <summary>
	/// Each setter returns early when the new value equals the stored one. Only an actual change is
	/// stored and followed by the call that uses the matching PropertyChangedEventArgsCache member.
	/// </summary>
	public class ImovelRuralDTO : DTOBase {

		/// <summary>
		/// The DebuggerBrowsable attribute hides the backing field in the debugger, so only the
		/// public property shows when an instance is inspected.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;
		public int Id {
			get {
				return this.id;
			}
			set {
				if ((this.id == value)) return;
				this.id = value;
				// OnPropertyChanged runs only after the field is assigned, so a handler that reads
				// Id during the notification sees the new value.
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Byte[] timeStamp;
		public Byte[] TimeStamp {
			get {
				return this.timeStamp;
			}
			set {
				// object.Equals on arrays compares references, not contents. A new byte array
				// holding the same bytes as the stored one counts as a change and is notified,
				// while altering bytes inside the stored array raises nothing.
				if ((object.Equals(this.timeStamp, value))) return;
				this.timeStamp = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string matricula;
		public string Matricula {
			get {
				return this.matricula;
			}
			set {
				// Ordinal comparison is case-sensitive and culture-blind, so going from "abc" to
				// "ABC" is a change. Null against null returns early, but null against an empty
				// string counts as a change; every string setter here follows this rule.
				if ((string.Equals(this.matricula, value, StringComparison.Ordinal))) return;
				this.matricula = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Matricula);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nirf;
		public string Nirf {
			get {
				return this.nirf;
			}
			set {
				if ((string.Equals(this.nirf, value, StringComparison.Ordinal))) return;
				this.nirf = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Nirf);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string caepf;
		public string Caepf {
			get {
				return this.caepf;
			}
			set {
				if ((string.Equals(this.caepf, value, StringComparison.Ordinal))) return;
				this.caepf = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Caepf);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Nullable<int> idInscricaoEstadual;
		public System.Nullable<int> IdInscricaoEstadual {
			get {
				return this.idInscricaoEstadual;
			}
			set {
				// Lifted equality on Nullable<int>: null equals null and returns early, while null
				// against 0 counts as a change, so clearing the value to null raises the
				// notification.
				if ((this.idInscricaoEstadual == value)) return;
				this.idInscricaoEstadual = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdInscricaoEstadual);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string numeroDaInscricaoEstadual;
		public string NumeroDaInscricaoEstadual {
			get {
				return this.numeroDaInscricaoEstadual;
			}
			set {
				if ((string.Equals(this.numeroDaInscricaoEstadual, value, StringComparison.Ordinal))) return;
				this.numeroDaInscricaoEstadual = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaInscricaoEstadual);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isImovelPrincipalDaInscricao;
		public bool IsImovelPrincipalDaInscricao {
			get {
				return this.isImovelPrincipalDaInscricao;
			}
			set {
				if ((this.isImovelPrincipalDaInscricao == value)) return;
				this.isImovelPrincipalDaInscricao = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IsImovelPrincipalDaInscricao);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isHabilitadoParaLancamentos;
		public bool IsHabilitadoParaLancamentos {
			get {
				return this.isHabilitadoParaLancamentos;
			}
			set {
				if ((this.isHabilitadoParaLancamentos == value)) return;
				this.isHabilitadoParaLancamentos = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IsHabilitadoParaLancamentos);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nome;
		public string Nome {
			get {
				return this.nome;
			}
			set {
				if ((string.Equals(this.nome, value, StringComparison.Ordinal))) return;
				this.nome = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string endereco;
		public string Endereco {
			get {
				return this.endereco;
			}
			set {
				if ((string.Equals(this.endereco, value, StringComparison.Ordinal))) return;
				this.endereco = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Endereco);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string numero;
		public string Numero {
			get {
				return this.numero;
			}
			set {
				if ((string.Equals(this.numero, value, StringComparison.Ordinal))) return;
				this.numero = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Numero);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string complemento;
		public string Complemento {
			get {
				return this.complemento;
			}
			set {
				if ((string.Equals(this.complemento, value, StringComparison.Ordinal))) return;
				this.complemento = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Complemento);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string bairro;
		public string Bairro {
			get {
				return this.bairro;
			}
			set {
				if ((string.Equals(this.bairro, value, StringComparison.Ordinal))) return;
				this.bairro = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Bairro);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idMunicipio;
		public int IdMunicipio {
			get {
				return this.idMunicipio;
			}
			set {
				// Unlike IdInscricaoEstadual this id is a plain int, so an unset value reads as 0
				// rather than null.
				if ((this.idMunicipio == value)) return;
				this.idMunicipio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdMunicipio);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string cep;
		public string Cep {
			get {
				return this.cep;
			}
			set {
				if ((string.Equals(this.cep, value, StringComparison.Ordinal))) return;
				this.cep = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Cep);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoMunicipio;
		public string NomeDoMunicipio {
			get {
				return this.nomeDoMunicipio;
			}
			set {
				if ((string.Equals(this.nomeDoMunicipio, value, StringComparison.Ordinal))) return;
				this.nomeDoMunicipio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoMunicipio);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string codigoIbgeDoMunicipio;
		public string CodigoIbgeDoMunicipio {
			get {
				return this.codigoIbgeDoMunicipio;
			}
			set {
				if ((string.Equals(this.codigoIbgeDoMunicipio, value, StringComparison.Ordinal))) return;
				this.codigoIbgeDoMunicipio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoIbgeDoMunicipio);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string siglaDoEstado;
		public string SiglaDoEstado {
			get {
				return this.siglaDoEstado;
			}
			set {
				if ((string.Equals(this.siglaDoEstado, value, StringComparison.Ordinal))) return;
				this.siglaDoEstado = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.SiglaDoEstado);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ImovelRuralDTO.Contraparte> contrapartes;
		public List<ImovelRuralDTO.Contraparte> Contrapartes {
			get {
				return this.contrapartes;
			}
			set {
				// The list is compared by reference. Adding to or removing from the list already
				// held raises nothing, while assigning another list with identical items counts as
				// a change. The getter hands out the stored list itself, so callers can alter it
				// without this setter running.
				if ((object.Equals(this.contrapartes, value))) return;
				this.contrapartes = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Contrapartes);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ImovelRuralDTO.Exploracao> exploracoes;
		public List<ImovelRuralDTO.Exploracao> Exploracoes {
			get {
				return this.exploracoes;
			}
			set {
				// Same reference rule as Contrapartes: only swapping in a different list object
				// notifies.
				if ((object.Equals(this.exploracoes, value))) return;
				this.exploracoes = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Exploracoes);
			}
		}

		/// <summary>
		/// One counterpart row for the property, tied to it by IdImovel; instances are held in the
		/// parent's Contrapartes list.
		/// </summary>
		public class Contraparte : DTOBase {

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;
			public int Id {
				get {
					return this.id;
				}
				set {
					if ((this.id == value)) return;
					this.id = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idImovel;
			public int IdImovel {
				get {
					return this.idImovel;
				}
				set {
					if ((this.idImovel == value)) return;
					this.idImovel = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdImovel);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int codigoDoTipo;
			public int CodigoDoTipo {
				get {
					return this.codigoDoTipo;
				}
				set {
					if ((this.codigoDoTipo == value)) return;
					this.codigoDoTipo = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDoTipo);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private System.Nullable<int> idEmpresa;
			public System.Nullable<int> IdEmpresa {
				get {
					return this.idEmpresa;
				}
				set {
					// IdEmpresa is nullable here but a plain int in Exploracao, yet both raise the
					// same cache member; here null is a value of its own, distinct from 0.
					if ((this.idEmpresa == value)) return;
					this.idEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nomeDaEmpresa;
			public string NomeDaEmpresa {
				get {
					return this.nomeDaEmpresa;
				}
				set {
					if ((string.Equals(this.nomeDaEmpresa, value, StringComparison.Ordinal))) return;
					this.nomeDaEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string cnpjCpfDaEmpresa;
			public string CnpjCpfDaEmpresa {
				get {
					return this.cnpjCpfDaEmpresa;
				}
				set {
					if ((string.Equals(this.cnpjCpfDaEmpresa, value, StringComparison.Ordinal))) return;
					this.cnpjCpfDaEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CnpjCpfDaEmpresa);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nome;
			public string Nome {
				get {
					return this.nome;
				}
				set {
					if ((string.Equals(this.nome, value, StringComparison.Ordinal))) return;
					this.nome = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string natureza;
			public string Natureza {
				get {
					return this.natureza;
				}
				set {
					if ((string.Equals(this.natureza, value, StringComparison.Ordinal))) return;
					this.natureza = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Natureza);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string cnpj;
			public string Cnpj {
				get {
					return this.cnpj;
				}
				set {
					if ((string.Equals(this.cnpj, value, StringComparison.Ordinal))) return;
					this.cnpj = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Cnpj);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string cpf;
			public string Cpf {
				get {
					return this.cpf;
				}
				set {
					if ((string.Equals(this.cpf, value, StringComparison.Ordinal))) return;
					this.cpf = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Cpf);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal percentagemDeParticipacao;
			public decimal PercentagemDeParticipacao {
				get {
					return this.percentagemDeParticipacao;
				}
				set {
					// decimal.Equals compares numeric value and ignores scale. Going from 1.0m to
					// 1.00m returns early, so the stored value keeps its single decimal digit.
					if ((decimal.Equals(this.percentagemDeParticipacao, value))) return;
					this.percentagemDeParticipacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.PercentagemDeParticipacao);
				}
			}

			/// <summary>
			/// Writes all eleven properties of origem into destino through the setters. Destino
			/// raises one notification per property whose value differs, in the order of the
			/// assignments below, and none for those already equal. A null origem or destino throws
			/// NullReferenceException on the first assignment. A percentage numerically equal to
			/// the target's keeps the target's scale, as in the setter.
			/// </summary>
			public static void Copia(ImovelRuralDTO.Contraparte origem, ImovelRuralDTO.Contraparte destino) {
				destino.Cnpj = origem.Cnpj;
				destino.CnpjCpfDaEmpresa = origem.CnpjCpfDaEmpresa;
				destino.CodigoDoTipo = origem.CodigoDoTipo;
				destino.Cpf = origem.Cpf;
				destino.Id = origem.Id;
				destino.IdImovel = origem.IdImovel;
				destino.IdEmpresa = origem.IdEmpresa;
				destino.Natureza = origem.Natureza;
				destino.Nome = origem.Nome;
				destino.NomeDaEmpresa = origem.NomeDaEmpresa;
				destino.PercentagemDeParticipacao = origem.PercentagemDeParticipacao;
			}

			/// <summary>
			/// Starts from a new instance whose fields hold type defaults (0, null, 0m), so Copia
			/// notifies only for properties that differ from those defaults. For example, a source
			/// with Id 5 and Nome null yields an Id notification but none for Nome. The clone is a
			/// separate object, but its string properties refer to the same string instances.
			/// </summary>
			public ImovelRuralDTO.Contraparte Clona() {
				var novo = new ImovelRuralDTO.Contraparte();
				Copia(this, novo);
				return novo;
			}
		}

		/// <summary>
		/// One exploration row for the property, covering a date range. DataInicial and DataFinal
		/// are the only setters that alter the value before storing it.
		/// </summary>
		public class Exploracao : DTOBase {

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int id;
			public int Id {
				get {
					return this.id;
				}
				set {
					if ((this.id == value)) return;
					this.id = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idImovel;
			public int IdImovel {
				get {
					return this.idImovel;
				}
				set {
					if ((this.idImovel == value)) return;
					this.idImovel = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdImovel);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int idEmpresa;
			public int IdEmpresa {
				get {
					return this.idEmpresa;
				}
				set {
					if ((this.idEmpresa == value)) return;
					this.idEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
				}
			}

			private System.DateTime dataInicial;
			public System.DateTime DataInicial {
				get {
					return this.dataInicial;
				}
				set {
					// DateTime.Equals compares ticks only and ignores Kind, so a value with the
					// same clock reading as the stored one returns early whatever its Kind. For
					// example, with 10:00 Utc stored, an incoming 10:00 Local causes no change and
					// no notification.
					if ((System.DateTime.Equals(this.dataInicial, value))) return;
					// SpecifyKind only relabels the value as Utc and does not convert it: 10:00
					// Local is stored as 10:00 Utc, not as the equivalent UTC time.
					this.dataInicial = DateTime.SpecifyKind(value, DateTimeKind.Utc);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.DataInicial);
				}
			}

			private System.Nullable<DateTime> dataFinal;
			public System.Nullable<DateTime> DataFinal {
				get {
					return this.dataFinal;
				}
				set {
					// The lifted == on Nullable<DateTime> also compares ticks only. Null equals
					// null, while null against any date counts as a change.
					if ((this.dataFinal == value)) return;
					// Null is stored as null; any date is relabelled Utc without conversion, in
					// the same way as DataInicial.
					this.dataFinal = value == null ? null : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
					this.OnPropertyChanged(PropertyChangedEventArgsCache.DataFinal);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private string nomeDaEmpresa;
			public string NomeDaEmpresa {
				get {
					return this.nomeDaEmpresa;
				}
				set {
					if ((string.Equals(this.nomeDaEmpresa, value, StringComparison.Ordinal))) return;
					this.nomeDaEmpresa = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int codigoDoTipoDeExploracao;
			public int CodigoDoTipoDeExploracao {
				get {
					return this.codigoDoTipoDeExploracao;
				}
				set {
					if ((this.codigoDoTipoDeExploracao == value)) return;
					this.codigoDoTipoDeExploracao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDoTipoDeExploracao);
				}
			}

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private decimal percentagemDeParticipacao;
			public decimal PercentagemDeParticipacao {
				get {
					return this.percentagemDeParticipacao;
				}
				set {
					if ((decimal.Equals(this.percentagemDeParticipacao, value))) return;
					this.percentagemDeParticipacao = value;
					this.OnPropertyChanged(PropertyChangedEventArgsCache.PercentagemDeParticipacao);
				}
			}

			/// <summary>
			/// Copies all eight properties through the setters, so destino notifies only for values
			/// that differ. The dates pass through SpecifyKind again, and because labelling does
			/// not change ticks, the copy holds the same clock readings as the source.
			/// </summary>
			public static void Copia(ImovelRuralDTO.Exploracao origem, ImovelRuralDTO.Exploracao destino) {
				destino.CodigoDoTipoDeExploracao = origem.CodigoDoTipoDeExploracao;
				destino.DataInicial = origem.DataInicial;
				destino.DataFinal = origem.DataFinal;
				destino.Id = origem.Id;
				destino.IdEmpresa = origem.IdEmpresa;
				destino.IdImovel = origem.IdImovel;
				destino.NomeDaEmpresa = origem.NomeDaEmpresa;
				destino.PercentagemDeParticipacao = origem.PercentagemDeParticipacao;
			}

			/// <summary>
			/// The fresh instance starts with DataInicial at DateTime.MinValue and DataFinal null.
			/// Cloning an exploration whose range is open therefore notifies DataInicial, unless
			/// the source also holds MinValue, and never DataFinal.
			/// </summary>
			public ImovelRuralDTO.Exploracao Clona() {
				var novo = new ImovelRuralDTO.Exploracao();
				Copia(this, novo);
				return novo;
			}
		}
	}
}
