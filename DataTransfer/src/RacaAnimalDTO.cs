/*
 * Plain animal-breed record with no change notification. Clona builds a new instance through
 * Copia, so the clone shares the TimeStamp array with its source.
 */
using System;
using System.Text;

namespace DataTransfer.DTO
{
    public class RacaAnimalDTO
    {
        public Int32 Id { get; set; }
        public Byte[] TimeStamp { get; set; }
        public String Nome { get; set; }

        public static void Copia(RacaAnimalDTO origem, RacaAnimalDTO destino)
        {
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
            destino.TimeStamp = origem.TimeStamp;
        }

        public RacaAnimalDTO Clona()
        {
            RacaAnimalDTO clone = new RacaAnimalDTO();
            RacaAnimalDTO.Copia(this, clone);
            return clone;
        }

        #region Métodos

        public void Valida()
        {
            StringBuilder sb = new StringBuilder();

            // Trim makes a name of only spaces fail, which IsNullOrEmpty alone would let through.
            if (this.Nome == null || this.Nome.Trim().Length == 0) sb.AppendLine("Nome não informado!");

            if (sb.Length > 0) { throw new Exception(sb.ToString()); }
        }

        #endregion
    }
}
