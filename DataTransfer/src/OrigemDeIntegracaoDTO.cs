/*
 * Plain data holder for one integration source: database server connection details, invoice
 * due-date settings, accounting and cost-centre ids, contractual discounts and three counters. Its
 * members match the stored members of ParametrosDeIntegracaoFrotasDTO.Origem apart from Cliente.
 * None of the auto-properties here raise the declared PropertyChanged event themselves.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class OrigemDeIntegracaoDTO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public int Id { get; set; }
		public int IdCliente { get; set; }
		public string NomeDoServidor { get; set; }
		public int Porta { get; set; }
		public string NomeDoBancoDeDados { get; set; }
		public string NomeDoUsuario { get; set; }
		public string Senha { get; set; }
		public int DiasVencimentoFaturas { get; set; }
		public string MetodoDeCalculoVencimentoFaturas { get; set; }
		/// <summary>
		/// The nullable ids let a source leave an account or cost centre unset as null, which is
		/// separate from the value 0.
		/// </summary>
		public int? IdContaDebito { get; set; }
		public int? IdContaCreditoFornecedores { get; set; }
		public int? IdContaCreditoRebates { get; set; }
		public int? IdCentroDeCustos { get; set; }
		public int? IdUnidadeDeNegocio { get; set; }
		public int? IdContaDebitoValorNaoReembolsavel { get; set; }
		public int? IdCentroDeCustoValorNaoReembolsavel { get; set; }

		public decimal DescontoContratualPecas { get; set; }
		public decimal DescontoContratualServicos { get; set; }

		public bool IsNotificarFornecedores { get; set; }

		public bool IsNomearXmlComChaveDeAcesso { get; set; }

		public int NumeroDeOrdensDeServico { get; set; }
		public int NumeroDeOrcamentos { get; set; }
		public int NumeroDeTaxasAdm { get; set; }
	}
}
