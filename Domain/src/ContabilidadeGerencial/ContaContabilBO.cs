/*
 * Represents one account in the chart of accounts, with change-notifying properties: each setter
 * ignores an equal value, stores the new one and raises a notice for it and for every computed
 * property that reads it. The computed flags compare the classification prefix or the DRE and
 * budget groups against fixed strings. Subordinate accounts are found by filtering the
 * repository's full account list by IdContaMae, so the repository must be set before those members
 * are read. AtualizaContasSubordinadas walks the tree depth first, copying this account's groups
 * to each child and rebuilding its degree and classification code from the degree table.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.IRPF;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.ContabilidadeGerencial
{
	public class ContaContabilBO : BasicBO
	{
		#region Propriedades

		private int? idContaIrpf;
		/// <summary>
		/// Cache for ContaIrpf, filled on first read and cleared whenever IdContaIRPF changes to a
		/// different value.
		/// </summary>
		private ContaIRPFBO contaIRPF;
		private int codigoReduzido;
		private int? idContaMae;
		private string natureza;
		private string grupoDeOrcamentoAgricola;
		private string tipoDeCustoVariavel;
		private string nome;
		private int sequenciaClassificacao;
		private int grau;
		private bool ativa;
		private string grupoDoDRE;
		private string classificacao;
		private string classificacaoDestino;
		private int? idContaDaDfc;
		private bool isEbitda;
		private string finalidade;
		private string nivelDeAcesso;
		public int CodigoReduzido { get { return codigoReduzido; } set { if (this.codigoReduzido == value) return; codigoReduzido = value; atualizaPropriedade(nameof(CodigoReduzido)); } }
		public int? IdContaMae { get { return idContaMae; } set { if ((this.idContaMae == value)) return; idContaMae = value; atualizaPropriedade(nameof(ContasSubordinadas)); atualizaPropriedade(nameof(ContasSubordinadasTodosOsGraus)); atualizaPropriedade(nameof(IdContaMae)); } }
		public string Natureza { get { return natureza; } set { if ((this.natureza == value)) return; natureza = value; atualizaPropriedade(nameof(Natureza)); } }
		public string GrupoDeOrcamentoAgricola { get { return grupoDeOrcamentoAgricola; } set { if ((this.grupoDeOrcamentoAgricola == value)) return; grupoDeOrcamentoAgricola = value; atualizaPropriedade(nameof(ExigeCentroDeCustos)); atualizaPropriedade(nameof(GrupoDeOrcamentoAgricola)); } }
		public string TipoDeCustoVariavel { get { return tipoDeCustoVariavel; } set { if ((this.tipoDeCustoVariavel == value)) return; tipoDeCustoVariavel = value; atualizaPropriedade(nameof(TipoDeCustoVariavel)); } }
		public string Nome { get { return nome; } set { if ((this.nome == value)) return; nome = value; atualizaPropriedade(nameof(Nome)); } }
		public int SequenciaClassificacao { get { return sequenciaClassificacao; } set { if (this.sequenciaClassificacao == value) return; sequenciaClassificacao = value; atualizaPropriedade(nameof(SequenciaClassificacao)); } }
		public int Grau { get { return grau; } set { if (this.grau == value) return; grau = value; atualizaPropriedade(nameof(IsContaSintetica)); atualizaPropriedade(nameof(Grau)); } }
		public bool Ativa { get { return ativa; } set { if (this.ativa == value) return; ativa = value; atualizaPropriedade(nameof(Ativa)); } }
		/// <summary>
		/// A new DRE group changes every flag derived from it, so all of them are announced, not
		/// only GrupoDoDRE itself.
		/// </summary>
		public string GrupoDoDRE { get { return grupoDoDRE; } set { if ((this.grupoDoDRE == value)) return; grupoDoDRE = value; atualizaPropriedade(nameof(ExigeCentroDeCustos)); atualizaPropriedade(nameof(ExigeUnidadeDeNegocios)); atualizaPropriedade(nameof(IsReceitaBruta)); atualizaPropriedade(nameof(IsDeducoesDaReceitaBruta)); atualizaPropriedade(nameof(IsCustos)); atualizaPropriedade(nameof(GrupoDoDreComEbitda)); atualizaPropriedade(nameof(IsDespesas)); atualizaPropriedade(nameof(IsCpv)); atualizaPropriedade(nameof(IsReceitasNaoOperacionais)); atualizaPropriedade(nameof(IsDespesasNaoOperacionais)); atualizaPropriedade(nameof(GrupoDoDRE)); } }
		public string Classificacao { get { return classificacao; } set { if ((this.classificacao == value)) return; classificacao = value; atualizaPropriedade(nameof(IsAtivo)); atualizaPropriedade(nameof(IsPassivo)); atualizaPropriedade(nameof(Classificacao)); } }
		public string ClassificacaoDestino { get { return classificacaoDestino; } set { if ((this.classificacaoDestino == value)) return; classificacaoDestino = value; atualizaPropriedade(nameof(ClassificacaoDestino)); } }
		public int? IdContaIRPF
		{
			get { return this.idContaIrpf; }
			set
			{
				if ((this.idContaIrpf == value))
					return;
				// Clears the cached IRPF account so that ContaIrpf loads it again for the new id;
				// before the store, as PropertyChanged.Fody raises the notices right after it.
				this.contaIRPF = null;
				idContaIrpf = value;
				atualizaPropriedade(nameof(ContaIrpf));
				atualizaPropriedade(nameof(IdContaIRPF));
			}
		}
		public int? IdContaDaDfc { get { return idContaDaDfc; } set { if ((this.idContaDaDfc == value)) return; idContaDaDfc = value; atualizaPropriedade(nameof(IdContaDaDfc)); } }
		public bool IsEbitda { get { return isEbitda; } set { if ((this.isEbitda == value)) return; isEbitda = value; atualizaPropriedade(nameof(GrupoDoDreComEbitda)); atualizaPropriedade(nameof(IsEbitda)); } }
		public string Finalidade { get { return finalidade; } set { if ((this.finalidade == value)) return; finalidade = value; atualizaPropriedade(nameof(Finalidade)); } }
		public string NivelDeAcesso { get { return nivelDeAcesso; } set { if ((this.nivelDeAcesso == value)) return; nivelDeAcesso = value; atualizaPropriedade(nameof(NivelDeAcesso)); } }

		/// <summary>
		/// Exact, case-sensitive matches; a null group never requires a cost center.
		/// </summary>
		public bool ExigeCentroDeCustos { get { return ((GrupoDeOrcamentoAgricola == "CUSTOS VARIAVEIS") || (GrupoDeOrcamentoAgricola == "CUSTOS FIXOS") || (GrupoDoDRE == "DESPESAS")); } }
		public bool ExigeUnidadeDeNegocios { get { return ((GrupoDoDRE == "DESPESAS") || (GrupoDoDRE == "CUSTOS") || (GrupoDoDRE == "RECEITA BRUTA") || (GrupoDoDRE == "RECEITA LÍQUIDA") || (GrupoDoDRE == "DEDUÇÕES DA RECEITA BRUTA") || (GrupoDoDRE == "RECEITAS NÃO OPERACIONAIS") || (GrupoDoDRE == "DESPESAS NÃO OPERACIONAIS") || (GrupoDoDRE == "CUSTOS DOS PRODUTOS VENDIDOS")); } }
		/// <summary>
		/// Only the first character counts: "1.01.003" is an asset and "2.01" a liability; a null
		/// or empty classification is neither.
		/// </summary>
		public bool IsAtivo { get { return ((!string.IsNullOrEmpty(Classificacao)) && (Classificacao.Left(1) == "1")); } }
		public bool IsPassivo { get { return ((!string.IsNullOrEmpty(Classificacao)) && (Classificacao.Left(1) == "2")); } }
		/// <summary>
		/// Queries the repository on every read: with a highest degree of 4, an account of degree 3
		/// is synthetic and one of degree 4 is not.
		/// </summary>
		public bool IsContaSintetica { get { return repositorio.ContasContabeis.ConsultaMaiorGrau() > Grau; } }
		public bool IsReceitaBruta { get { return GrupoDoDRE == "RECEITA BRUTA"; } }
		public bool IsDeducoesDaReceitaBruta { get { return GrupoDoDRE == "DEDUÇÕES DA RECEITA BRUTA"; } }
		public bool IsCustos { get { return GrupoDoDRE == "CUSTOS"; } }
		public bool IsDespesas { get { return GrupoDoDRE == "DESPESAS"; } }
		public bool IsCpv { get { return GrupoDoDRE == "CUSTOS DOS PRODUTOS VENDIDOS"; } }
		public bool IsReceitasNaoOperacionais { get { return GrupoDoDRE == "RECEITAS NÃO OPERACIONAIS"; } }
		public bool IsDespesasNaoOperacionais { get { return GrupoDoDRE == "DESPESAS NÃO OPERACIONAIS"; } }
		/// <summary>
		/// Costs and expenses outside EBITDA are regrouped under "JUROS, IR, DEPRECIAÇÕES"; every
		/// other group is returned unchanged whatever IsEbitda holds, which is why the IsEbitda
		/// setter announces this property.
		/// </summary>
		public string GrupoDoDreComEbitda
		{
			get
			{
				if (IsCustos)
					return IsEbitda ? "CUSTOS" : "JUROS, IR, DEPRECIAÇÕES";
				else if (IsDespesas)
					return IsEbitda ? "DESPESAS" : "JUROS, IR, DEPRECIAÇÕES";
				else
					return GrupoDoDRE;
			}
		}
		public List<ContaContabilBO> ContasSubordinadas
		{
			get
			{
				try
				{
					// Direct children only; any failure, such as an unset repository, gives an
					// empty list rather than an exception.
					return repositorio.ContasContabeis.ListaContas().Where(c => (c.IdContaMae.HasValue) && (c.IdContaMae.Value == this.Id)).ToList();
				}
				catch
				{
					return new List<ContaContabilBO>();
				}
			}
		}
		public List<ContaContabilBO> ContasSubordinadasTodosOsGraus
		{
			get
			{
				try
				{
					// Lifted nullable comparison: accounts with no parent never match. Direct
					// children come first, then each child's own descendants in child order, so if
					// A has B and C, and B has D, A gets [B, C, D]. A failure below a child is
					// caught in that child's getter and only drops its subtree.
					var r = repositorio.ContasContabeis.ListaContas().Where(c => c.IdContaMae == this.Id).ToList();
					//
					var ret = new List<ContaContabilBO>();
					//
					foreach (var item in r)
						ret.AddRange((item.ContasSubordinadasTodosOsGraus));
					//
					r.AddRange(ret);
					//
					return r;
				}
				catch
				{
					return new List<ContaContabilBO>();
				}
			}
		}
		/// <summary>
		/// Reads the IRPF account from the repository once per id and reuses it afterwards; a null
		/// id gives null without touching the cache.
		/// </summary>
		public ContaIRPFBO ContaIrpf { get { return IdContaIRPF.HasValue ? (this.contaIRPF = (this.contaIRPF ?? repositorio.ContasIRPF.ConsultaConta(IdContaIRPF.Value))) : null; } }

		#endregion Propriedades

		#region Construtores
		public ContaContabilBO() : base()
		{

		}

		/// <summary>
		/// The parameterless constructor leaves the repository unset, so the repository-backed
		/// members need it supplied later through Repositorio.
		/// </summary>
		public ContaContabilBO(IRepositorio repositorio)
			: this()
		{
			this.repositorio = repositorio;
		}
		#endregion Construtores

		#region Metodos Públicos

		/// <summary>
		/// Every value goes through its setter, so only fields that really change raise notices; a
		/// different IdContaIRPF also drops the cached IRPF account.
		/// </summary>
		public void Atualiza(ContaContabilDTO contaDTO)
		{
			this.Ativa = contaDTO.Ativa;
			this.Classificacao = contaDTO.Classificacao;
			this.ClassificacaoDestino = contaDTO.ClassificacaoDestino;
			this.CodigoReduzido = contaDTO.CodigoReduzido;
			this.GrupoDoDRE = contaDTO.GrupoDoDRE;
			this.Grau = contaDTO.Grau;
			this.GrupoDeOrcamentoAgricola = contaDTO.GrupoDeOrcamentoAgricola;
			this.Id = contaDTO.Id;
			this.IdContaDaDfc = contaDTO.IdContaDaDfc;
			this.IdContaMae = contaDTO.IdContaMae;
			this.IdContaIRPF = contaDTO.IdContaIRPF;
			this.IsEbitda = contaDTO.IsEbitda;
			this.Natureza = contaDTO.Natureza;
			this.Nome = contaDTO.Nome;
			this.SequenciaClassificacao = contaDTO.SequenciaClassificacao;
			this.TipoDeCustoVariavel = contaDTO.TipoDeCustoVariavel;
			this.Finalidade = contaDTO.Finalidade;
			this.NivelDeAcesso = contaDTO.NivelDeAcesso;
			this.TimeStamp = contaDTO.TimeStamp;
		}

		public void AtualizaContasSubordinadas()
		{
			// Degree table keyed by degree; a repeated degree makes ToDictionary throw, and an
			// empty table makes Max throw.
			var grausDosDigitos = repositorio.GrausDeContasContabeis.ListaGraus().ToDictionary(g => g.Grau);
			//
			var grauMaximo = grausDosDigitos.Values.Max(g => g.Grau);
			//
			foreach (var origem in ContasSubordinadas)
			{
				// Children loaded from the list may have no repository; they get this one so their
				// own recursive call can query.
				origem.Repositorio = origem.Repositorio ?? repositorio;
				origem.GrupoDoDRE = this.GrupoDoDRE;
				origem.GrupoDeOrcamentoAgricola = this.GrupoDeOrcamentoAgricola;
				origem.Natureza = this.Natureza;
				origem.NivelDeAcesso = this.NivelDeAcesso;
				origem.IdContaDaDfc = this.IdContaDaDfc;
				origem.IsEbitda = this.IsEbitda;
				// The stored degree is replaced by the parent's plus one; going past the highest
				// degree throws, leaving children already processed in this walk changed.
				origem.Grau = this.Grau + 1;
				if (origem.Grau > grauMaximo)
					throw new Exception("Limite de graus ultrapassado!");
				//
				var digitosDoGrau = grausDosDigitos[origem.Grau].Digitos.Value;
				// Built from this account's already-updated classification, so a parent must be
				// finished before its children are recursed into.
				origem.Classificacao = montaClassificacao(Classificacao, digitosDoGrau, origem.SequenciaClassificacao);
				origem.AtualizaContasSubordinadas();
			}
		}

		#endregion Metodos Públicos

		#region Metodos Privados

		/// <summary>
		/// Pads the sequence with zeros to the degree's digit count and appends it to the parent's
		/// code after a dot: parent "1.01", 3 digits, sequence 7 gives "1.01.007". An empty parent
		/// gives "007" alone; a sequence longer than the digits is not cut, so 1234 stays "1234";
		/// zero digits gives null.
		/// </summary>
		private string montaClassificacao(string classificacaoMae, int digitosDoGrau, int sequencia)
		{
			if (digitosDoGrau == 0)
				return null;
			//
			var zeros = new string('0', digitosDoGrau);
			var classificacao = sequencia.ToString(zeros);
			//
			return string.IsNullOrEmpty(classificacaoMae) ? classificacao : ((classificacaoMae + ".") + classificacao);
		}

		#endregion Metodos Privados
	}
}
