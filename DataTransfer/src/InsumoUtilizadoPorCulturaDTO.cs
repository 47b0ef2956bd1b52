/*
 * Holds the summed quantity and value of a stock item, identified by unit and item ids and by
 * culture and farm names. It derives a rounded average price from those totals.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
	[DataContract(Name = "DC107")]
	public class InsumoUtilizadoPorCulturaDTO
	{
		[DataMember(Name = "A")]
		public int IdUnidadeDeNegocio { get; set; }

		[DataMember(Name = "B")]
		public int IdItemDeEstoque { get; set; }

		[DataMember(Name = "C")]
		public string NomeDaCultura { get; set; }

		[DataMember(Name = "D")]
		public string NomeDaFazenda { get; set; }

		[DataMember(Name = "E")]
		public decimal QuantidadeTotal { get; set; }

		[DataMember(Name = "F")]
		public decimal ValorTotal { get; set; }

		/// <summary>
		/// Has no DataMember, so it is not serialized and is recomputed from the totals.
		/// </summary>
		public decimal PrecoMedio
		{
			get
			{
				// A zero quantity returns 0 instead of throwing DivideByZeroException.
				if (this.QuantidadeTotal == 0M)
				{
					return 0M;
				}
				// Rounds to two places, with midpoint values going to the even digit: 150 / 7 =
				// 21.428… gives 21.43.
				return Decimal.Round(this.ValorTotal / this.QuantidadeTotal, 2);
			}
		}
	}
}
