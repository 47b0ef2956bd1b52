/*
 * Links a company to the current account used for deposits and checks that both ids are set.
 */
using System;
using System.Text;

namespace DataTransfer.DTO
{
	public class ContaCorrenteParaDepositoDTO
	{
		public int Id { get; set; }
		public byte[] TimeStamp { get; set; }
		public int IdEmpresa { get; set; }
		public int IdContaCorrente { get; set; }

		/// <summary>
		/// Collects every missing-id message before throwing a single Exception, so one call
		/// reports all the problems together.
		/// </summary>
		public void Valida()
		{
			var sb = new StringBuilder();
			if (IdEmpresa == 0) sb.AppendLine("Empresa não informada!");
			if (IdContaCorrente == 0) sb.AppendLine("Conta corrente não informada!");
			if (sb.Length > 0) throw new Exception(sb.ToString());
		}
	}
}
