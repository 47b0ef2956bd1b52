/*
 * Carries a list of Item rows together with GenericoVO lookup lists (Empresas, Clientes, Sacados,
 * Origens and the rest) and a list of RequisitosParaFaturamentoDTO, all exposed as
 * change-notifying properties for data binding. Every setter, on the outer class and on Item
 * alike, returns early when the new value equals the stored one; otherwise it stores the value and
 * raises a notification under the property's name. Item is the row sent over the wire. Its
 * DataMember properties travel under short contract names. Its display names and Exige flags are
 * ignored by serialization and must be filled in after the row arrives. AptoParaFaturamento
 * combines the stored amounts, the Exige flags and the Possui flags to decide whether a row passes
 * every check.
 */
using Constants.VO;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {

    /// <summary>
    /// Setters compare with static Equals, and List&lt;T&gt; does not override Equals, so the check
    /// is by reference. Assigning the same list instance again raises nothing. Assigning a new list
    /// with identical contents raises a notification. Calling Add or Remove on a list already
    /// assigned raises nothing from this class, so a bound view refreshes only when a new list
    /// instance is assigned.
    /// </summary>
    public class FilaDeFaturamentoDTO : INotifyPropertyChanged {

        /// <summary>
        /// Backing fields are hidden from the debugger's variable windows, so each list appears
        /// once, through its property, when an instance is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> empresas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> clientes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> sacados;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> origens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> situacoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> notasDeEmpenho;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> dotacoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> departamentos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> unidades;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> centrosDeCustos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> nomesDeFornecedores;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<GenericoVO> cnpjsDeFornecedores;

        /// <summary>
        /// The field name differs from its property's name. The notification raised in the setter
        /// uses the property name RequisitosParaFaturamento, which is the name bindings listen for.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RequisitosParaFaturamentoDTO> requisitosParaFaturamentoDTO;

        /// <summary>
        /// Stays null until a handler subscribes. Raising it then has no effect, because
        /// OnPropertyChanged guards with the null-conditional operator.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) {
            // The null-conditional operator reads the delegate once before invoking it. If the
            // last handler unsubscribes between the check and the call, no NullReferenceException
            // follows.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Holds the rows themselves. The lookup lists below are separate collections and are not
        /// linked to Item's key or name properties by any code in this class.
        /// </summary>
        public List<Item> Itens {
            get { return itens; }
            set {
                // Reference check. For example, assigning Itens = Itens returns here without
                // notifying, while Itens = new List<Item>(Itens) notifies even though both lists
                // hold the same rows.
                if(Equals(itens, value))
                    return;
                itens = value;
                OnPropertyChanged(nameof(Itens));
            }
        }

        public List<GenericoVO> Empresas {
            get { return empresas; }
            set {
                if(Equals(empresas, value))
                    return;
                empresas = value;
                OnPropertyChanged(nameof(Empresas));
            }
        }

        public List<GenericoVO> Clientes {
            get { return clientes; }
            set {
                if(Equals(clientes, value))
                    return;
                clientes = value;
                OnPropertyChanged(nameof(Clientes));
            }
        }

        public List<GenericoVO> Sacados {
            get { return sacados; }
            set {
                if(Equals(sacados, value))
                    return;
                sacados = value;
                OnPropertyChanged(nameof(Sacados));
            }
        }

        public List<GenericoVO> Origens {
            get { return origens; }
            set {
                if(Equals(origens, value))
                    return;
                origens = value;
                OnPropertyChanged(nameof(Origens));
            }
        }

        public List<GenericoVO> Situacoes {
            get { return situacoes; }
            set {
                if(Equals(situacoes, value))
                    return;
                situacoes = value;
                OnPropertyChanged(nameof(Situacoes));
            }
        }

        /// <summary>
        /// Same pattern as the other lookup lists: a replaced instance notifies, and an in-place
        /// edit does not.
        /// </summary>
        public List<GenericoVO> NotasDeEmpenho {
            get { return notasDeEmpenho;}
            set {
                if(Equals(notasDeEmpenho, value))
                    return;
                notasDeEmpenho = value;
                OnPropertyChanged(nameof(NotasDeEmpenho));
            }
        }

        public List<GenericoVO> Dotacoes {
            get { return dotacoes; }
            set {
                if (Equals(dotacoes, value))
                    return;
                dotacoes = value;
                OnPropertyChanged(nameof(Dotacoes));
            }
        }

        public List<GenericoVO> Departamentos {
            get { return departamentos; }
            set {
                if (Equals(departamentos, value))
                    return;
                departamentos = value;
                OnPropertyChanged(nameof(Departamentos));
            }
        }

        public List<GenericoVO> Unidades {
            get { return unidades; }
            set {
                if (Equals(unidades, value))
                    return;
                unidades = value;
                OnPropertyChanged(nameof(Unidades));
            }
        }

        public List<GenericoVO> CentrosDeCustos {
            get { return centrosDeCustos; }
            set {
                if (Equals(centrosDeCustos, value))
                    return;
                centrosDeCustos = value;
                OnPropertyChanged(nameof(CentrosDeCustos));
            }
        }

        /// <summary>
        /// Setting this to null when it is already null returns early, because static Equals treats
        /// two nulls as equal.
        /// </summary>
        public List<GenericoVO> NomesDeFornecedores {
            get {
                return nomesDeFornecedores;
            }
            set {
                if (Equals(nomesDeFornecedores, value))
                    return;
                nomesDeFornecedores = value;
                OnPropertyChanged(nameof(NomesDeFornecedores));
            }
        }

        public List<GenericoVO> CnpjsDeFornecedores {
            get {
                return cnpjsDeFornecedores;
            }
            set {
                if (Equals(cnpjsDeFornecedores, value))
                    return;
                cnpjsDeFornecedores = value;
                OnPropertyChanged(nameof(CnpjsDeFornecedores));
            }
        }

        /// <summary>
        /// Setting this raises a notification for RequisitosParaFaturamento only. No Item property
        /// or AptoParaFaturamento result is recomputed from this list here.
        /// </summary>
        public List<RequisitosParaFaturamentoDTO> RequisitosParaFaturamento {
            get {
                return requisitosParaFaturamentoDTO;
            }
            set {
                if (Equals(requisitosParaFaturamentoDTO, value))
                    return;
                requisitosParaFaturamentoDTO = value;
                OnPropertyChanged(nameof(RequisitosParaFaturamento));
            }
        }

        /// <summary>
        /// Serialized with contract name DC135 and an empty namespace, so changing either name
        /// changes what peers must send and expect. Only members marked DataMember are written. The
        /// IgnoreDataMember properties and the computed ValorTotalAjustado, ValorTotalBrutoNFs and
        /// ValorTotalLiquidoNFs are never sent. Item is nested but is not derived from the outer
        /// class, so its OnPropertyChanged calls go through the member it gets from DTOBase and
        /// never reach the outer PropertyChanged event.
        /// </summary>
        [DataContract(Name = "DC135", Namespace = "")]
        public class Item : DTOBase {

            /// <summary>
            /// Both date fields hold whatever their setters store. For DataDeVencimento and
            /// DataDeCriacao, that is the ToUtc result from Infra.TypeExtension rather than the raw
            /// input.
            /// </summary>
            private DateTime dataDeVencimento;
            private DateTime? dataDeCriacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;

            /// <summary>
            /// A byte array. The TimeStamp setter compares it by reference, so a new array with the
            /// same bytes still counts as a change.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private byte[] timeStamp;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idEmpresa;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCliente;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idOrigem;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string descricao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string unidadeDeMedida;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorUnitario;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorTotal;

            /// <summary>
            /// A nullable id separates an absent link (null) from the value 0. With
            /// EmitDefaultValue = false, a null is left out of the serialized output and reads back
            /// as null.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idItemDeNotaFiscal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idItemDeRecibo;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDoContrato;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroOuIdDoContrato;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDaNotaFiscal;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDoRecibo;

            /// <summary>
            /// Non-nullable. A balance of 0 is omitted when written, yet still reads back as 0,
            /// because a missing member keeps the field's default.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal saldoFaturamentoAntecipado;

            /// <summary>
            /// Nullable. AptoParaFaturamento reads null as 0 for the material comparison, and both
            /// null and 0 lift the XML invoice requirement.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorMateriais;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal? valorServicos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string placaOuIdentificacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime? dataDeEmissaoNFSe;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroNFPecas;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroNFServicos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorNFPecas;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorNFServicos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorRetencoes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool possuiObservacoes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool possuiNFPdf;
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool possuiNFXml;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool possuiRSE;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool possuiAutorizacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numerosNFsCanceladas;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string observacoes;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorAjuste;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDaOS;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? medicao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDoOrcamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDaNotaFiscalDeEntrada;

            /// <summary>
            /// Each *Key field is a nullable int sent under a lowercase contract name (a through
            /// l). Contract member names are case-sensitive, so "a" here and "A" on Id are separate
            /// members.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDaEmpresaKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoClienteKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoSacadoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? origemKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? situacaoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDaNotaDeEmpenhoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? numeroDaDotacaoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoDepartamentoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDaUnidadeKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoCentroDeCustosKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? nomeDoFornecedorKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? cnpjDoFornecedorKey;


            /// <summary>
            /// These text fields are not serialized. After deserialization they are null until
            /// other code sets them.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaEmpresa;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoCliente;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoSacado;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string origem;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string situacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDaNotaDeEmpenho;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroDaDotacao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoDepartamento;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidade;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoCentroDeCustos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoFornecedor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string cnpjDoFornecedor;

            /// <summary>
            /// The four Exige flags are not serialized. On a deserialized row they start as false,
            /// which makes the matching checks in AptoParaFaturamento pass until they are set.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeNotaFiscalEmPdf;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeNotaFiscalEmXml;

            /// <summary>
            /// The field name ends in Key, but it holds a plain bool behind
            /// ExigeRequisicaoDeServicoExterno. It is not one of the nullable lookup keys.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeRequisicaoDeServicoExternoKey;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool exigeAutorizacaoDeServicoKey;

            /// <summary>
            /// With EmitDefaultValue = false, an Id of 0 is not written. The receiver reads the
            /// missing member as 0 as well, so 0 survives the round trip.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id {
                get { return id; }
                set {
                    if (id == value)
                        return;
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }

            /// <summary>
            /// Arrays do not override Equals, so the check is by reference. Assigning a copy of the
            /// current bytes still stores it and raises a notification.
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public Byte[] TimeStamp {
                get { return timeStamp; }
                set {
                    if(Equals(timeStamp, value))
                        return;
                    timeStamp = value;
                    OnPropertyChanged(nameof(TimeStamp));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdEmpresa {
                get { return idEmpresa; }
                set {
                    if (idEmpresa == value)
                        return;
                    idEmpresa = value;
                    OnPropertyChanged(nameof(IdEmpresa));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdCliente {
                get { return idCliente; }
                set {
                    if (idCliente == value)
                        return;
                    idCliente = value;
                    OnPropertyChanged(nameof(IdCliente));
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdOrigem {
                get { return idOrigem; }
                set {
                    if (idOrigem == value)
                        return;
                    idOrigem = value;
                    OnPropertyChanged(nameof(IdOrigem));
                }
            }

            /// <summary>
            /// Static Equals on strings compares contents ordinally and case-sensitively. "abc"
            /// replacing "ABC" counts as a change, while null replacing null returns early.
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Descricao {
                get { return descricao; }
                set {
                    if (Equals(descricao, value))
                        return;
                    descricao = value;
                    OnPropertyChanged(nameof(Descricao));
                }
            }

            /// <summary>
            /// Decimal equality ignores scale. With 1.0 stored, setting 1.00 returns early: the
            /// stored value keeps scale 1 and no notification fires.
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal Quantidade {
                get { return quantidade; }
                set {
                    if (Equals(quantidade, value))
                        return;
                    quantidade = value;
                    OnPropertyChanged(nameof(Quantidade));
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string UnidadeDeMedida {
                get { return unidadeDeMedida; }
                set {
                    if (Equals(unidadeDeMedida, value))
                        return;
                    unidadeDeMedida = value;
                    OnPropertyChanged(nameof(UnidadeDeMedida));
                }
            }

            /// <summary>
            /// Uses ==, which matches Equals for decimal. ValorTotal is not recalculated from
            /// Quantidade and ValorUnitario anywhere in this class, so a caller changing either
            /// must also set ValorTotal.
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorUnitario {
                get { return valorUnitario; }
                set {
                    if (valorUnitario == value)
                        return;
                    valorUnitario = value;
                    OnPropertyChanged(nameof(ValorUnitario));
                }
            }

            /// <summary>
            /// ValorTotalAjustado reads this value, so its notification is raised as well. Without
            /// it, a binding on the adjusted total would keep showing the old sum after ValorTotal
            /// changes.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorTotal {
                get { return valorTotal; }
                set {
                    if (Equals(valorTotal, value))
                        return;
                    valorTotal = value;
                    OnPropertyChanged(nameof(ValorTotalAjustado));
                    OnPropertyChanged(nameof(ValorTotal));
                }
            }

            /// <summary>
            /// Not nullable. A default DateTime is omitted when written and reads back as the
            /// default.
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public DateTime DataDeVencimento {
                get { return dataDeVencimento; }
                set {
                    // DateTime equality compares ticks and ignores Kind. The incoming value is
                    // compared before conversion, against the field, which holds a converted
                    // value.
                    if (DateTime.Equals(dataDeVencimento, value))
                        return;
                    // Stores the ToUtc result rather than the raw value, so the getter can return
                    // a different DateTime from the one assigned.
                    dataDeVencimento = value.ToUtc();
                    OnPropertyChanged(nameof(DataDeVencimento));
                }
            }

            /// <summary>
            /// Lifted == on int?: null == null is true and returns early, while null against 5 is
            /// false and stores the value.
            /// </summary>
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public int? IdItemDeNotaFiscal {
                get { return idItemDeNotaFiscal; }
                set {
                    if (idItemDeNotaFiscal == value)
                        return;
                    idItemDeNotaFiscal = value;
                    OnPropertyChanged(nameof(IdItemDeNotaFiscal));
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public int? IdItemDeRecibo {
                get { return idItemDeRecibo; }
                set {
                    if (idItemDeRecibo == value)
                        return;
                    idItemDeRecibo = value;
                    OnPropertyChanged(nameof(IdItemDeRecibo));
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string NumeroDoContrato {
                get { return numeroDoContrato; }
                set {
                    if (Equals(numeroDoContrato, value))
                        return;
                    numeroDoContrato = value;
                    OnPropertyChanged(nameof(NumeroDoContrato));
                }
            }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public string NumeroOuIdDoContrato {
                get { return numeroOuIdDoContrato; }
                set {
                    if (Equals(numeroOuIdDoContrato, value))
                        return;
                    numeroOuIdDoContrato = value;
                    OnPropertyChanged(nameof(NumeroOuIdDoContrato));
                }
            }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public string NumeroDaNotaFiscal {
                get { return numeroDaNotaFiscal; }
                set {
                    if (Equals(numeroDaNotaFiscal, value))
                        return;
                    numeroDaNotaFiscal = value;
                    OnPropertyChanged(nameof(NumeroDaNotaFiscal));
                }
            }

            /// <summary>
            /// Unlike NumeroDaNotaFiscal, which is a string, this receipt number is a nullable int,
            /// and null is omitted when serialized.
            /// </summary>
            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int? NumeroDoRecibo {
                get { return numeroDoRecibo; }
                set {
                    if (numeroDoRecibo == value)
                        return;
                    numeroDoRecibo = value;
                    OnPropertyChanged(nameof(NumeroDoRecibo));
                }
            }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal SaldoFaturamentoAntecipado {
                get { return saldoFaturamentoAntecipado; }
                set {
                    if (saldoFaturamentoAntecipado == value)
                        return;
                    saldoFaturamentoAntecipado = value;
                    OnPropertyChanged(nameof(SaldoFaturamentoAntecipado));
                }
            }

            /// <summary>
            /// Lifted comparison, so null and 0 count as different values. Only ValorMateriais is
            /// notified. AptoParaFaturamento is a method and has no notification, so callers must
            /// call it again after this changes.
            /// </summary>
            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal? ValorMateriais {
                get { return valorMateriais; }
                set {
                    if (valorMateriais == value)
                        return;
                    valorMateriais = value;
                    OnPropertyChanged(nameof(ValorMateriais));
                }
            }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal? ValorServicos {
                get { return valorServicos; }
                set {
                    if (valorServicos == value)
                        return;
                    valorServicos = value;
                    OnPropertyChanged(nameof(ValorServicos));
                }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public String PlacaOuIdentificacao {
                get { return placaOuIdentificacao; }
                set {
                    if (Equals(placaOuIdentificacao, value))
                        return;
                    placaOuIdentificacao = value;
                    OnPropertyChanged(nameof(PlacaOuIdentificacao));
                }
            }

            /// <summary>
            /// The comparison goes through static object equality on boxed values, so null against
            /// null returns early. The stored value is the ToUtc result of the nullable input.
            /// </summary>
            [DataMember(Name = "V", EmitDefaultValue = false)]
            public DateTime? DataDeCriacao {
                get { return dataDeCriacao; }
                set {
                    if (DateTime.Equals(dataDeCriacao, value))
                        return;
                    dataDeCriacao = value.ToUtc();
                    OnPropertyChanged(nameof(DataDeCriacao));
                }
            }

            /// <summary>
            /// Stored as given, with no ToUtc conversion, unlike DataDeVencimento and
            /// DataDeCriacao.
            /// </summary>
            [DataMember(Name = "W", EmitDefaultValue = false)]
            public DateTime? DataDeEmissaoNFSe {
                get { return dataDeEmissaoNFSe; }
                set {
                    if (DateTime.Equals(dataDeEmissaoNFSe, value))
                        return;
                    dataDeEmissaoNFSe = value;
                    OnPropertyChanged(nameof(DataDeEmissaoNFSe));
                }
            }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public string NumeroNFPecas {
                get { return numeroNFPecas; }
                set {
                    if (Equals(numeroNFPecas, value))
                        return;
                    numeroNFPecas = value;
                    OnPropertyChanged(nameof(NumeroNFPecas));
                }
            }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public string NumeroNFServicos {
                get { return numeroNFServicos; }
                set {
                    if (Equals(numeroNFServicos, value))
                        return;
                    numeroNFServicos = value;
                    OnPropertyChanged(nameof(NumeroNFServicos));
                }
            }

            /// <summary>
            /// ValorTotalBrutoNFs and ValorTotalLiquidoNFs both read this amount, so both are
            /// notified before the property itself.
            /// </summary>
            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public decimal ValorNFPecas {
                get { return valorNFPecas; }
                set {
                    if (valorNFPecas == value)
                        return;
                    valorNFPecas = value;
                    OnPropertyChanged(nameof(ValorTotalBrutoNFs));
                    OnPropertyChanged(nameof(ValorTotalLiquidoNFs));
                    OnPropertyChanged(nameof(ValorNFPecas));
                }
            }

            /// <summary>
            /// Same dependent notifications as ValorNFPecas, because both totals add this amount.
            /// </summary>
            [DataMember(Name = "A1", EmitDefaultValue = false)]
            public decimal ValorNFServicos {
                get { return valorNFServicos; }
                set {
                    if (valorNFServicos == value)
                        return;
                    valorNFServicos = value;
                    OnPropertyChanged(nameof(ValorTotalBrutoNFs));
                    OnPropertyChanged(nameof(ValorTotalLiquidoNFs));
                    OnPropertyChanged(nameof(ValorNFServicos));
                }
            }

            /// <summary>
            /// Only ValorTotalLiquidoNFs subtracts retentions, so the gross total is not notified
            /// here.
            /// </summary>
            [DataMember(Name = "A2", EmitDefaultValue = false)]
            public decimal ValorRetencoes {
                get { return valorRetencoes; }
                set {
                    if (valorRetencoes == value)
                        return;
                    valorRetencoes = value;
                    OnPropertyChanged(nameof(ValorTotalLiquidoNFs));
                    OnPropertyChanged(nameof(ValorRetencoes));
                }
            }

            /// <summary>
            /// A stored flag, not derived from Observacoes. Setting Observacoes does not change it,
            /// so both must be kept in step by the caller.
            /// </summary>
            [DataMember(Name = "A3", EmitDefaultValue = false)]
            public bool PossuiObservacoes {
                get { return possuiObservacoes; }
                set {
                    if (possuiObservacoes == value)
                        return;
                    possuiObservacoes = value;
                    OnPropertyChanged(nameof(PossuiObservacoes));
                }
            }

            /// <summary>
            /// Checked in AptoParaFaturamento only when ExigeNotaFiscalEmPdf is true.
            /// </summary>
            [DataMember(Name = "A4", EmitDefaultValue = false)]
            public bool PossuiNFPdf {
                get { return possuiNFPdf; }
                set {
                    if (possuiNFPdf == value)
                        return;
                    possuiNFPdf = value;
                    OnPropertyChanged(nameof(PossuiNFPdf));
                }
            }

            /// <summary>
            /// Checked in AptoParaFaturamento only when ExigeNotaFiscalEmXml is true and
            /// ValorMateriais is non-zero.
            /// </summary>
            [DataMember(Name = "A5", EmitDefaultValue = false)]
            public bool PossuiNFXml {
                get { return possuiNFXml; }
                set {
                    if (possuiNFXml == value)
                        return;
                    possuiNFXml = value;
                    OnPropertyChanged(nameof(PossuiNFXml));
                }
            }

            /// <summary>
            /// Pairs with ExigeRequisicaoDeServicoExterno in AptoParaFaturamento.
            /// </summary>
            [DataMember(Name = "A6", EmitDefaultValue = false)]
            public bool PossuiRSE {
                get { return possuiRSE; }
                set {
                    if(possuiRSE == value)
                        return;
                    possuiRSE = value;
                    OnPropertyChanged(nameof(PossuiRSE));
                }
            }

            /// <summary>
            /// Pairs with ExigeAutorizacaoDeServico in AptoParaFaturamento.
            /// </summary>
            [DataMember(Name = "A7", EmitDefaultValue = false)]
            public bool PossuiAutorizacao {
                get { return possuiAutorizacao; }
                set {
                    if(possuiAutorizacao == value)
                        return;
                    possuiAutorizacao = value;
                    OnPropertyChanged(nameof(PossuiAutorizacao));
                }
            }

            /// <summary>
            /// Kept as a single string. Nothing in this class splits or counts the numbers it
            /// holds.
            /// </summary>
            [DataMember(Name = "A8", EmitDefaultValue = false)]
            public string NumerosNFsCanceladas {
                get { return numerosNFsCanceladas; }
                set {
                    if (Equals(numerosNFsCanceladas, value))
                        return;
                    numerosNFsCanceladas = value;
                    OnPropertyChanged(nameof(NumerosNFsCanceladas));
                }
            }

            [DataMember(Name = "A9", EmitDefaultValue = false)]
            public string Observacoes {
                get { return observacoes; }
                set {
                    if (Equals(observacoes, value))
                        return;
                    observacoes = value;
                    OnPropertyChanged(nameof(Observacoes));
                }
            }

            /// <summary>
            /// Added to ValorTotal with its sign, so a negative adjustment lowers the adjusted
            /// total. The dependent total is notified together with this property.
            /// </summary>
            [DataMember(Name = "B1", EmitDefaultValue = false)]
            public decimal ValorAjuste {
                get { return valorAjuste; }
                set {
                    if (valorAjuste == value)
                        return;
                    valorAjuste = value;
                    OnPropertyChanged(nameof(ValorTotalAjustado));
                    OnPropertyChanged(nameof(ValorAjuste));
                }
            }

            /// <summary>
            /// Nullable ints such as this one use lifted == in their setters, so moving from null
            /// to a number, or back, notifies.
            /// </summary>
            [DataMember(Name = "B2", EmitDefaultValue = false)]
            public int? NumeroDaOS {
                get { return numeroDaOS; }
                set {
                    if (numeroDaOS == value) 
                        return;
                    numeroDaOS = value;
                    OnPropertyChanged(nameof(NumeroDaOS));
                }
            }

            [DataMember(Name = "B3", EmitDefaultValue = false)]
            public int? Medicao {
                get { return medicao; }
                set {
                    if (medicao == value) 
                        return;
                    medicao = value;
                    OnPropertyChanged(nameof(Medicao));
                }
            }

            [DataMember(Name = "B4", EmitDefaultValue = false)]
            public int? NumeroDoOrcamento {
                get { return numeroDoOrcamento; }
                set {
                    if (numeroDoOrcamento == value) 
                        return;
                    numeroDoOrcamento = value;
                    OnPropertyChanged(nameof(NumeroDoOrcamento));
                }
            }

            [DataMember(Name = "B5", EmitDefaultValue = false)]
            public int? NumeroDaNotaFiscalDeEntrada {
                get { return numeroDaNotaFiscalDeEntrada; }
                set {
                    if (numeroDaNotaFiscalDeEntrada == value) 
                        return;
                    numeroDaNotaFiscalDeEntrada = value;
                    OnPropertyChanged(nameof(NumeroDaNotaFiscalDeEntrada));
                }
            }

            /// <summary>
            /// The lookup keys carry DataMember names a through l. Their matching name properties
            /// below are not serialized, so a receiver gets only these keys.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]
            public int? NomeDaEmpresaKey {
                get { return nomeDaEmpresaKey; }
                set {
                    if (nomeDaEmpresaKey == value)
                        return;
                    nomeDaEmpresaKey = value;
                    OnPropertyChanged(nameof(NomeDaEmpresaKey));
                }
            }

            [DataMember(Name = "b", EmitDefaultValue = false)]
            public int? NomeDoClienteKey {
                get { return nomeDoClienteKey; }
                set {
                    if (nomeDoClienteKey == value)
                        return;
                    nomeDoClienteKey = value;
                    OnPropertyChanged(nameof(NomeDoClienteKey));
                }
            }

            [DataMember(Name = "c", EmitDefaultValue = false)]
            public int? NomeDoSacadoKey {
                get { return nomeDoSacadoKey; }
                set {
                    if (nomeDoSacadoKey == value)
                        return;
                    nomeDoSacadoKey = value;
                    OnPropertyChanged(nameof(NomeDoSacadoKey));
                }
            }

            [DataMember(Name = "d", EmitDefaultValue = false)]
            public int? OrigemKey {
                get { return origemKey; }
                set {
                    if (origemKey == value)
                        return;
                    origemKey = value;
                    OnPropertyChanged(nameof(OrigemKey));
                }
            }

            [DataMember(Name = "e", EmitDefaultValue = false)]
            public int? SituacaoKey {
                get { return situacaoKey; }
                set {
                    if (situacaoKey == value)
                        return;
                    situacaoKey = value;
                    OnPropertyChanged(nameof(SituacaoKey));
                }
            }

            [DataMember(Name = "f", EmitDefaultValue = false)]
            public int? NumeroDaNotaDeEmpenhoKey {
                get { return numeroDaNotaDeEmpenhoKey; }
                set {
                    if (numeroDaNotaDeEmpenhoKey == value)
                        return;
                    numeroDaNotaDeEmpenhoKey = value;
                    OnPropertyChanged(nameof(NumeroDaNotaDeEmpenhoKey));
                }
            }

            [DataMember(Name = "g", EmitDefaultValue = false)]
            public int? NumeroDaDotacaoKey {
                get { return numeroDaDotacaoKey; }
                set {
                    if (numeroDaDotacaoKey == value)
                        return; 
                    numeroDaDotacaoKey = value;
                    OnPropertyChanged(nameof(NumeroDaDotacaoKey));
                }
            }

            [DataMember(Name = "h", EmitDefaultValue = false)]
            public int? NomeDoDepartamentoKey {
                get { return nomeDoDepartamentoKey; }
                set {
                    if (nomeDoDepartamentoKey == value)
                        return;
                    nomeDoDepartamentoKey = value;
                    OnPropertyChanged(nameof(NomeDoDepartamentoKey));
                }
            }

            [DataMember(Name = "i", EmitDefaultValue = false)]
            public int? NomeDaUnidadeKey {
                get { return nomeDaUnidadeKey; }
                set {
                    if (nomeDaUnidadeKey == value)
                        return;
                    nomeDaUnidadeKey = value;
                    OnPropertyChanged(nameof(NomeDaUnidadeKey));
                }
            }

            [DataMember(Name = "j", EmitDefaultValue = false)]
            public int? NomeDoCentroDeCustosKey {
                get { return nomeDoCentroDeCustosKey; }
                set {
                    if (nomeDoCentroDeCustosKey == value)
                        return;
                    nomeDoCentroDeCustosKey = value;
                    OnPropertyChanged(nameof(NomeDoCentroDeCustosKey));
                }
            }

            [DataMember(Name = "k", EmitDefaultValue = false)]
            public int? NomeDoFornecedorKey {
                get { return nomeDoFornecedorKey; }
                set {
                    if (nomeDoFornecedorKey == value)
                        return;
                    nomeDoFornecedorKey = value;
                    OnPropertyChanged(nameof(NomeDoFornecedorKey));
                }
            }

            [DataMember(Name = "l", EmitDefaultValue = false)]
            public int? CnpjDoFornecedorKey {
                get { return cnpjDoFornecedorKey; }
                set {
                    if (cnpjDoFornecedorKey == value)
                        return;
                    cnpjDoFornecedorKey = value;
                    OnPropertyChanged(nameof(CnpjDoFornecedorKey));
                }
            }

            /// <summary>
            /// Ignored by serialization. It is set independently of NomeDaEmpresaKey, and changing
            /// one does not update the other.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa {
                get { return nomeDaEmpresa; }
                set {
                    if(Equals(nomeDaEmpresa, value))
                        return;
                    nomeDaEmpresa = value;
                    OnPropertyChanged(nameof(NomeDaEmpresa));
                }
            }

            [IgnoreDataMember]
            public string NomeDoCliente {
                get { return nomeDoCliente; }
                set {
                    if (Equals(nomeDoCliente, value))
                        return;
                    nomeDoCliente = value;
                    OnPropertyChanged(nameof(NomeDoCliente));
                }
            }

            [IgnoreDataMember]
            public string NomeDoSacado {
                get { return nomeDoSacado; }
                set {
                    if (Equals(nomeDoSacado, value))
                        return;
                    nomeDoSacado = value;
                    OnPropertyChanged(nameof(NomeDoSacado));
                }
            }

            [IgnoreDataMember]
            public string Origem {
                get { return origem; }
                set {
                    if (Equals(origem, value))
                        return;
                    origem = value;
                    OnPropertyChanged(nameof(Origem));
                }
            }

            /// <summary>
            /// Like the other name properties, its value is never sent. It holds only what code on
            /// the current side assigns.
            /// </summary>
            [IgnoreDataMember]
            public string Situacao {
                get { return situacao; }
                set {
                    if (Equals(situacao, value))
                        return;
                    situacao = value;
                    OnPropertyChanged(nameof(Situacao));
                }
            }

            [IgnoreDataMember]
            public string NumeroDaNotaDeEmpenho {
                get { return numeroDaNotaDeEmpenho; }
                set {
                    if (Equals(numeroDaNotaDeEmpenho, value))
                        return;
                    numeroDaNotaDeEmpenho = value;
                    OnPropertyChanged(nameof(NumeroDaNotaDeEmpenho));
                }
            }

            [IgnoreDataMember]
            public string NumeroDaDotacao {
                get { return numeroDaDotacao; }
                set {
                    if (Equals(numeroDaDotacao, value))
                        return;
                    numeroDaDotacao = value;
                    OnPropertyChanged(nameof(NumeroDaDotacao));
                }
            }

            [IgnoreDataMember]
            public string NomeDoDepartamento {
                get { return nomeDoDepartamento; }
                set {
                    if (Equals(nomeDoDepartamento, value))
                        return;
                    nomeDoDepartamento = value;
                    OnPropertyChanged(nameof(NomeDoDepartamento));
                }
            }

            [IgnoreDataMember]
            public string NomeDaUnidade {
                get { return nomeDaUnidade; }
                set {
                    if (Equals(nomeDaUnidade, value))
                        return;
                    nomeDaUnidade = value;
                    OnPropertyChanged(nameof(NomeDaUnidade));
                }
            }

            [IgnoreDataMember]
            public string NomeDoCentroDeCustos {
                get { return nomeDoCentroDeCustos; }
                set {
                    if (Equals(nomeDoCentroDeCustos, value))
                        return;
                    nomeDoCentroDeCustos = value;
                    OnPropertyChanged(nameof(NomeDoCentroDeCustos));
                }
            }

            [IgnoreDataMember]
            public string NomeDoFornecedor {
                get { return nomeDoFornecedor; }
                set {
                    if (Equals(nomeDoFornecedor, value))
                        return;
                    nomeDoFornecedor = value;
                    OnPropertyChanged(nameof(NomeDoFornecedor));
                }
            }

            /// <summary>
            /// A text field like the other display names. No formatting or validation is applied on
            /// set.
            /// </summary>
            [IgnoreDataMember]
            public string CnpjDoFornecedor {
                get { return cnpjDoFornecedor; }
                set {
                    if (Equals(cnpjDoFornecedor, value))
                        return;
                    cnpjDoFornecedor = value;
                    OnPropertyChanged(nameof(CnpjDoFornecedor));
                }
            }
            /// <summary>
            /// Not serialized, so it defaults to false on a deserialized row. While it is false,
            /// AptoParaFaturamento does not ask for PossuiNFPdf.
            /// </summary>
            [IgnoreDataMember]
            public bool ExigeNotaFiscalEmPdf {
                get { return exigeNotaFiscalEmPdf; }
                set {
                    if (exigeNotaFiscalEmPdf == value)
                        return;
                    exigeNotaFiscalEmPdf = value;
                    OnPropertyChanged(nameof(ExigeNotaFiscalEmPdf));
                }
            }

            /// <summary>
            /// While this is true, AptoParaFaturamento still accepts a missing XML invoice when
            /// ValorMateriais is null or 0.
            /// </summary>
            [IgnoreDataMember]
            public bool ExigeNotaFiscalEmXml {
                get {return exigeNotaFiscalEmXml;}
                set {
                    if(exigeNotaFiscalEmXml == value)
                        return;
                    exigeNotaFiscalEmXml = value;
                    OnPropertyChanged(nameof(ExigeNotaFiscalEmXml));
                }
            }

            /// <summary>
            /// Backed by the field exigeRequisicaoDeServicoExternoKey. The notification uses the
            /// property name, not the field name.
            /// </summary>
            [IgnoreDataMember]
            public bool ExigeRequisicaoDeServicoExterno {
                get {
                    return exigeRequisicaoDeServicoExternoKey;
                }
                set {
                    if (exigeRequisicaoDeServicoExternoKey == value)
                        return;
                    exigeRequisicaoDeServicoExternoKey = value;
                    OnPropertyChanged(nameof(ExigeRequisicaoDeServicoExterno));
                }
            }

            [IgnoreDataMember]
            public bool ExigeAutorizacaoDeServico {
                get {
                    return exigeAutorizacaoDeServicoKey;
                }
                set {
                    if (exigeAutorizacaoDeServicoKey == value)
                        return;
                    exigeAutorizacaoDeServicoKey = value;
                    OnPropertyChanged(nameof(ExigeAutorizacaoDeServico));
                }
            }

            /// <summary>
            /// Computed on each read and never stored or serialized. For example, ValorTotal 500
            /// with ValorAjuste -20 gives 480.
            /// </summary>
            public decimal ValorTotalAjustado => ValorTotal + (ValorAjuste);

            /// <summary>
            /// Returns true only when all six checks hold. Each check is computed up front and none
            /// has side effects, so their order does not matter. The tolerance is compared against
            /// the amounts still to be invoiced, which may be negative when the invoices exceed the
            /// value. For example, with tolerancia 0.01, ValorMateriais 1000 and ValorNFPecas
            /// 999.995, the gap of 0.005 passes the material check.
            /// </summary>
            public bool AptoParaFaturamento(decimal tolerancia) {
                // Null ValorMateriais counts as 0. Invoiced amounts above the value give a
                // negative gap, which always passes for a non-negative tolerance. With a negative
                // tolerance, a row with no materials and no invoices fails, since 0 is not at or
                // below it.
                var faturamentoMaterialSatisfeito = (ValorMateriais.GetValueOrDefault() - ValorNFPecas <= tolerancia);
                // Same rule for services. For example, ValorServicos 700, ValorNFServicos 650 and
                // tolerancia 10 gives a gap of 50, so the check fails.
                var faturamentoServicoSatisfeito = (ValorServicos.GetValueOrDefault() - ValorNFServicos <= tolerancia);
                // The PDF invoice is demanded whenever the flag is set, regardless of the amounts.
                var notaFiscalEmPdfSatisfeita = !ExigeNotaFiscalEmPdf || PossuiNFPdf;
                // The XML invoice counts as missing only when it is required, not present, and
                // ValorMateriais has a non-zero value. For example, it is required and absent with
                // ValorMateriais 0, so this check passes.
                var notaFiscalEmXmlSatisfeita = ((!ExigeNotaFiscalEmXml || PossuiNFXml) || !ValorMateriais.HasValue || ValorMateriais == 0);
                // An implication check: it fails only when a requisition is required and PossuiRSE
                // is false.
                var requisicaoServicosExternosSatisfeita = !ExigeRequisicaoDeServicoExterno || PossuiRSE;
                // An implication check: it fails only when an authorization is required and
                // PossuiAutorizacao is false.
                var autorizacaoServicoSatisfeita = !ExigeAutorizacaoDeServico || PossuiAutorizacao;

                // A plain conjunction. Adding a new requirement means computing it above and
                // appending it here, or it will not affect the result.
                return faturamentoMaterialSatisfeito &&
                        faturamentoServicoSatisfeito &&
                        notaFiscalEmPdfSatisfeita &&
                        notaFiscalEmXmlSatisfeita &&
                        requisicaoServicosExternosSatisfeita &&
                        autorizacaoServicoSatisfeita;
            }

            /// <summary>
            /// Gross invoiced amount, computed on each read and not serialized. For example,
            /// ValorNFPecas 300 plus ValorNFServicos 700 gives 1000.
            /// </summary>
            public decimal ValorTotalBrutoNFs => ValorNFPecas + ValorNFServicos;
            /// <summary>
            /// Net amount after retentions. Continuing that example with ValorRetencoes 50 gives
            /// 950. It is recomputed on each read, and the three setters it depends on notify it.
            /// </summary>
            public decimal ValorTotalLiquidoNFs => ValorTotalBrutoNFs - ValorRetencoes;
        }
    }
}
