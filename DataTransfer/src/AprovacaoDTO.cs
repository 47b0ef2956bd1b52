/*
 * Describes one approval request as a data contract: who asked and when, the company, an operation
 * code, the situation code and its evaluation, and optional summaries of the document involved.
 * Wire names are cut to single letters, and members holding their type's default value are left
 * out of the payload. Every date goes through ToUtc on assignment, and the Is* flags are derived
 * from the situation code rather than serialized.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using PropertyChanged;
using Constants.VO;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
	/// <summary>
	/// The contract name, the empty namespace and the member letters below together fix the
	/// serialized shape, so changing any of them changes how existing payloads map onto members.
	/// </summary>
	[DataContractAttribute(Name = "DC294", Namespace = "")]
	[AddINotifyPropertyChangedInterface]
	public class AprovacaoDTO
	{
		/// <summary>
		/// With EmitDefaultValue false, an Id of 0 is not written, and a reader gets 0 back because
		/// the member is absent.
		/// </summary>
		[DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
		public int Id { get; set; }

		[DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
		public byte[] TimeStamp { get; set; }

		[DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
		public UsuarioDTO UsuarioSolicitante { get; set; }

		DateTime dataDaSolicitacao;
		[DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
		public DateTime DataDaSolicitacao
		{
			get => dataDaSolicitacao;
			set => dataDaSolicitacao = value.ToUtc();
		}

		[DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
		public EmpresaDTO Empresa { get; set; }

		[DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
		public int CodigoDaOperacao { get; set; }

		/// <summary>
		/// The default of int? is null, so only a missing origin is dropped from the payload; an
		/// origin of 0 is still written.
		/// </summary>
		[DataMemberAttribute(Name = "G", EmitDefaultValue = false)]
		public int? IdOrigem { get; set; }

		[DataMemberAttribute(Name = "H", EmitDefaultValue = false)]
		public string Dados { get; set; }

		/// <summary>
		/// These flags are not data members, so they are recomputed from CodigoDaSituacao after
		/// deserializing. A code matching none of the four codes leaves every flag false.
		/// </summary>
		public bool IsPendente => CodigoDaSituacao == SituacaoDeAprovacaoVO.Pendente.Codigo;

		public bool IsAprovada => CodigoDaSituacao == SituacaoDeAprovacaoVO.Aprovada.Codigo;

		public bool IsIndeferida => CodigoDaSituacao == SituacaoDeAprovacaoVO.Indeferida.Codigo;

		public bool IsCancelada => CodigoDaSituacao == SituacaoDeAprovacaoVO.Cancelada.Codigo;


		[DataMemberAttribute(Name = "I", EmitDefaultValue = false)]
		public int CodigoDaSituacao { get; set; }

		/// <summary>
		/// Backs DataDaAvaliacao. Null is omitted from the payload, and any assigned value goes
		/// through ToUtc like the other dates.
		/// </summary>
		DateTime? dataDaAprovacao;
		[DataMemberAttribute(Name = "J", EmitDefaultValue = false)]
		public DateTime? DataDaAvaliacao
		{
			get => dataDaAprovacao;
			set => dataDaAprovacao = value.ToUtc();
		}

		[DataMemberAttribute(Name = "K", EmitDefaultValue = false)]
		public string Justificativa { get; set; }

		[DataMemberAttribute(Name = "L", EmitDefaultValue = false)]
		public UsuarioDTO UsuarioAvaliador { get; set; }

		[DataMemberAttribute(Name = "M", EmitDefaultValue = false)]
		public ContaAPagarDTO ContaAPagar { get; set; }

		[DataMemberAttribute(Name = "N", EmitDefaultValue = false)]
		public ContaAReceberDTO ContaAReceber { get; set; }

		[DataMemberAttribute(Name = "O", EmitDefaultValue = false)]
		public FaturaDeVendaDTO FaturaDeVenda { get; set; }

		[DataMemberAttribute(Name = "P", EmitDefaultValue = false)]
		public NotaFiscalDeVendaDTO NotaFiscalDeVenda { get; set; }

		[DataMemberAttribute(Name = "Q", EmitDefaultValue = false)]
		public ProtocoloDeCompraSemOrdemDTO ProtocoloDeCompraSemOrdem { get; set; }

		[DataMemberAttribute(Name = "R", EmitDefaultValue = false)]
		public MedicaoDeServicoDTO MedicaoDeServico { get; set; }

		public class EmpresaDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}

		public class UsuarioDTO
		{
			public int Id { get; set; }
			public string Nome { get; set; }
		}





		/// <summary>
		/// Valor here is a plain stored amount, unlike ContaAReceberDTO, which derives its Valor
		/// from its components.
		/// </summary>
		public class ContaAPagarDTO
		{
			public int Id { get; set; }
			public string NumeroDocumento { get; set; }
			public string NomeDoFornecedor { get; set; }
			public string NomeDaMoeda { get; set; }

			public decimal Valor { get; set; }
		}

		public class ContaAReceberDTO
		{
			public int Id { get; set; }
			public string NumeroDocumento { get; set; }
			public string NomeDoCliente { get; set; }
			public string NomeDaMoeda { get; set; }
			public decimal ValorPrincipal { get; set; }
			public decimal ValorDosJurosAReceber { get; set; }
			public decimal ValorDaMultaAReceber { get; set; }
			public decimal ValorDeOutrosAcrescimosAReceber { get; set; }
			public decimal ValorDosDescontosAAplicar { get; set; }
			public decimal ValorDaVariacaoCambial { get; set; }
			public decimal ValorPrincipalRecebido { get; set; }
			public decimal ValorDosJurosRecebidos { get; set; }
			public decimal ValorDaMultaRecebida { get; set; }
			public decimal ValorDeOutrosAcrescimosRecebidos { get; set; }
			public decimal ValorDosDescontosAplicados { get; set; }

			/// <summary>
			/// Computed on each read, never stored: principal minus both discount amounts, plus
			/// pending and received interest, fines and other additions, plus the exchange
			/// variation. Example: principal 1000, discount to apply 50, interest to receive 20,
			/// fine received 10 and variation -5 give 1000 - 50 + 20 + 10 - 5 = 975.
			/// </summary>
			public decimal Valor
			{
				get
				{
					return ValorPrincipal
						- ValorDosDescontosAAplicar
						- ValorDosDescontosAplicados

						+ ValorDosJurosAReceber
						+ ValorDosJurosRecebidos

						+ ValorDaMultaAReceber
						+ ValorDaMultaRecebida

						+ ValorDeOutrosAcrescimosAReceber
						+ ValorDeOutrosAcrescimosRecebidos

						+ ValorDaVariacaoCambial;
				}
			}
		}

		public class FaturaDeVendaDTO
		{
			public int Id { get; set; }
			public string NumeroDocumento { get; set; }
			public string NomeDoCliente { get; set; }
			public decimal Valor { get; set; }
		}

		public class NotaFiscalDeVendaDTO
		{
			public int Id { get; set; }
			public string NumeroDocumento { get; set; }
			public string NomeDoCliente { get; set; }
			public decimal Valor { get; set; }
		}
	}
}
