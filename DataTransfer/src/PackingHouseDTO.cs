using PropertyChanged;

namespace DataTransfer.DTO
{
	/// <summary>
	/// Fody adds change notification to every auto-property setter at build time, so bound screens
	/// refresh on each assignment.
	/// </summary>
	[AddINotifyPropertyChangedInterface]
	public class PackingHouseDTO
	{
		public int Id { get; set; }
		public byte[] TimeStamp { get; set; }
		public int IdEmpresa { get; set; }
		public string Nome { get; set; }
		public int IdUnidadeDeNegocio { get; set; }       // A unidade de negócio de origem da packing house
		public bool Ativa { get; set; }
		public string InscricaoEstadual { get; set; }
		public int? IdInscricaoEstadual { get; set; }     // A inscrição estadual de origem da packing house
		public int? IdLocalDeArmazenagem { get; set; }    // O local de armazenagem de origem da packing house
		public string Sigla { get; set; }                 // A sigla da packing house

		// Para que a biblioteca consiga copiar, ela precisa ser implementada obrigatoriamente na classe que será copiada.

		// Copia os dados da instancia
		public static void Copia(PackingHouseDTO origem, PackingHouseDTO destino)
		{
			destino.Id = origem.Id;
			// Only the array reference is copied, so the source and destination share one
			// timestamp array.
			destino.TimeStamp = origem.TimeStamp;
			destino.IdEmpresa = origem.IdEmpresa;
			destino.Nome = origem.Nome;
			destino.IdUnidadeDeNegocio = origem.IdUnidadeDeNegocio;
			destino.Ativa = origem.Ativa;
			destino.InscricaoEstadual = origem.InscricaoEstadual;
			destino.IdInscricaoEstadual = origem.IdInscricaoEstadual;
			destino.IdLocalDeArmazenagem = origem.IdLocalDeArmazenagem;
			destino.Sigla = origem.Sigla;
		}

		// Clona a instancia
		public PackingHouseDTO Clona()
		{
			// The clone receives only what Copia assigns, so a property added to the class must
			// also be added to Copia.
			PackingHouseDTO clone = new PackingHouseDTO();
			Copia(this, clone);
			return clone;
		}
	}
}
