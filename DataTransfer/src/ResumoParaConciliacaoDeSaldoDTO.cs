/*
 * Holds balance reconciliation figures: two dates passed through ToUtc whenever assigned, entry
 * and exit counts, and amounts from which SaldoFinal is computed.
 */
using Infra.TypeExtension;
using System;
using System.Runtime.CompilerServices;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class ResumoParaConciliacaoDeSaldoDTO
	{
		private DateTime? dataDaUltimaConciliacao;
		private DateTime maiorDataDeMovimentacao;

		public DateTime? DataDaUltimaConciliacao
		{
			get { return dataDaUltimaConciliacao; }
			set { dataDaUltimaConciliacao = value.ToUtc(); }
		}

		public DateTime MaiorDataDeMovimentacao
		{
			get { return maiorDataDeMovimentacao; }
			set { maiorDataDeMovimentacao = value.ToUtc(); }
		}

		public int NumeroDeEntradas { get; set; }
		public int NumeroDeSaidas { get; set; }

		public decimal SaldoInicial { get; set; }
		public decimal ValorDasEntradas { get; set; }
		public decimal ValorDasSaidas { get; set; }

		public decimal SaldoFinal
		{
			// Recomputed on each read and has no setter; for example SaldoInicial 100, entries 30
			// and exits 50 give 80.
			get { return SaldoInicial + ValorDasEntradas - ValorDasSaidas; }
		}
	}
}
