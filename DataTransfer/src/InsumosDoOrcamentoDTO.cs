/*
 * Shapes a grid. Colunas describe each column by an index, item and plot ids and a label. Each row
 * in Itens carries item data and two lists of nullable decimals.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
	public class InsumosDoOrcamentoDTO
	{
		public List<ColunaDTO> Colunas { get; set; }

		public List<LinhaDTO> Itens { get; set; }

		public class ColunaDTO
		{
			public int Index { get; set; }

			public int IdItemDeEstoque { get; set; }

			public int IdTalhao { get; set; }

			public string Descricao { get; set; }
		}

		public class LinhaDTO
		{
			public bool IsSelected { get; set; }

			public int IdItemDeEstoque { get; set; }

			public string NomeDoItemDeEstoque { get; set; }

			public string Unidade { get; set; }

			public int IdGrupoDeEstoque { get; set; }

			/// <summary>
			/// The elements are decimal?, so a missing value stays null and is not confused with
			/// zero.
			/// </summary>
			public List<decimal?> Coeficientes { get; set; }

			public List<decimal?> Areas { get; set; }
		}
	}
}
