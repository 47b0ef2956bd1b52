/*
 * Mirrors a registration record with its company, accountant, address and fiscal-document
 * settings. Change notification is woven into every settable property at build time. Situacao and
 * Descricao are computed from other properties and are never stored. Copia moves every stored
 * scalar from one instance to another, so edits can be made on a copy and written back. The nested
 * address class keeps its own Copia and its Clona, which builds a new instance from that Copia.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
	[AddINotifyPropertyChangedInterface]
	public class InscricaoEstadualDTO
	{
		/// <summary>
		/// Backing field for DataEHoraContingencia, so that its setter can normalise the Kind
		/// before storing.
		/// </summary>
		private DateTime? dataEHoraContingencia;

		public int Id { get; set; }

		public byte[] TimeStamp { get; set; }

		public string Numero { get; set; }

		public int IdEmpresa { get; set; }

		public string NomeDaEmpresa { get; set; }

		public string Nome { get; set; }

		public bool Ativa { get; set; }

		public string SerieNF { get; set; }

		public bool IsNumeracaoAutomatica { get; set; }

		public InscricaoEstadualDTO.EnderecoDeInscricao Endereco { get; set; }

		public bool IsEmissaoDeNFeHabilitada { get; set; }

		public string AmbienteNFe { get; set; }

		public string ModoNFe { get; set; }

		public string ModoDeProcessamentoNFe { get; set; }

		public DateTime? DataEHoraContingencia
		{
			get
			{
				return this.dataEHoraContingencia;
			}
			set
			{
				// Null stays null. Any other value keeps its ticks and is only relabelled as Utc,
				// so reading it back never shifts the hour.
				this.dataEHoraContingencia = value.HasValue ? new DateTime?(DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)) : null;
			}
		}

		public string PerfilEFD { get; set; }

		public int? IdContabilista { get; set; }

		public string NomeDoContabilista { get; set; }

		public bool PossuiDireitoCreditoIcms { get; set; }

		public int? IndicadorAtividadeSped { get; set; }

		public int? IdImovelPrincipal { get; set; }

		/// <summary>
		/// Read-only and derived from Ativa alone: false gives "Inativa", true gives "Ativa".
		/// </summary>
		public string Situacao
		{
			get
			{
				if (!this.Ativa)
				{
					return "Inativa";
				}
				return "Ativa";
			}
		}

		public string Descricao
		{
			get
			{
				// string.Concat treats null parts as empty, so the separators always appear. For
				// example, Nome "Matriz", Numero "123" and SerieNF "1" give "Matriz - 123 - SÉRIE
				// 1", and a null Nome gives " - 123 - SÉRIE 1".
				return string.Concat(new string[] { this.Nome, " - ", this.Numero, " - SÉRIE ", this.SerieNF });
			}
		}

		public string SerieMDFe { get; set; }

		public bool IsNumeracaoAutomaticaMDFe { get; set; }

		public string AmbienteMDFe { get; set; }

		public string SerieCTe { get; set; }

		public bool IsNumeracaoAutomaticaCTe { get; set; }

		public string AmbienteCTe { get; set; }

		public string ModoCTe { get; set; }

		/// <summary>
		/// Assigns through the setters, so destino raises change notifications and its contingency
		/// date is relabelled as Utc again. TimeStamp is assigned by reference, so both objects
		/// share one array. Endereco is not assigned here; the computed Situacao and Descricao
		/// follow from the copied values. A null origem or destino throws NullReferenceException.
		/// </summary>
		public static void Copia(InscricaoEstadualDTO origem, InscricaoEstadualDTO destino)
		{
			destino.Ativa = origem.Ativa;
			destino.Id = origem.Id;
			destino.IdContabilista = origem.IdContabilista;
			destino.IndicadorAtividadeSped = origem.IndicadorAtividadeSped;
			destino.IdEmpresa = origem.IdEmpresa;
			destino.Nome = origem.Nome;
			destino.NomeDaEmpresa = origem.NomeDaEmpresa;
			destino.NomeDoContabilista = origem.NomeDoContabilista;
			destino.Numero = origem.Numero;
			destino.SerieNF = origem.SerieNF;
			destino.IdImovelPrincipal = origem.IdImovelPrincipal;
			destino.IsNumeracaoAutomatica = origem.IsNumeracaoAutomatica;
			destino.TimeStamp = origem.TimeStamp;
			destino.IsEmissaoDeNFeHabilitada = origem.IsEmissaoDeNFeHabilitada;
			destino.AmbienteNFe = origem.AmbienteNFe;
			destino.ModoNFe = origem.ModoNFe;
			destino.ModoDeProcessamentoNFe = origem.ModoDeProcessamentoNFe;
			destino.DataEHoraContingencia = origem.DataEHoraContingencia;
			destino.PerfilEFD = origem.PerfilEFD;
			destino.PossuiDireitoCreditoIcms = origem.PossuiDireitoCreditoIcms;
			destino.SerieMDFe = origem.SerieMDFe;
			destino.IsNumeracaoAutomaticaMDFe = origem.IsNumeracaoAutomaticaMDFe;
			destino.AmbienteMDFe = origem.AmbienteMDFe;
			destino.SerieCTe = origem.SerieCTe;
			destino.IsNumeracaoAutomaticaCTe = origem.IsNumeracaoAutomaticaCTe;
			destino.AmbienteCTe = origem.AmbienteCTe;
			destino.ModoCTe = origem.ModoCTe;
		}

		public class EnderecoDeInscricao
		{
			public int? Id { get; set; }

			public string Logradouro { get; set; }

			public string Numero { get; set; }

			public string Complemento { get; set; }

			public string Bairro { get; set; }

			public string Cep { get; set; }

			public string NomeDoMunicipio { get; set; }

			public string SiglaDoEstado { get; set; }

			public string CodigoIbgeMunicipio { get; set; }

			public string CodigoIbgeEstado { get; set; }

			/// <summary>
			/// Copies all ten address fields. Either argument being null throws
			/// NullReferenceException.
			/// </summary>
			public static void Copia(InscricaoEstadualDTO.EnderecoDeInscricao origem, InscricaoEstadualDTO.EnderecoDeInscricao destino)
			{
				destino.Id = origem.Id;
				destino.Logradouro = origem.Logradouro;
				destino.Numero = origem.Numero;
				destino.Complemento = origem.Complemento;
				destino.Bairro = origem.Bairro;
				destino.Cep = origem.Cep;
				destino.NomeDoMunicipio = origem.NomeDoMunicipio;
				destino.SiglaDoEstado = origem.SiglaDoEstado;
				destino.CodigoIbgeMunicipio = origem.CodigoIbgeMunicipio;
				destino.CodigoIbgeEstado = origem.CodigoIbgeEstado;
			}

			/// <summary>
			/// Every field is an int? or a string, so the clone shares no mutable state and editing
			/// it never changes the original.
			/// </summary>
			public InscricaoEstadualDTO.EnderecoDeInscricao Clona()
			{
				InscricaoEstadualDTO.EnderecoDeInscricao enderecoDeInscricao = new InscricaoEstadualDTO.EnderecoDeInscricao();
				InscricaoEstadualDTO.EnderecoDeInscricao.Copia(this, enderecoDeInscricao);
				return enderecoDeInscricao;
			}
		}
	}
}
