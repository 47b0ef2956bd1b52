/*
 * Carries one email batch of service invoices for a company: a template, an email account and a
 * list of Cliente entries, each holding its Nota list. Cliente and Nota are data contracts whose
 * members serialize under one-letter names with default values omitted. Members without
 * DataMember, such as the computed properties, Arquivos and Url, stay out of the serialized form.
 * The computed Cliente properties read Notas on every call to build totals, invoice numbers, HTML
 * anchors and formatted due dates, and Nota passes its dates through ToUtc as they are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO {
    public class EnvioDeNotasFiscaisDeServicosPorEmailDTO {

        public int IdEmpresa { get; set; }

        public string NomeDaEmpresa { get; set; }

        public ModeloDeEmailDTO ModeloDeEmail { get; set; }

        public ContaDeEmailDTO ContaDeEmail { get; set; }

        public List<Cliente> Clientes { get; set; }

        /// <summary>
        /// Serialized as DC229, with members A to E; EmitDefaultValue false means a zero IdCliente,
        /// false AtualizarCadastro or null string or list is left out of the output.
        /// </summary>
        [DataContractAttribute(Name = "DC229", Namespace = "")]
        public class Cliente {

            [DataMemberAttribute(EmitDefaultValue = false, Name = "A")]
            public int IdCliente { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "B")]
            public string NomeDoCliente { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "C")]
            public string Destinatarios { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "D")]
            public bool AtualizarCadastro { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "E")]
            public List<Nota> Notas { get; set; }

            [IgnoreDataMember]
            public List<string> Arquivos { get; set; }

            public decimal ValorTotalLiquido {
                get {
                    // Adds each nota's ValorTotalLiquido, so an empty list gives 0. Notas must not
                    // be null, since LINQ throws on a null source.
                    return Notas.Sum(n => n.ValorTotalLiquido);
                }
            }

            public List<string> NumerosDasNotas {
                get {
                    // Returns the numbers as strings in the same order as Notas, and like
                    // ValorTotalLiquido it needs a non-null Notas.
                    return Notas.Select(n => n.NumeroDaNota.ToString()).ToList();
                }
            }

            public List<string> Links {
                get {
                    var links = new List<string>();

                    // Among the computed properties, only Links accepts a null Notas, and it
                    // returns an empty list in that case.
                    if (Notas == null)
                        return links;

                    foreach (var nota in Notas) {

                        // For Url "u" and number 15 this yields <a href=u>Nota Fiscal 15</a><br/>,
                        // with Url inserted as is.
                        var link = string.Format("<a href={0}>Nota Fiscal {1}</a><br/>", nota.Url, nota.NumeroDaNota);
                        links.Add(link);
                    }

                    return links;
                }
            }

            public List<string> Vencimentos {
                get {
                    // Skips notas without a due date and formats the rest as dd/MM/yyyy. Distinct
                    // then collapses repeats, so notas due 05/03, 05/03 and 10/03 give two
                    // entries.
                    return Notas.Where(n => n.DataDeVencimento != null).Select(n => n.DataDeVencimento.Value.ToString("dd/MM/yyyy")).Distinct().ToList();
                }
            }
        }

        [DataContractAttribute(Name = "DC229a", Namespace = "")]
        public class Nota {
            /// <summary>
            /// This backing field is not nullable, so DataDeEmissao never reads null; before any
            /// set it holds DateTime.MinValue.
            /// </summary>
            private DateTime dataDeEmissao;
            private DateTime? dataDeVencimento;

            [DataMemberAttribute(EmitDefaultValue = false, Name = "A")]
            public int IdNota { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "B")]
            public int NumeroDaNota { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "C")]
            public DateTime? DataDeEmissao {
                get {
                    return this.dataDeEmissao;
                }
                set {
                    // The setter reads value.Value, so assigning null throws
                    // InvalidOperationException. When member C is absent, the deserializer does
                    // not call this setter.
                    this.dataDeEmissao = value.Value.ToUtc();
                }
            }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "D")]
            public string CodigoDeVerificacao { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "E")]
            public string ChaveDeAcesso { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "F")]
            public string CnpjDaEmpresa { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "G")]
            public string NomeDoArquivoDeNota { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "H")]
            public DateTime? DataDeVencimento {
                get {
                    return this.dataDeVencimento;
                }
                set {
                    // Passes the nullable value straight to ToUtc, so unlike DataDeEmissao this
                    // setter does not read .Value itself.
                    this.dataDeVencimento = value.ToUtc();
                }
            }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "I")]
            public decimal ValorTotalLiquido { get; set; }

            [DataMemberAttribute(EmitDefaultValue = false, Name = "J")]
            public string LinkNFSe { get; set; }

            [IgnoreDataMember]
            public string Url { get; set; }

            public string CnpjDaEmpresaSemFormatacao {
                get {
                    // Strips dots, slashes and hyphens, so "11.222.333/0001-44" becomes
                    // "11222333000144"; a null CnpjDaEmpresa stays null through ?.
                    return CnpjDaEmpresa?.Replace(".", string.Empty).Replace("/", string.Empty).Replace("-", string.Empty);
                }
            }
        }
    }
}
