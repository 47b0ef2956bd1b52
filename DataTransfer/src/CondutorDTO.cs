/*
 * Holds a driver record as plain serializable properties; Copia overwrites each property declared
 * here on an existing instance from another, leaving anything inherited from DTOBase untouched.
 */
namespace DataTransfer.DTO
{
    using System;
    using Infra;

    [Serializable]
    public class CondutorDTO: DTOBase
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public Nullable<int> IdFornecedor { get; set; }

        public bool IsAtivo { get; set; }

        public string Cpf { get; set; }

        public string Nome { get; set; }

        public static void Copia(CondutorDTO origem, CondutorDTO destino)
        {
            destino.Cpf = origem.Cpf;
            destino.Id = origem.Id;
            destino.IdFornecedor = origem.IdFornecedor;
            destino.IsAtivo = origem.IsAtivo;
            destino.Nome = origem.Nome;
            // Copies the array reference, so both objects then share one TimeStamp array.
            destino.TimeStamp = origem.TimeStamp;
        }
    }
}
