/*
 * Bundles a location, item, optional lot, a start date and a smallest and largest id, with no
 * logic.
 */
using System;

namespace DataTransfer.DTO {
	public class LogEstoqueDTO : DTOBase {
		public int IdLocal { get; set; }
		public int IdItem { get; set; }
		public int? IdLote { get; set; }
		public DateTime DataInicial { get; set; }
		public int MenorId { get; set; }
		public int MaiorId { get; set; }
	}
}
