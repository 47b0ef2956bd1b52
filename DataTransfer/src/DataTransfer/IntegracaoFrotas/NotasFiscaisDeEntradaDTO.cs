/*
 * Defines the serializable shape of an incoming-invoice response: a message and a list of items,
 * each grouping a service order, its invoice, the supplier, the tax amounts and the withheld
 * amounts as nested types. Each member carries an explicit DataMember Order, so the serialized
 * sequence follows those numbers rather than declaration or name order. NotaFiscalDTO keeps two
 * typed dates in private fields and writes their text form into string properties whenever a typed
 * date is set, and only those strings are serialized. The nested types do no validation; any
 * decimal or int left unassigned goes out as zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.IntegracaoFrotas
{
    /// <summary>
    /// Response envelope for incoming invoices: a message plus one item per service order with its
    /// invoice, supplier, taxes and withholdings.
    /// </summary>
    [DataContract]
    public class NotasFiscaisDeEntradaDTO
    {
        [DataMember(Order = 0)]
        public string Mensagem { get; set; }

        [DataMember(Order = 1)]
        public List<Item> Itens { get; set; }

        [DataContract]
        public class Item
        {
            [DataMember(Order = 0)]
            public OrdemDeServicoDTO OS { get; set; }

            [DataMember(Order = 1)]
            public NotaFiscalDTO NF { get; set; }

            [DataMember(Order = 2)]
            public FornecedorDTO Fornecedor { get; set; }

            [DataMember(Order = 3)]
            public ValoresImpostosDTO Impostos { get; set; }

            [DataMember(Order = 4)]
            public ValoresRetencoesDTO Retencoes { get; set; }
        }

        /// <summary>
        /// Nested type with the same name as the outer-namespace OrdemDeServicoDTO; inside this
        /// class the name resolves to this shorter shape.
        /// </summary>
        [DataContract]
        public class OrdemDeServicoDTO
        {
            /// <summary>
            /// Numero and Placa are shorter member names than NumeroDaOS and PlacaDoVeiculo of the
            /// namespace-level service order, so the two shapes do not match on the wire.
            /// </summary>
            [DataMember(Order = 0)]
            public int Numero { get; set; }

            [DataMember(Order = 1)]
            public string Placa { get; set; }

            /// <summary>
            /// These OS amounts are held apart from the invoice's own ValorPecas and ValorServicos;
            /// nothing here checks that they agree.
            /// </summary>
            [DataMember(Order = 2)]
            public decimal ValorPecas { get; set; }

            [DataMember(Order = 3)]
            public decimal ValorServicos { get; set; }
        }

        /// <summary>
        /// Unlike its siblings this class has no DataContract attribute, so its DataMember Order
        /// and IgnoreDataMember settings may not be applied by DataContractSerializer.
        /// </summary>
        public class NotaFiscalDTO
        {
            /// <summary>
            /// These fields start at DateTime.MinValue and null, while the string properties stay
            /// null until a typed setter runs, so a new invoice serializes with no dates.
            /// </summary>
            private DateTime dataDeEmissaoAsDate;
            private DateTime? dataDePagamentoAsDate;

            [DataMember(Order = 0)]
            public int Id { get; set; }

            [IgnoreDataMember]
            public DateTime DataDeEmissaoAsDate
            {
                get
                {
                    return dataDeEmissaoAsDate;
                }
                // Setting the date also rewrites the serialized string; assigning DataDeEmissao
                // directly leaves DataDeEmissaoAsDate stale.
                set
                {
                    dataDeEmissaoAsDate = value;
                    // Day, month, year with no separators, for example 5 March 2024 becomes
                    // "05032024".
                    DataDeEmissao = dataDeEmissaoAsDate.ToString("ddMMyyyy");
                }
            }

            [DataMember(Order = 1)]
            public string DataDeEmissao { get; set; }

            [DataMember(Order = 2)]
            public int Numero { get; set; }

            [DataMember(Order = 3)]
            public string Serie { get; set; }

            /// <summary>
            /// No code ties these three amounts together; ValorLiquido is carried as assigned, not
            /// computed as ValorBruto minus ValorDesconto.
            /// </summary>
            [DataMember(Order = 4)]
            public decimal ValorBruto { get; set; }

            [DataMember(Order = 5)]
            public decimal ValorDesconto { get; set; }

            [DataMember(Order = 6)]
            public decimal ValorLiquido { get; set; }

            [DataMember(Order = 7)]
            public decimal ValorPecas { get; set; }

            [DataMember(Order = 8)]
            public decimal ValorServicos { get; set; }

            [IgnoreDataMember]
            public DateTime? DataDePagamentoAsDate
            {
                get
                {
                    return dataDePagamentoAsDate;
                }
                set
                {
                    // A null date clears DataDePagamento to null rather than to an empty string.
                    dataDePagamentoAsDate = value;
                    DataDePagamento = dataDePagamentoAsDate?.ToString("ddMMyyyy");
                }
            }

            /// <summary>
            /// Uses the same ddMMyyyy text as DataDeEmissao; a payment date of 9 January 2024 is
            /// sent as "09012024".
            /// </summary>
            [DataMember(Order = 9)]
            public string DataDePagamento { get; set; }
        }

        [DataContract]
        public class FornecedorDTO
        {
            /// <summary>
            /// This supplier Id is serialized, unlike IdFornecedor on the namespace-level service
            /// order, which is ignored there.
            /// </summary>
            [DataMember(Order = 0)]
            public int Id { get; set; }

            [DataMember(Order = 1)]
            public string Cnpj { get; set; }

            [DataMember(Order = 2)]
            public string InscricaoEstadual { get; set; }

            [DataMember(Order = 3)]
            public string InscricaoMunicipal { get; set; }

            [DataMember(Order = 4)]
            public string Nome { get; set; }

            [DataMember(Order = 5)]
            public string Municipio { get; set; }
        }

        [DataContract]
        public class ValoresImpostosDTO
        {
            [DataMember(Order = 0)]
            public decimal Icms { get; set; }

            [DataMember(Order = 1)]
            public decimal IcmsSt { get; set; }

            [DataMember(Order = 2)]
            public decimal Ipi { get; set; }

            [DataMember(Order = 3)]
            public decimal Pis { get; set; }

            [DataMember(Order = 4)]
            public decimal PisSt { get; set; }

            [DataMember(Order = 5)]
            public decimal Cofins { get; set; }

            [DataMember(Order = 6)]
            public decimal CofinsSt { get; set; }
        }

        [DataContract]
        public class ValoresRetencoesDTO
        {
            /// <summary>
            /// A single base is held for all the withholdings below; there is no per-tax base in
            /// this shape.
            /// </summary>
            [DataMember(Order = 0)]
            public decimal BaseDeCalculo { get; set; }

            [DataMember(Order = 1)]
            public decimal Irrf { get; set; }

            [DataMember(Order = 2)]
            public decimal Csll { get; set; }

            /// <summary>
            /// Pis and Cofins share names with members of ValoresImpostosDTO but sit in a separate
            /// object, so an item's tax amount and its withheld amount stay distinct.
            /// </summary>
            [DataMember(Order = 3)]
            public decimal Pis { get; set; }

            [DataMember(Order = 4)]
            public decimal Cofins { get; set; }

            [DataMember(Order = 5)]
            public decimal Inss { get; set; }

            [DataMember(Order = 6)]
            public decimal Iss { get; set; }
        }
    }
}
