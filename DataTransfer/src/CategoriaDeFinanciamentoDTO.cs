/*
 * Holds a record with id, active flag, name and byte-array timestamp; Copia copies all four
 * properties onto an existing instance and Clona builds a new one through Copia.
 */
using System.ComponentModel;
using PropertyChanged;

namespace DataTransfer.DTO
{
	public class CategoriaDeFinanciamentoDTO : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public int Id { get; set; }
		public byte[] TimeStamp { get; set; }

		public bool IsAtiva { get; set; }
		public string Nome { get; set; }

		public static void Copia(CategoriaDeFinanciamentoDTO origem, CategoriaDeFinanciamentoDTO destino)
		{
			destino.Id = origem.Id;

			destino.IsAtiva = origem.IsAtiva;
			destino.Nome = origem.Nome;

			// The array reference is assigned, so source and copy share one byte array.
			destino.TimeStamp = origem.TimeStamp;
		}

		public CategoriaDeFinanciamentoDTO Clona()
		{
			var clone = new CategoriaDeFinanciamentoDTO();

			Copia(this, clone);

			return clone;
		}
	}
}
