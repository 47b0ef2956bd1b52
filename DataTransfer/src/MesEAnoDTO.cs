/*
 * Pairs a month and year, formatting them zero-padded: month 7 gives "07", year 987 gives "0987".
 */
namespace DataTransfer.DTO {
	public class MesEAnoDTO {
		public int Mes { get; set; }
		public int Ano { get; set; }

		public string MesAsString {
			get {
				return string.Format("{0:00}", Mes);
			}
		}

		public string AnoAsString {
			get {
				return string.Format("{0:0000}", Ano);
			}
		}
	}
}
