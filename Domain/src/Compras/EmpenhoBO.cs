/*
 * Holds a commitment with separate amounts for parts and services. Each balance subtracts the
 * ordered totals from a summary that is fetched once by Id through the repository and then cached.
 */
using Infra;
using DataTransfer.DTO;

namespace Domain.Compras {
	public class EmpenhoBO:BasicBO{
		private SumarioDeComprasPorEmpenhoDTO sumarioDasCompras;

		public int IdEmpresa { get; set; }
		public string NumeroEmpenho { get; set; }
		public string NumeroDotacao { get; set; }
		public System.DateTime DataInicioVigencia { get; set; }
		public System.DateTime DataTerminoVigencia { get; set; }
		public decimal ValorPecas { get; set; }
		public decimal ValorServicos { get; set; }
		/// <summary>
		/// For example, a ValorPecas of 5000 with 1200 already ordered in parts gives a balance of
		/// 3800.
		/// </summary>
		public decimal SaldoPecas => ValorPecas - SumarioDasCompras.ValorOrdensPecas;
		public decimal SaldoServicos => ValorServicos - SumarioDasCompras.ValorOrdensServicos;

		public SumarioDeComprasPorEmpenhoDTO SumarioDasCompras {
			get {
				if (this.sumarioDasCompras != null) return this.sumarioDasCompras;
				this.sumarioDasCompras = repositorio.Empenhos.ConsultaSumarioDeCompras(this.Id);
				return this.sumarioDasCompras;
			}	
		}
	}
}
