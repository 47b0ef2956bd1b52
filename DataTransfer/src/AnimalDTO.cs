/*
 * Holds one animal's data as a flat record. The category is kept as a name string, while the breed
 * is kept as both an id and a name. Copia and Clona give field-by-field copies of it.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
    public class AnimalDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public byte[] TimeStamp { get; set; }
        public string Codigo { get; set; }
        public string Codigo2 { get; set; }
        public string Codigo3 { get; set; }
        public string Categoria { get; set; }
        public int IdRaca { get; set; }
        public string NomeDaRaca { get; set; }
        public string Procedencia { get; set; }
        public string CodigoAntigo { get; set; }

        /// <summary>
        /// Assigns each property from origem onto an existing destino. TimeStamp is a byte array,
        /// so both objects end up sharing the same array rather than separate copies.
        /// </summary>
        public static void Copia(AnimalDTO origem, AnimalDTO destino)
        {
            destino.Categoria        = origem.Categoria;
            destino.Codigo           = origem.Codigo;
            destino.Codigo2          = origem.Codigo2;
            destino.Codigo3          = origem.Codigo3;
            destino.CodigoAntigo     = origem.CodigoAntigo;
            destino.Id               = origem.Id;
            destino.IdRaca           = origem.IdRaca;
            destino.NomeDaRaca       = origem.NomeDaRaca;
            destino.Procedencia      = origem.Procedencia;
            destino.TimeStamp        = origem.TimeStamp;
        }

        /// <summary>
        /// Builds a fresh instance and fills it through Copia, so it gets the same shallow copy.
        /// </summary>
        public AnimalDTO Clona()
        {
            var destino = new AnimalDTO();

            Copia(this, destino);

            return destino;
        }
    }

}
