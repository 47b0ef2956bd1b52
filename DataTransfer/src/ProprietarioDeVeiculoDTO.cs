/*
 * Holds a vehicle owner record whose Natureza string decides, through two read-only flags, whether
 * the owner is an individual or a company; Copia overwrites every property declared here on an
 * existing instance from another.
 */
namespace DataTransfer.DTO
{
    using System;
    using Infra;

    [Serializable]
    public class ProprietarioDeVeiculoDTO: DTOBase
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdUnidadeDaFederacao { get; set; }

        public Nullable<int> IdFornecedor { get; set; }

        public bool IsAtivo { get; set; }

        public string Natureza { get; set; }

        public string Cnpj { get; set; }

        public string Cpf { get; set; }

        public string Rntrc { get; set; }

        public string Nome { get; set; }

        public string InscricaoEstadual { get; set; }

        public string TipoDeProprietario { get; set; }

        public string SiglaDaUnidadeDaFederacao { get; set; }

        /// <summary>
        /// Exact, case-sensitive match: "fisica" or a null Natureza makes both flags false, and at
        /// most one of the two can be true at a time.
        /// </summary>
        public bool IsPessoaFisica => this.Natureza == "FISICA";

        public bool IsPessoaJuridica => this.Natureza == "JURIDICA";

        /// <summary>
        /// Both arguments must be non-null; the two flags need no copying because they are derived
        /// from Natureza.
        /// </summary>
        public static void Copia(ProprietarioDeVeiculoDTO origem, ProprietarioDeVeiculoDTO destino)
        {
            destino.Cnpj = origem.Cnpj;
            destino.Cpf = origem.Cpf;
            destino.Id = origem.Id;
            destino.IdFornecedor = origem.IdFornecedor;
            destino.IdUnidadeDaFederacao = origem.IdUnidadeDaFederacao;
            destino.InscricaoEstadual = origem.InscricaoEstadual;
            destino.IsAtivo = origem.IsAtivo;
            destino.Natureza = origem.Natureza;
            destino.Nome = origem.Nome;
            destino.Rntrc = origem.Rntrc;
            destino.SiglaDaUnidadeDaFederacao = origem.SiglaDaUnidadeDaFederacao;
            // Shares the same array rather than cloning its bytes.
            destino.TimeStamp = origem.TimeStamp;
            destino.TipoDeProprietario = origem.TipoDeProprietario;
        }
    }
}
