/*
 * Carries a batch of title receipts between layers, packed by DataContract serialization under
 * short wire names. Each receipt row (Item) refers to its company, client and checking account
 * only by Id. The Empresas, Clientes and ContasCorrentes lists carry the matching names and tax
 * numbers. The name fields on Item are excluded from serialization, so they must be filled after
 * transfer. Every class implements INotifyPropertyChanged with only a bare event, relying on
 * PropertyChanged.Fody weaving to raise it from the auto-property setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using PropertyChanged;

namespace DataTransfer.DTO {

    public class RecebimentosDeTitulosDTO : INotifyPropertyChanged {
        /// <summary>
        /// Receipt rows; their IdEmpresa, IdCliente and IdContaCorrente are matched against the Id
        /// of entries in the three lookup lists below.
        /// </summary>
        public List<Item> Itens { get; set; }
        public List<Empresa> Empresas { get; set; }
        public List<Cliente> Clientes { get; set; }
        public List<ContaCorrente> ContasCorrentes { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The contract Name and member Names are the wire identity; changing them breaks data
        /// exchanged with any peer built on the old names, while renaming the C# properties is
        /// harmless.
        /// </summary>
        [DataContract(Name = "DC274", Namespace = "")]
        public class Item : INotifyPropertyChanged {
            /// <summary>
            /// With EmitDefaultValue false, a zero Id or amount is left out of the payload and
            /// still reads back as zero.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdRecebimento { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdContaAReceber { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataRecebimento {
                get {
                    return dataPagamento;
                }
                set {
                    // SpecifyKind only relabels the value as UTC without shifting the clock, so a
                    // local 10:00 stays 10:00 but is tagged Utc.
                    dataPagamento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                }
            }
            /// <summary>
            /// Backing field for DataRecebimento; if the member is absent from the payload, the
            /// setter is not called and the field keeps the default value with Kind Unspecified.
            /// </summary>
            private DateTime dataPagamento;

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string NumeroComprovante { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdMovimentacaoFinanceira { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int? IdContaCorrente { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorTotalDaContaAReceber { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorPrincipalRecebido { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorDosJurosRecebidos { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal ValorDaMultaRecebida { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal ValorDeOutrosAcrescimosRecebidos { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal ValorDosDescontosConcedidos { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal ValorDaVariacaoCambialRecebida { get; set; }

            /// <summary>
            /// Stored as sent; nothing here checks that it equals principal plus interest, fine and
            /// other additions minus discounts.
            /// </summary>
            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal ValorTotalRecebido { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public int IdCliente { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public DateTime DataVencimento {
                get {
                    return dataVencimento;
                }
                set {
                    dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                }
            }
            private DateTime dataVencimento;

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public string NumeroDocumento { get; set; }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public string NumeroParcela { get; set; }

            /// <summary>
            /// A null list is omitted; an empty list is not null and is still emitted.
            /// </summary>
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public List<string> CodigosDocumentosFiscais { get; set; }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public List<int> CfopsDeSaida { get; set; }

            /// <summary>
            /// Not serialized; expected to be filled from the Empresa entry whose Id equals
            /// IdEmpresa, and likewise for the client and account fields below.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            [IgnoreDataMember]
            public string NomeDoCliente { get; set; }

            [IgnoreDataMember]
            public string CnpjDoCliente { get; set; }

            [IgnoreDataMember]
            public string CpfDoCliente { get; set; }

            [IgnoreDataMember]
            public string NomeDaContaCorrente { get; set; }

            /// <summary>
            /// Left without an explicit raiser; the woven setters invoke it.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// Lookup entry for companies, paired with Item through Id and IdEmpresa.
        /// </summary>
        [DataContract(Name = "DC274a", Namespace = "")]
        public class Empresa : INotifyPropertyChanged {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        [DataContract(Name = "DC274b", Namespace = "")]
        public class Cliente : INotifyPropertyChanged {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Cnpj { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Cpf { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// Lookup entry for checking accounts, matched against the nullable Item.IdContaCorrente,
        /// so an item without an account has no entry to match.
        /// </summary>
        [DataContract(Name = "DC274c", Namespace = "")]
        public class ContaCorrente : INotifyPropertyChanged {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }
}
