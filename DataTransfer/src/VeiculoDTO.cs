/*
 * Holds a vehicle record whose settable properties get change notification from the
 * PropertyChanged attribute; unlike the other DTOs, it does not derive from DTOBase. Three
 * read-only properties are derived from Placa, TipoDeRodado and TipoDeCarroceria, and Copia fills
 * an existing instance from another one property at a time.
 */
namespace DataTransfer.DTO
{
    using System;
    using Constants.VO;
    using PropertyChanged;

    [Serializable]
    [AddINotifyPropertyChangedInterface]
    public class VeiculoDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public Nullable<int> IdProprietario { get; set; }

        public int IdUnidadeDaFederacao { get; set; }

        public bool IsVeiculoDeTracao { get; set; }

        public bool IsAtivo { get; set; }

        /// <summary>
        /// Strips every hyphen, so "ABC-1234" becomes "ABC1234"; a null Placa yields null instead
        /// of throwing.
        /// </summary>
        public string PlacaSemFormatacao => this.Placa?.Replace("-", string.Empty);

        public string Placa { get; set; }

        public string Renavam { get; set; }

        public int Tara { get; set; }

        public Nullable<int> CapacidadeKg { get; set; }

        public Nullable<int> CapacidadeM3 { get; set; }

        public string TipoDeRodado { get; set; }

        public string TipoDeCarroceria { get; set; }

        public string NomeDoProprietario { get; set; }

        public string SiglaDaUF { get; set; }

        public bool IsCavaloMecanico => this.TipoDeRodado == TipoDeRodadoVO.CavaloMecanico03.Codigo;

        /// <summary>
        /// True for any TipoDeCarroceria other than the not-applicable code.
        /// </summary>
        public bool IsPossuiCarroceria => this.TipoDeCarroceria != TipoDeCarroceriaVO.NaoAplicavel00.Codigo;

        /// <summary>
        /// Covers all fifteen settable properties; the derived ones follow automatically, and
        /// TimeStamp ends up as a shared array.
        /// </summary>
        public static void Copia(VeiculoDTO origem, VeiculoDTO destino)
        {
            destino.CapacidadeKg = origem.CapacidadeKg;
            destino.CapacidadeM3 = origem.CapacidadeM3;
            destino.Id = origem.Id;
            destino.IdProprietario = origem.IdProprietario;
            destino.IdUnidadeDaFederacao = origem.IdUnidadeDaFederacao;
            destino.IsAtivo = origem.IsAtivo;
            destino.IsVeiculoDeTracao = origem.IsVeiculoDeTracao;
            destino.NomeDoProprietario = origem.NomeDoProprietario;
            destino.Placa = origem.Placa;
            destino.Renavam = origem.Renavam;
            destino.SiglaDaUF = origem.SiglaDaUF;
            destino.Tara = origem.Tara;
            destino.TimeStamp = origem.TimeStamp;
            destino.TipoDeCarroceria = origem.TipoDeCarroceria;
            destino.TipoDeRodado = origem.TipoDeRodado;
        }
    }
}
