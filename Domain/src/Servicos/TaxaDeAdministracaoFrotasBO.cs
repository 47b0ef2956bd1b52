/*
 * Holds one monthly fleet-administration fee record and turns it into a FaturavelBO billable item.
 * CriaFaturavel copies the commitment-note, allotment, cost-centre and total fields, but takes the
 * client and origin ids from the integration source rather than from this record's IdCliente.
 */
using System;
using DataTransfer.DTO;
using Infra.TypeExtension;
using Domain.Vendas;
using Domain.Compras;

namespace Domain.Servicos
{
    public class TaxaDeAdministracaoFrotasBO : BasicBO
    {
        public int Sequencia { get; set; }
        public int IdCliente { get; set; }
        public string CnpjDoCliente { get; set; }
        public string CnpjDoOrgaoDoEmpenho { get; set; }
        public string NomeDoCentroDeCustos { get; set; }
        public string NumeroDaNotaDeEmpenho { get; set; }
        public string NumeroDaDotacao { get; set; }
        public string MesDeReferencia { get; set; }
        public DateTime DataDeFaturamento { get; set; }
        public int NumeroDeVeiculosAtivos { get; set; }
        public int NumeroDeVeiculosEmManutencao { get; set; }
        public decimal ValorTotal { get; set; }
        public int SequenciaRegistro { get; set; }

		/// <summary>
		/// Turns this monthly fee record into a billable item for the given integration source.
		/// </summary>
		public FaturavelBO CriaFaturavel(OrigemDeIntegracaoBO origem, int idSacado)
		{
			// The due date counts from today: only the exact text "Dias corridos" adds plain
			// calendar days (10 days gives today plus 10), and any other value goes through
			// MyDate.AdicionaDiasUteis. Quantity and description use only active vehicles, and
			// IdEmpresa is always 1.
			return new FaturavelBO()
			{
				DataDeVencimento = origem.MetodoDeCalculoVencimentoFaturas == "Dias corridos" ? DateTime.Today.AddDays(origem.DiasVencimentoFaturas) : new MyDate().AdicionaDiasUteis(DateTime.Today, origem.DiasVencimentoFaturas),
				Descricao = string.Format("Taxa de administração de {0} veículos ref. {1}", this.NumeroDeVeiculosAtivos, this.MesDeReferencia),
				IdCliente = origem.IdCliente,
				IdEmpresa = 1,
				IdOrigem = origem.Id,
				IdSacado = idSacado,
				NomeDoCentroDeCustos = NomeDoCentroDeCustos,
				NumeroDaDotacao = NumeroDaDotacao,
				NumeroDaNotaDeEmpenho = NumeroDaNotaDeEmpenho,
				Origem = "Taxa de administração",
				Situacao = "Aguardando encaminhamento",
				ValorTotal = ValorTotal,
				Quantidade = NumeroDeVeiculosAtivos
			};
		}
    }
}
