/*
 * Serializes a service order for fleet integration with DataContractSerializer. The DataMember
 * Order values fix the element sequence, and the two members marked IgnoreDataMember travel only
 * inside the program. Because EmitDefaultValue is left at its default, null strings are written as
 * nil elements.
 */
using System.Runtime.Serialization;
namespace DataTransfer.IntegracaoFrotas
{
    [DataContract]
    public class OrdemDeServicoDTO
    {
        /// <summary>
        /// It is kept out of the serialized output, so it must be restored on the receiving side by
        /// other means if it is needed.
        /// </summary>
        [IgnoreDataMember]
        public int IdOrdem { get; set; }

        [DataMember(Order = 0)]
        public int NumeroDaOS { get; set; }

        [DataMember(Order = 1)]
        public string PlacaDoVeiculo { get; set; }

        [DataMember(Order = 2)]
        public decimal ValorPecas { get; set; }

        [DataMember(Order = 3)]
        public decimal ValorServicos { get; set; }

        /// <summary>
        /// Order jumps from 3 to 7; the serializer only sorts by these numbers, so the gap produces
        /// no empty elements.
        /// </summary>
        [DataMember(Order = 7)]
        public int NumeroNFPecas { get; set; }

        [DataMember(Order = 8)]
        public int NumeroNFServicos { get; set; }

        /// <summary>
        /// This net total is set separately from the part and service values; this class does not
        /// compute it.
        /// </summary>
        [DataMember(Order = 9)]
        public decimal ValorTotalLiquidoNFs { get; set; }

        [DataMember(Order = 10)]
        public decimal ValorIcmsDeduzido { get; set; }

        [DataMember(Order = 11)]
        public decimal PercentualIss { get; set; }

        [DataMember(Order = 12)]
        public decimal ValorIss { get; set; }

        /// <summary>
        /// It is not serialized; only the supplier's CNPJ and contact fields below go out.
        /// </summary>
        [IgnoreDataMember]
        public int IdFornecedor { get; set; }

        [DataMember(Order = 13)]
        public string CnpjFornecedor { get; set; }

        [DataMember(Order = 14)]
        public string EnderecoFornecedor { get; set; }

        [DataMember(Order = 15)]
        public string BairroFornecedor { get; set; }

        [DataMember(Order = 16)]
        public string NomeFornecedor { get; set; }

        [DataMember(Order = 17)]
        public string MunicipioFornecedor { get; set; }

        [DataMember(Order = 18)]
        public string EstadoFornecedor { get; set; }

        [DataMember(Order = 19)]
        public string EmailFornecedor { get; set; }

        [DataMember(Order = 20)]
        public string TelefoneFornecedor { get; set; }

        /// <summary>
        /// This is a string, so whatever text is set here is sent unchanged; this class does not
        /// map it from a bool.
        /// </summary>
        [DataMember(Order = 21)]
        public string OptanteSimplesNacional { get; set; }

        [DataMember(Order = 22)]
        public string ResponsavelIss { get; set; }

        [DataMember(Order = 23)]
        public decimal PercentualTaxaAdm { get; set; }

        [DataMember(Order = 24)]
        public decimal ValorTaxaAdm { get; set; }
    }
}
