/*
 * Carries payable rows, each with ids, document numbers, dates and amounts, together with four
 * GenericoVO lists, as change-notifying objects derived from DTOBase. Only the nested Item is
 * marked as a data contract, and its members travel under one-letter names. The name and CNPJ
 * strings on Item are excluded from that contract, so after a round trip they are null unless
 * something sets them again. Every setter compares the old and new values first and calls
 * OnPropertyChanged only when they differ. The date setters also store their value tagged as UTC.
 * No property reads another, so they can be set in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using Constants.VO;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Holds payables linked to receivables, plus the lookup lists that the per-item key fields
    /// point into. Every setter raises OnPropertyChanged only when the stored value actually changes, so
    /// assigning the same value again is silent.
    /// </summary>
    public class ContasAPagarVinculadasAContasAReceberDTO : DTOBase
    {
        /// <summary>
        /// Serialized under the contract name DC180 with an empty namespace, so a peer must use the
        /// same pair to read it. Only members carrying DataMember are written, each under its Name
        /// value. Renaming a C# property therefore leaves the payload unchanged, but changing a
        /// Name breaks payloads already written.
        /// </summary>
        [DataContract(Name = "DC180", Namespace = "")]
        public class Item : DTOBase
        {
            /// <summary>
            /// Backing fields are hidden from the debugger's variable views, so inspecting an Item
            /// shows only the properties, which read these same values.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idContaAPagar;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmpresa;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCliente;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDocumento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDoPedido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroParcela;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPrincipal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPago;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorRecebido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorFaturado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorRecebidoPorAdiantamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorFaturamentoAutorizado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorAguardandoAutorizacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorAguardandoEncaminhamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorBrutoNotasFiscais;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorLiquidoNotasFiscais;

            /// <summary>
            /// Nullable keys use null when no lookup entry is referenced. Their DataMember uses
            /// EmitDefaultValue = false, so a null key is left out of the serialized output and
            /// reads back as null.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDaEmpresaKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoClienteKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoFornecedorKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? cnpjDoFornecedorKey;

            /// <summary>
            /// Display strings held beside the keys. Their properties are marked IgnoreDataMember,
            /// so the serializer never writes or reads them, and they must be filled on the
            /// receiving side.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaEmpresa;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoCliente;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string cnpjDoFornecedor;

            /// <summary>
            /// Plain int comparison treats the default 0 as a real value. Setting 0 on a new Item
            /// raises nothing, while changing 0 to 7 raises one notification for IdContaAPagar.
            /// </summary>
            [DataMember(Name = "A")]
            public int IdContaAPagar
            {
                get => idContaAPagar;
                set
                {
                    if (idContaAPagar != value)
                    {
                        idContaAPagar = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.IdContaAPagar);
                    }
                }
            }

            [DataMember(Name = "B")]
            public int IdEmpresa
            {
                get => idEmpresa;
                set
                {
                    if (idEmpresa != value)
                    {
                        idEmpresa = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
                    }
                }
            }

            [DataMember(Name = "D")]
            public int IdCliente
            {
                get => idCliente;
                set
                {
                    if (idCliente != value)
                    {
                        idCliente = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.IdCliente);
                    }
                }
            }

            [DataMember(Name = "H")]
            public string NumeroDocumento
            {
                get => numeroDocumento;
                set
                {
                    // Ordinal comparison is case-sensitive and ignores culture, so changing "nf-1"
                    // to "NF-1" raises a notification. It also treats null and the empty string as
                    // different, so null to "" raises one too.
                    if (!string.Equals(numeroDocumento, value, StringComparison.Ordinal))
                    {
                        numeroDocumento = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento);
                    }
                }
            }

            [DataMember(Name = "I")]
            public string NumeroDoPedido
            {
                get => numeroDoPedido;
                set
                {
                    if (!string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                    {
                        numeroDoPedido = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoPedido);
                    }
                }
            }

            private DateTime dataEmissao;
            [DataMember(Name = "J")]
            public DateTime DataEmissao
            {
                get => dataEmissao;
                set
                {
                    // DateTime.Equals compares ticks only, not Kind. Assigning the same instant
                    // labelled Local or Unspecified is therefore treated as no change, and the
                    // stored value keeps its Utc kind.
                    if (!DateTime.Equals(dataEmissao, value))
                    {
                        // SpecifyKind relabels without converting. A value of 10:00 marked Local
                        // is stored as 10:00 Utc with no offset applied, so a caller holding local
                        // time gets the same clock reading tagged as UTC.
                        dataEmissao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        OnPropertyChanged(PropertyChangedEventArgsCache.DataEmissao);
                    }
                }
            }

            private DateTime dataVencimento;
            [DataMember(Name = "K")]
            public DateTime DataVencimento
            {
                get => dataVencimento;
                set
                {
                    if (!DateTime.Equals(dataVencimento, value))
                    {
                        // Relabels without conversion, as DataEmissao does. A due date read by the
                        // serializer also passes through this setter, so it too ends up with Utc
                        // kind.
                        dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                        OnPropertyChanged(PropertyChangedEventArgsCache.DataVencimento);
                    }
                }
            }

            [DataMember(Name = "L")]
            public string NumeroParcela
            {
                get => numeroParcela;
                set
                {
                    if (!string.Equals(numeroParcela, value, StringComparison.Ordinal))
                    {
                        numeroParcela = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NumeroParcela);
                    }
                }
            }

            [DataMember(Name = "M")]
            public decimal ValorPrincipal
            {
                get => valorPrincipal;
                set
                {
                    // decimal.Equals compares numeric value, not scale. Replacing 10.0 with 10.00
                    // is silent, and the stored value keeps its scale of one digit, which shows
                    // when it is formatted.
                    if (!decimal.Equals(valorPrincipal, value))
                    {
                        valorPrincipal = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal);
                    }
                }
            }

            [DataMember(Name = "N")]
            public decimal ValorPago
            {
                get => valorPago;
                set
                {
                    if (!decimal.Equals(valorPago, value))
                    {
                        valorPago = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorPago);
                    }
                }
            }

            private DateTime? dataDoUltimoPagamento;
            /// <summary>
            /// EmitDefaultValue = false drops a null date from the output, so an absent O element
            /// reads back as null.
            /// </summary>
            [DataMember(Name = "O", EmitDefaultValue = false)]
            public DateTime? DataDoUltimoPagamento
            {
                get => dataDoUltimoPagamento;
                set
                {
                    // Nullable.Equals treats two nulls as equal and null against any date as
                    // different. Two dates are compared by ticks only, as in the other date
                    // setters, so a difference in kind alone is silent.
                    if (!Nullable.Equals(dataDoUltimoPagamento, value))
                    {
                        // Null is stored as is. Any date is relabelled as UTC without shifting its
                        // clock value.
                        dataDoUltimoPagamento = value == null ?
                            null :
                            DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
                        OnPropertyChanged(PropertyChangedEventArgsCache.DataDoUltimoPagamento);
                    }
                }
            }

            [DataMember(Name = "P")]
            public decimal ValorRecebido
            {
                get => valorRecebido;
                set
                {
                    if (!decimal.Equals(valorRecebido, value))
                    {
                        valorRecebido = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorRecebido);
                    }
                }
            }

            [DataMember(Name = "Q")]
            public decimal ValorFaturado
            {
                get => valorFaturado;
                set
                {
                    if (!decimal.Equals(valorFaturado, value))
                    {
                        valorFaturado = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorFaturado);
                    }
                }
            }

            [DataMember(Name = "R")]
            public decimal ValorRecebidoPorAdiantamento
            {
                get => valorRecebidoPorAdiantamento;
                set
                {
                    if (!decimal.Equals(valorRecebidoPorAdiantamento, value))
                    {
                        valorRecebidoPorAdiantamento = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorRecebidoPorAdiantamento);
                    }
                }
            }

            [DataMember(Name = "S")]
            public decimal ValorFaturamentoAutorizado
            {
                get => valorFaturamentoAutorizado;
                set
                {
                    if (!decimal.Equals(valorFaturamentoAutorizado, value))
                    {
                        valorFaturamentoAutorizado = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorFaturamentoAutorizado);
                    }
                }
            }

            [DataMember(Name = "T")]
            public decimal ValorAguardandoAutorizacao
            {
                get => valorAguardandoAutorizacao;
                set
                {
                    if (!decimal.Equals(valorAguardandoAutorizacao, value))
                    {
                        valorAguardandoAutorizacao = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorAguardandoAutorizacao);
                    }
                }
            }

            [DataMember(Name = "U")]
            public decimal ValorAguardandoEncaminhamento
            {
                get => valorAguardandoEncaminhamento;
                set
                {
                    if (!decimal.Equals(valorAguardandoEncaminhamento, value))
                    {
                        valorAguardandoEncaminhamento = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorAguardandoEncaminhamento);
                    }
                }
            }

            [DataMember(Name = "V")]
            public decimal ValorBrutoNotasFiscais
            {
                get => valorBrutoNotasFiscais;
                set
                {
                    if (!decimal.Equals(valorBrutoNotasFiscais, value))
                    {
                        valorBrutoNotasFiscais = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorBrutoNotasFiscais);
                    }
                }
            }

            [DataMember(Name = "W")]
            public decimal ValorLiquidoNotasFiscais
            {
                get => valorLiquidoNotasFiscais;
                set
                {
                    if (!decimal.Equals(valorLiquidoNotasFiscais, value))
                    {
                        valorLiquidoNotasFiscais = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.ValorLiquidoNotasFiscais);
                    }
                }
            }

            /// <summary>
            /// A key of 0 differs from null here: 0 is written to the payload, while null is
            /// omitted, so the two reach a reader differently.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public int? NomeDaEmpresaKey
            {
                get => nomeDaEmpresaKey;
                set
                {
                    if (!Nullable.Equals(nomeDaEmpresaKey, value))
                    {
                        nomeDaEmpresaKey = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresaKey);
                    }
                }
            }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? NomeDoClienteKey
            {
                get => nomeDoClienteKey;
                set
                {
                    if (!Nullable.Equals(nomeDoClienteKey, value))
                    {
                        nomeDoClienteKey = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoClienteKey);
                    }
                }
            }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public int? NomeDoFornecedorKey
            {
                get => nomeDoFornecedorKey;
                set
                {
                    if (!Nullable.Equals(nomeDoFornecedorKey, value))
                    {
                        nomeDoFornecedorKey = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoFornecedorKey);
                    }
                }
            }

            [DataMember(Name = "d", EmitDefaultValue = false)]
            public int? CnpjDoFornecedorKey
            {
                get => cnpjDoFornecedorKey;
                set
                {
                    if (!Nullable.Equals(cnpjDoFornecedorKey, value))
                    {
                        cnpjDoFornecedorKey = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.CnpjDoFornecedorKey);
                    }
                }
            }

            /// <summary>
            /// Not part of the data contract. This is the text counterpart of NomeDaEmpresaKey, and
            /// nothing here keeps the two in step, so setting one leaves the other unchanged.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa
            {
                get => nomeDaEmpresa;
                set
                {
                    if (!string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal))
                    {
                        nomeDaEmpresa = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
                    }
                }
            }

            [IgnoreDataMember]
            public string NomeDoCliente
            {
                get => nomeDoCliente;
                set
                {
                    if (!string.Equals(nomeDoCliente, value, StringComparison.Ordinal))
                    {
                        nomeDoCliente = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoCliente);
                    }
                }
            }

            [IgnoreDataMember]
            public string NomeDoFornecedor
            {
                get => nomeDoFornecedor;
                set
                {
                    if (!string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal))
                    {
                        nomeDoFornecedor = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoFornecedor);
                    }
                }
            }

            [IgnoreDataMember]
            public string CnpjDoFornecedor
            {
                get => cnpjDoFornecedor;
                set
                {
                    if (!string.Equals(cnpjDoFornecedor, value, StringComparison.Ordinal))
                    {
                        cnpjDoFornecedor = value;
                        OnPropertyChanged(PropertyChangedEventArgsCache.CnpjDoFornecedor);
                    }
                }
            }
        }

        /// <summary>
        /// May stay null until assigned, since nothing in this class creates the list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;
        public List<Item> Itens
        {
            get => itens;
            set
            {
                // object.Equals on a List compares references. Add, Remove or Clear on the current
                // list therefore raise nothing. Only assigning a different list instance raises
                // the notification for Itens, even if its contents are identical.
                if (!object.Equals(itens, value))
                {
                    itens = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
                }
            }
        }

        /// <summary>
        /// Company lookup list. It uses the same reference-based change check as Itens, so
        /// replacing the list notifies but editing it in place does not.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> empresas;
        public List<GenericoVO> Empresas
        {
            get => empresas;
            set
            {
                if (!object.Equals(empresas, value))
                {
                    empresas = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Empresas);
                }
            }
        }

        /// <summary>
        /// Client lookup list. It notifies only when a different list instance is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> clientes;
        public List<GenericoVO> Clientes
        {
            get => clientes;
            set
            {
                if (!object.Equals(clientes, value))
                {
                    clientes = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.Clientes);
                }
            }
        }

        /// <summary>
        /// Supplier-name lookup list, with the same reference-based check as the other lists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> nomesDeFornecedores;
        public List<GenericoVO> NomesDeFornecedores
        {
            get => nomesDeFornecedores;
            set
            {
                if (!object.Equals(nomesDeFornecedores, value))
                {
                    nomesDeFornecedores = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.NomesDeFornecedores);
                }
            }
        }

        /// <summary>
        /// Supplier CNPJ lookup list. Like the other lists, in-place edits raise no notification.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> cnpjsDeFornecedores;
        public List<GenericoVO> CnpjsDeFornecedores
        {
            get => cnpjsDeFornecedores;
            set
            {
                if (!object.Equals(cnpjsDeFornecedores, value))
                {
                    cnpjsDeFornecedores = value;
                    OnPropertyChanged(PropertyChangedEventArgsCache.CnpjsDeFornecedores);
                }
            }
        }
    }
}
