using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Lista a ser enviada ao DTAPP após os repositories do CTAPP terminarem de executar a operação.
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class AprovacoesDTO
	{
		#region LISTA DE OBJETOS PRINCIPAL

		/// <summary>
		/// Objeto principal que vai levar a lista de aprovações para o client.
		/// </summary>
		public List<AprovacaoDTO> Aprovacoes { get; set; }

		#endregion

		#region PROPRIEDADES DE NORMALIZACAO

		public Dictionary<int, EmpresaDTO> Empresas;
		public Dictionary<int, UsuarioDTO> Usuarios;

		#endregion

		/// <summary>
		/// Normaliza os dados das aprovações para DTO.
		/// </summary>
		public void Normaliza()
		{
			// Empresas are grouped by Id and Nome, so each Id must appear with one Nome only; two
			// names for the same Id give two groups and ToDictionary throws on the duplicate key.
			IEnumerable<EmpresaDTO> empresas = Aprovacoes.GroupBy(aprovacao => new { aprovacao.Empresa.Id, aprovacao.Empresa.Nome })
							.Select(grupos => new EmpresaDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome });
			// Precondition: Aprovacoes and each Empresa must be non-null here, or the grouping
			// above throws.
			this.Empresas = empresas.ToDictionary(e => e.Id);

			// usuarios solicitantes
			IEnumerable<UsuarioDTO> usuarios_solicitantes = Aprovacoes.GroupBy(aprovacao => new { aprovacao.UsuarioSolicitante.Id, aprovacao.UsuarioSolicitante.Nome })
							.Select(grupos => new UsuarioDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome });
			// Requesters and reviewers share this one dictionary, keyed by user Id, so a user who
			// plays both roles is sent once.
			this.Usuarios = new Dictionary<int, UsuarioDTO>();
			foreach (var usuario in usuarios_solicitantes.ToList())
			{
				// The first name seen for an Id wins; later entries with the same Id are skipped
				// instead of throwing.
				if (Usuarios.ContainsKey(usuario.Id))
					continue;

				Usuarios.Add(usuario.Id, usuario);
			}

			// usuarios avaliadores
			IEnumerable<UsuarioDTO> usuarios_avaliadores =
				Aprovacoes
				.Where(aprovacao => aprovacao.UsuarioAvaliador != null).GroupBy(aprovacao => new { aprovacao.UsuarioAvaliador.Id, aprovacao.UsuarioAvaliador.Nome })
							.Select(grupos => new UsuarioDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome });

			// Reviewers are added after requesters, so a requester's name is kept when the same Id
			// shows up again as a reviewer.
			foreach (var usuario in usuarios_avaliadores.ToList())
			{
				if (Usuarios.ContainsKey(usuario.Id))
					continue;

				this.Usuarios.Add(usuario.Id, usuario);
			}
		}

		/// <summary>
		/// Rebuilds the object references from the Id fields after transfer. Empresas and Usuarios
		/// must already be filled, and every Id must be a key in them, or the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		public void Denormaliza()
		{
			foreach (var aprovacao in Aprovacoes)
			{
				aprovacao.Empresa = Empresas[aprovacao.IdEmpresa];
				aprovacao.UsuarioSolicitante = Usuarios[aprovacao.IdUsuarioSolicitante];
				// A null IdUsuarioAvaliador means the request has not been reviewed; no lookup is
				// done and the reference stays null.
				aprovacao.UsuarioAvaliador = aprovacao.IdUsuarioAvaliador == null ? null : Usuarios[aprovacao.IdUsuarioAvaliador.Value];
			}
		}

		/// <summary>
		/// Objeto que representa uma aprovacao 
		/// DataContract para o sistema não gerar e nem tratar os dados de maneira pré-definida, abrindo assim espaço para nós tratarmos os dados da maneira que quisermos
		/// DataMember para o sistema englobar a variável na saída da mensagem da serialização e assim o cliente poder acessar essa variavel durante a deserializacao
		/// </summary>
		[DataContract(Name = "DC293", Namespace = "")]
		public class AprovacaoDTO
		{
			// NOME BASE PARA COMPRESSÃO
			// A = IdAprovacao
			// B = IdEmpresa
			// C = IdUsuarioSolicitante
			// D = DataDaSolicitacao
			// E = CodigoDaOperacao
			// F = IdOrigem
			// G = CodigoDaSituacao
			// H = IdUsuarioAvaliador
			// I = DataDaAvaliacao

			/// <summary>
			/// Variável que representa o ID da Aprovação - 
			/// </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int IdAprovacao { get; set; }

			/// <summary>
			/// Variável que representa o ID da Empresa -
			/// </summary>
			[DataMember(Name = "B", EmitDefaultValue = false)]
			public int IdEmpresa { get; set; }

			/// <summary>
			/// Variável que representa o ID do Usuário Solicitante
			/// </summary>
			[DataMember(Name = "C", EmitDefaultValue = false)]
			public int IdUsuarioSolicitante { get; set; }

			/// <summary>
			/// Variável que representa a Data que ocorreu a Solicitação - 
			/// </summary>
			[DataMember(Name = "D", EmitDefaultValue = false)]
			public DateTime DataDaSolicitacao
			{
				get => dataDaSolicitacao;
				set
				{
					// Stored in UTC so both ends of the transfer read the same instant.
					dataDaSolicitacao = value.ToUtc();
				}
			}
			private DateTime dataDaSolicitacao;

			/// <summary>
			/// Variável que representa a Operação
			/// </summary>
			[DataMember(Name = "E", EmitDefaultValue = false)]
			public int CodigoDaOperacao { get; set; }

			/// <summary>
			/// Variável que representa o ID de origem do sistema.
			/// </summary>
			[DataMember(Name = "F", EmitDefaultValue = false)]
			public int? IdOrigem { get; set; }

			/// <summary>
			/// Variável que informa a Situação
			/// </summary>
			[DataMember(Name = "G", EmitDefaultValue = false)]
			public int CodigoDaSituacao { get; set; }

			/// <summary>
			/// Variável que informa o ID do Usuário Avaliador
			/// </summary>
			[DataMember(Name = "H", EmitDefaultValue = false)]
			public int? IdUsuarioAvaliador { get; set; }

			/// <summary>
			/// Variável da Data que ocorreu a aprovação
			/// </summary>
			[DataMember(Name = "I", EmitDefaultValue = false)]
			public DateTime? DataDaAvaliacao
			{
				get => dataDaAprovacao;
				set
				{
					dataDaAprovacao = value.ToUtc();
				}
			}
			private DateTime? dataDaAprovacao;

			/// <summary>
			/// The full objects are not serialized; only the Ids travel, and Denormaliza restores
			/// the references from the shared dictionaries.
			/// </summary>
			[IgnoreDataMember]
			public EmpresaDTO Empresa { get; set; }

			[IgnoreDataMember]
			public UsuarioDTO UsuarioSolicitante { get; set; }

			[IgnoreDataMember]
			public UsuarioDTO UsuarioAvaliador { get; set; }
		}

		/// <summary>
		/// The short contract and member names are the wire format; renaming one breaks
		/// deserialization on the other side.
		/// </summary>
		[DataContract(Name = "DC293a", Namespace = "")]
		public class EmpresaDTO
		{
			/// <summary>
			/// With EmitDefaultValue false, an Id of 0 or a null Nome is left out of the message
			/// and reads back as the default.
			/// </summary>
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }
			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}

		/// <summary>
		/// Users are sent once in the Usuarios dictionary and referenced by Id from each approval.
		/// </summary>
		[DataContract(Name = "DC293b", Namespace = "")]
		public class UsuarioDTO
		{
			[DataMember(Name = "A", EmitDefaultValue = false)]
			public int Id { get; set; }

			[DataMember(Name = "B", EmitDefaultValue = false)]
			public string Nome { get; set; }
		}
	}
}
