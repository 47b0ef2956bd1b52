/*
 * Carries a ledger report through data-contract serialization: header text describing the chosen
 * filters and period, plus a list of entry rows. Every member goes over the wire under a
 * one-letter name, and default values are left out. Each Detail row also derives a document string
 * with the separators stripped, a credit or debit nature, and a single amount from its debit and
 * credit fields. SaldoInicial picks the opening-balance row out of the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The wire format depends on these contract and member names, not on the property names, so
    /// both ends must use the same codes.
    /// </summary>
    [DataContract(Name = "DC105")]
    public class RazaoContabilDTO
    {
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public string DescricaoDaContaContabil { get; set; }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public string NomesDasEmpresas { get; set; }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string NomesDosCentrosDeCustos { get; set; }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string NomesDasUnidadesDeNegocios { get; set; }


        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string NomesDosAnosAgricolas { get; set; }


        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string Periodo { get; set; }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string IncluirPrevisoes { get; set; }


        /// <summary>
        /// With EmitDefaultValue false, a false flag is not written, and it reads back as false
        /// anyway.
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public bool ContaExigeCentroDeCustos { get; set; }


        [DataMember(Name = "I", EmitDefaultValue = false)]
        public bool ContaExigeUnidadeDeNegocios { get; set; }


        [DataMember(Name = "J", EmitDefaultValue = false)]
        public List<Detail> Detalhes { get; set; }


        /// <summary>
        /// Not a data member, so it is not serialized; it needs Detalhes to be set, and it returns
        /// the first row flagged IsSaldoInicial, or null if there is none.
        /// </summary>
        public Detail SaldoInicial
        {
            get
            {
                return Detalhes.FirstOrDefault(c => c.IsSaldoInicial);
            }
        }

        /// <summary>
        /// Only members marked DataMember are serialized, so the computed properties below exist
        /// only locally.
        /// </summary>
        [DataContract(Name = "DC106")]
        public class Detail
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string IdMovimentacao { get; set; }

            /// <summary>
            /// A zero IdPartida is omitted and reads back as 0.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdPartida { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public System.DateTime? Data { get; set; }


            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Descricao { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Documento { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal? ValorDebito { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal? ValorCredito { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal? ValorSaldo { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string AnoAgricola { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string NomeDoCentroDeCusto { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string NomeDaUnidadeDeNegocio { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public bool IsSaldoFinal { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public bool IsSaldoInicial { get; set; }

            /// <summary>
            /// Kept out of the payload on purpose, so it holds a value only on the side that sets
            /// it.
            /// </summary>
            [IgnoreDataMember]
            public int NumeroDaCorrespondencia { get; set; }

            /// <summary>
            /// Strips dots, commas, hyphens, slashes, underscores and spaces: "12.345-6/7" becomes
            /// "1234567". Null or empty text is returned unchanged.
            /// </summary>
            public string DocumentoSemFormatacao
            {
                get
                {
                    if (string.IsNullOrEmpty(Documento))
                        return Documento;
                    else
                    {
                        string documento = this.Documento;
                        documento = documento.Replace(".", "");
                        documento = documento.Replace(",", "");
                        documento = documento.Replace("-", "");
                        documento = documento.Replace("/", "");
                        documento = documento.Replace("_", "");
                        documento = documento.Replace(" ", "");
                        return documento;
                    }
                }
            }
            public string Natureza
            {
                get
                {
                    // A nonzero credit makes the row CREDITO; every other case, including both
                    // amounts null or zero, counts as DEBITO.
                    return (ValorCredito.HasValue && ValorCredito != 0) ? "CREDITO" : "DEBITO";
                }
            }
            public decimal? Valor
            {
                get
                {
                    // Credit 50 with no debit gives 50; credit 0 with debit 30 gives 30; both null
                    // gives null.
                    return (ValorCredito.HasValue && ValorCredito != 0) ? ValorCredito : ValorDebito;
                }
            }
        }
    }
}
