/*
 * Holds a livestock location's fields, with a static copy routine between instances and a
 * validation that gathers every missing required value into one exception.
 */
using System;
using System.Text;

namespace DataTransfer.DTO {
	public class LocalDePecuariaDTO : DTOBase {
		public int Id { get; set; }
		public byte[] TimeStamp { get; set; }
		public string Nome { get; set; }
		public int IdEmpresa { get; set; }
		public string NomeDaEmpresa { get; set; }
		public int IdItemDeEstoque { get; set; }
		public int IdUnidadeDeNegocio { get; set; }
		public int IdCentroDeCusto { get; set; }
		public int IdUnidadeDeMedidaDaCapacidade { get; set; }
		public string AbreviaturaDaUnidadeDeMedidaDaCapacidade { get; set; }
		public string NomeDoCentroDeCusto { get; set; }
		public bool Ativo { get; set; }
		public int Capacidade { get; set; }

		/// <summary>
		/// Overwrites every property of destino with origem's value. TimeStamp is an array, so both
		/// objects end up sharing the same array instance.
		/// </summary>
		public static void Copia(LocalDePecuariaDTO origem, LocalDePecuariaDTO destino) {
			destino.AbreviaturaDaUnidadeDeMedidaDaCapacidade = origem.AbreviaturaDaUnidadeDeMedidaDaCapacidade;
			destino.Ativo = origem.Ativo;
			destino.Capacidade = origem.Capacidade;
			destino.Id = origem.Id;
			destino.IdCentroDeCusto = origem.IdCentroDeCusto;
			destino.IdEmpresa = origem.IdEmpresa;
			destino.IdItemDeEstoque = origem.IdItemDeEstoque;
			destino.IdUnidadeDeMedidaDaCapacidade = origem.IdUnidadeDeMedidaDaCapacidade;
			destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
			destino.Nome = origem.Nome;
			destino.NomeDaEmpresa = origem.NomeDaEmpresa;
			destino.NomeDoCentroDeCusto = origem.NomeDoCentroDeCusto;
			destino.TimeStamp = origem.TimeStamp;
		}

		/// <summary>
		/// Appends one line per failed check instead of stopping at the first, so a caller sees
		/// every problem at once. Zero counts as not informed for ids and capacity, so a missing
		/// company and a zero capacity give a two-line message. IdCentroDeCusto and the name fields
		/// other than Nome are not checked.
		/// </summary>
		public void Valida() {
			var sb = new StringBuilder();
			if (string.IsNullOrEmpty(Nome)) sb.AppendLine("Nome não informado!");
			if (IdEmpresa == 0) sb.AppendLine("Empresa não informada!");
			if (IdItemDeEstoque == 0) sb.AppendLine("Produto não informado!");
			if (IdUnidadeDeNegocio == 0) sb.AppendLine("Unidade de negócio não informada!");
			if (IdUnidadeDeMedidaDaCapacidade == 0) sb.AppendLine("Unidade de medida da capacidade não informada!");
			if (Capacidade == 0) sb.AppendLine("Capacidade não informada!");
			// Only throws when at least one check failed. Otherwise it returns silently.
			if (sb.Length > 0) throw new Exception(sb.ToString());
		}
	}
}
