/*
 * Holds the data for settling accounts-payable instalments (baixas) against an advance account
 * (conta de adiantamento), along with the accounting classifications for discount, fine, interest,
 * other additions and exchange variation. The outer class and ClassificacaoContabil raise
 * PropertyChanged from their setters, and the outer class also raises it for totals that depend on
 * the instalment list and the classifications. Baixa supplies the per-instalment amounts that feed
 * the settlement total and the supplier id. ClassificacaoContabil.Valida checks one classification
 * against a chart of accounts and throws on the first structural problem, or after collecting all
 * requirement errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Infra.TypeExtension;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Setters return early when the new value equals the stored one, so listeners are notified
    /// only on a real change. Derived properties are announced before the property that was set.
    /// </summary>
    public class CompensacaoDeContasAPagarDTO: INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list for Baixas; null until assigned, and ValorTotalDaBaixa and IdFornecedor
        /// treat null as "no instalments".
        /// </summary>
        private BindingList<Baixa> _baixas;
        private int _idEmpresa;
        private int _idContaDeAdiantamento;
        private int _idTitularDaContaDeAdiantamento;
        private int _idContaContabilVinculadaAosAdiantamentos;
        private int _idContaDeAdiantamentoDeOrigem;
        private ClassificacaoContabil _classificacaoDesconto;
        private ClassificacaoContabil _classificacaoMulta;
        private ClassificacaoContabil _classificacaoJuros;
        private ClassificacaoContabil _classificacaoOutrosAcrescimos;
        private ClassificacaoContabil _classificacaoVariacaoCambial;
        private ContasAPagarDTO _contasAPagarAtualizadas;

        /// <summary>
        /// Marks the compiler-generated delegate field so event subscribers are skipped by
        /// formatters that honour NonSerializedAttribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by every setter of the outer class; a null handler means nobody is subscribed, so
        /// nothing is raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Wire name "A" with EmitDefaultValue false, so a null list is left out of the payload.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public BindingList<Baixa> Baixas
        {
            get => _baixas;
            set
            {
                // BindingList does not override Equals, so this is a reference check: assigning
                // the same list instance raises nothing. Adding or removing items inside the list
                // also never reaches this setter, so ValorTotalDaBaixa and IdFornecedor are
                // announced only when a whole new list is assigned.
                if (Equals(_baixas, value)) return;
                _baixas = value;
                // ValorTotalDaBaixa and IdFornecedor are computed from Baixas and have no setters,
                // so a list replacement is the only point where bound views learn they changed.
                OnPropertyChanged(nameof(ValorTotalDaBaixa));
                OnPropertyChanged(nameof(IdFornecedor));
                OnPropertyChanged(nameof(Baixas));
            }
        }

        /// <summary>
        /// Holds the settlement date as returned by ToUtc, not the raw value passed to the setter.
        /// </summary>
        private DateTime dataDaBaixa;

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public DateTime DataDaBaixa
        {
            get { return dataDaBaixa; }
            set
            {
                // The incoming value is compared with the stored value, which has already been
                // through ToUtc.
                if (DateTime.Equals(dataDaBaixa, value)) return;
                dataDaBaixa = value.ToUtc();
                OnPropertyChanged(nameof(DataDaBaixa));
            }
        }

        /// <summary>
        /// The Id properties below are plain ints. A value of 0 is their default, so with
        /// EmitDefaultValue false it is left out when serialized and comes back as 0.
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdEmpresa
        {
            get => _idEmpresa;
            set
            {
                if (_idEmpresa == value) return;
                _idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int IdContaDeAdiantamento
        {
            get => _idContaDeAdiantamento;
            set
            {
                if (_idContaDeAdiantamento == value) return;
                _idContaDeAdiantamento = value;
                OnPropertyChanged(nameof(IdContaDeAdiantamento));
            }
        }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public int IdTitularDaContaDeAdiantamento
        {
            get => _idTitularDaContaDeAdiantamento;
            set
            {
                if (_idTitularDaContaDeAdiantamento == value) return;
                _idTitularDaContaDeAdiantamento = value;
                OnPropertyChanged(nameof(IdTitularDaContaDeAdiantamento));
            }
        }

        [DataMember(Name = "F", EmitDefaultValue = false)]
        public int IdContaContabilVinculadaAosAdiantamentos
        {
            get => _idContaContabilVinculadaAosAdiantamentos;
            set
            {
                if (_idContaContabilVinculadaAosAdiantamentos == value) return;
                _idContaContabilVinculadaAosAdiantamentos = value;
                OnPropertyChanged(nameof(IdContaContabilVinculadaAosAdiantamentos));
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public int IdContaDeAdiantamentoDeOrigem
        {
            get => _idContaDeAdiantamentoDeOrigem;
            set
            {
                if (_idContaDeAdiantamentoDeOrigem == value) return;
                _idContaDeAdiantamentoDeOrigem = value;
                OnPropertyChanged(nameof(IdContaDeAdiantamentoDeOrigem));
            }
        }

        /// <summary>
        /// The five classification setters share one pattern. The check is by reference, because
        /// ClassificacaoContabil does not override Equals.
        /// </summary>
        [DataMember(Name = "H", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoDesconto
        {
            get => _classificacaoDesconto;
            set
            {
                if (Equals(_classificacaoDesconto, value)) return;
                _classificacaoDesconto = value;
                // IdsCentrosDeCustos is rebuilt from the five classifications on every read, so
                // replacing any one of them must announce it. Changing IdCentroDeCusto inside an
                // already assigned classification raises only that object's own event, not this
                // one.
                OnPropertyChanged(nameof(IdsCentrosDeCustos));
                OnPropertyChanged(nameof(ClassificacaoDesconto));
            }
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoMulta
        {
            get => _classificacaoMulta;
            set
            {
                if (Equals(_classificacaoMulta, value)) return;
                _classificacaoMulta = value;
                OnPropertyChanged(nameof(IdsCentrosDeCustos));
                OnPropertyChanged(nameof(ClassificacaoMulta));
            }
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoJuros
        {
            get => _classificacaoJuros;
            set
            {
                if (Equals(_classificacaoJuros, value)) return;
                _classificacaoJuros = value;
                OnPropertyChanged(nameof(IdsCentrosDeCustos));
                OnPropertyChanged(nameof(ClassificacaoJuros));
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoOutrosAcrescimos
        {
            get => _classificacaoOutrosAcrescimos;
            set
            {
                if (Equals(_classificacaoOutrosAcrescimos, value)) return;
                _classificacaoOutrosAcrescimos = value;
                OnPropertyChanged(nameof(IdsCentrosDeCustos));
                OnPropertyChanged(nameof(ClassificacaoOutrosAcrescimos));
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public ClassificacaoContabil ClassificacaoVariacaoCambial
        {
            get => _classificacaoVariacaoCambial;
            set
            {
                if (Equals(_classificacaoVariacaoCambial, value)) return;
                _classificacaoVariacaoCambial = value;
                OnPropertyChanged(nameof(IdsCentrosDeCustos));
                OnPropertyChanged(nameof(ClassificacaoVariacaoCambial));
            }
        }

        /// <summary>
        /// Kept out of data-contract serialization, so it exists only on the local instance and is
        /// null after deserialization unless it is set again.
        /// </summary>
        [IgnoreDataMember]
        public ContasAPagarDTO ContasAPagarAtualizadas
        {
            get => _contasAPagarAtualizadas;
            set
            {
                if (Equals(_contasAPagarAtualizadas, value)) return;
                _contasAPagarAtualizadas = value;
                OnPropertyChanged(nameof(ContasAPagarAtualizadas));
            }
        }

        /// <summary>
        /// Collects the cost centers of the five classifications, skipping null ones, with
        /// duplicates removed. Classifications not yet set are skipped as well.
        /// Example: discount and fine on center 7, interest
        /// on 9, the rest null, gives [7, 9].
        /// </summary>
        public List<int> IdsCentrosDeCustos
        {
            get
            {
                // A new list is built on every read, so a caller that modifies the returned list
                // does not affect this object or later reads.
                var centrosDeCustos = new List<int>();
                // The null-conditional handles both an unset classification and one whose
                // IdCentroDeCusto has no value. Centers are collected in a fixed order: discount,
                // fine, interest, other additions, exchange variation.
                if (ClassificacaoDesconto?.IdCentroDeCusto != null)
                    centrosDeCustos.Add(ClassificacaoDesconto.IdCentroDeCusto.Value);
                if (ClassificacaoMulta?.IdCentroDeCusto != null)
                    centrosDeCustos.Add(ClassificacaoMulta.IdCentroDeCusto.Value);
                if (ClassificacaoJuros?.IdCentroDeCusto != null)
                    centrosDeCustos.Add(ClassificacaoJuros.IdCentroDeCusto.Value);
                if (ClassificacaoOutrosAcrescimos?.IdCentroDeCusto != null)
                    centrosDeCustos.Add(ClassificacaoOutrosAcrescimos.IdCentroDeCusto.Value);
                if (ClassificacaoVariacaoCambial?.IdCentroDeCusto != null)
                    centrosDeCustos.Add(ClassificacaoVariacaoCambial.IdCentroDeCusto.Value);

                // Removes duplicates when several classifications point at the same center. An
                // empty list is returned unchanged.
                if (centrosDeCustos.Any())
                    centrosDeCustos = centrosDeCustos.Select(c => c)
                                        .Distinct()
                                        .ToList();

                return centrosDeCustos;
            }
        }

        public decimal ValorTotalDaBaixa
        {
            // Sums ValorParaPagamento over every instalment, or returns 0 when Baixas is null; an
            // empty list also sums to 0. Example: instalments payable at 985 and 200.50 give
            // 1185.50.
            get { return Baixas?.Sum(b => b.ValorParaPagamento) ?? 0; }
        }

        public int IdFornecedor
        {
            get
            {
                // Takes the supplier of the first instalment only; the others are not compared.
                // Returns 0 for a null or empty list.
                return Baixas != null && Baixas.Any() ? Baixas.First().IdFornecedor : 0;
            }
        }  
        
        /// <summary>
        /// Holds the original, paid and applied amounts for one payable. It has no DataMember
        /// attributes, and it reuses the same change-notification pattern as the outer class.
        /// </summary>
        public class ContaAPagar: INotifyPropertyChanged
        {
            private int _id;
            private decimal _valorPrincipal;
            private decimal _valorDosJurosProvisionados;
            private decimal _valorDosJurosPagos;
            private decimal _valorDaMulta;
            private decimal _valorDeOutrosAcrescimos;
            private decimal _valorDosDescontos;
            private decimal _valor;
            private decimal _valorDaVariacaoCambial;
            private decimal _valorPrincipalPago;
            private decimal _valorDaMultaPaga;
            private decimal _valorDeOutrosAcrescimosPagos;
            private decimal _valorDaVariacaoCambialPaga;
            private decimal _valorDosDescontosAplicados;
            private decimal _valorPago;

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            public int Id
            {
                get => _id;
                set
                {
                    if (_id == value) return;
                    _id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }    
            
            public decimal ValorPrincipal
            {
                get => _valorPrincipal;
                set
                {
                    // Equals on two decimals compares numeric value, not scale. For example, after
                    // 1.0m is stored, assigning 1.00m returns here and keeps 1.0m without raising
                    // the event.
                    if (Equals(_valorPrincipal, value)) return;
                    _valorPrincipal = value;
                    OnPropertyChanged(nameof(ValorPrincipal));
                }
            }

            public decimal ValorDosJurosProvisionados
            {
                get => _valorDosJurosProvisionados;
                set
                {
                    if (Equals(_valorDosJurosProvisionados, value)) return;
                    _valorDosJurosProvisionados = value;
                    OnPropertyChanged(nameof(ValorDosJurosProvisionados));
                }
            }

            public decimal ValorDosJurosPagos
            {
                get => _valorDosJurosPagos;
                set
                {
                    if (Equals(_valorDosJurosPagos, value)) return;
                    _valorDosJurosPagos = value;
                    OnPropertyChanged(nameof(ValorDosJurosPagos));
                }
            }

            public decimal ValorDaMulta
            {
                get => _valorDaMulta;
                set
                {
                    if (Equals(_valorDaMulta, value)) return;
                    _valorDaMulta = value;
                    OnPropertyChanged(nameof(ValorDaMulta));
                }
            }

            public decimal ValorDeOutrosAcrescimos
            {
                get => _valorDeOutrosAcrescimos;
                set
                {
                    if (Equals(_valorDeOutrosAcrescimos, value)) return;
                    _valorDeOutrosAcrescimos = value;
                    OnPropertyChanged(nameof(ValorDeOutrosAcrescimos));
                }
            }

            public decimal ValorDosDescontos
            {
                get => _valorDosDescontos;
                set
                {
                    if (Equals(_valorDosDescontos, value)) return;
                    _valorDosDescontos = value;
                    OnPropertyChanged(nameof(ValorDosDescontos));
                }
            }

            public decimal Valor
            {
                get => _valor;
                set
                {
                    if (Equals(_valor, value)) return;
                    _valor = value;
                    OnPropertyChanged(nameof(Valor));
                }
            }

            private DateTime? dataEmissao;
            public DateTime? DataEmissao
            {
                get { return dataEmissao; }
                set
                {
                    // Nullable.Equals treats two nulls as equal and compares dates otherwise, so
                    // clearing an already empty date raises nothing.
                    if (Nullable.Equals(dataEmissao, value)) return;
                    // The stored date is the ToUtc result of the nullable value.
                    dataEmissao = value.ToUtc();
                    OnPropertyChanged(nameof(DataEmissao));
                }
            }

            public decimal ValorDaVariacaoCambial
            {
                get => _valorDaVariacaoCambial;
                set
                {
                    if (Equals(_valorDaVariacaoCambial, value)) return;
                    _valorDaVariacaoCambial = value;
                    OnPropertyChanged(nameof(ValorDaVariacaoCambial));
                }
            }

            public decimal ValorPrincipalPago
            {
                get => _valorPrincipalPago;
                set
                {
                    if (Equals(_valorPrincipalPago, value)) return;
                    _valorPrincipalPago = value;
                    OnPropertyChanged(nameof(ValorPrincipalPago));
                }
            }

            public decimal ValorDaMultaPaga
            {
                get => _valorDaMultaPaga;
                set
                {
                    if (Equals(_valorDaMultaPaga, value)) return;
                    _valorDaMultaPaga = value;
                    OnPropertyChanged(nameof(ValorDaMultaPaga));
                }
            }

            public decimal ValorDeOutrosAcrescimosPagos
            {
                get => _valorDeOutrosAcrescimosPagos;
                set
                {
                    if (Equals(_valorDeOutrosAcrescimosPagos, value)) return;
                    _valorDeOutrosAcrescimosPagos = value;
                    OnPropertyChanged(nameof(ValorDeOutrosAcrescimosPagos));
                }
            }

            public decimal ValorDaVariacaoCambialPaga
            {
                get => _valorDaVariacaoCambialPaga;
                set
                {
                    if (Equals(_valorDaVariacaoCambialPaga, value)) return;
                    _valorDaVariacaoCambialPaga = value;
                    OnPropertyChanged(nameof(ValorDaVariacaoCambialPaga));
                }
            }

            public decimal ValorDosDescontosAplicados
            {
                get => _valorDosDescontosAplicados;
                set
                {
                    if (Equals(_valorDosDescontosAplicados, value)) return;
                    _valorDosDescontosAplicados = value;
                    OnPropertyChanged(nameof(ValorDosDescontosAplicados));
                }
            }   
            
            public decimal ValorPago
            {
                get => _valorPago;
                set
                {
                    if (Equals(_valorPago, value)) return;
                    _valorPago = value;
                    OnPropertyChanged(nameof(ValorPago));
                }
            }
        }

        /// <summary>
        /// Serialized under the contract name "DC108a" with an empty namespace, and every member
        /// uses a single-letter wire name. Renaming a C# property keeps the wire format, but
        /// changing a Name breaks compatibility with existing payloads. With EmitDefaultValue
        /// false, zero amounts, zero ids and null strings are omitted and read back as defaults.
        /// </summary>
        [DataContract(Name = "DC108a", Namespace = "")]
        public class Baixa
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdContaAPagar { get; set; }

            /// <summary>
            /// Unlike the outer DTO, Baixa has no change notification and no equality
            /// short-circuit. Every assignment, including the one made during deserialization, goes
            /// through ToUtc.
            /// </summary>
            private DateTime dataEmissao;
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime DataEmissao
            {
                get { return dataEmissao; }
                set
                {
                    dataEmissao = value.ToUtc();
                }
            }

            /// <summary>
            /// Same conversion rule as DataEmissao, applied to the due date.
            /// </summary>
            private DateTime dataVencimento;
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get { return dataVencimento; }
                set
                {
                    dataVencimento = value.ToUtc();
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NumeroDocumento { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroParcela { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public decimal ValorPrincipalEmMoedaEstrangeira { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorDosJurosEmMoedaEstrangeira { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public decimal TaxaDeCambio { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public decimal ValorPrincipalDoTitulo { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public decimal ValorPrincipal { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public decimal ValorDosJuros { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal ValorDaMulta { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal ValorDeOutrosAcrescimos { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal ValorDaVariacaoCambial { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal ValorDosDescontos { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal ValorBaixaProvisaoJuros { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public int IdFornecedor { get; set; }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public string NomeDoFornecedor { get; set; }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public int IdAnoAgricola { get; set; }

            /// <summary>
            /// Has no DataMember attribute and no setter, so it is not part of the contract; it is
            /// recomputed from the stored amounts on every read.
            /// </summary>
            public decimal ValorParaPagamento
            {
                // Subtracts the discount from the principal and adds the fine, interest, exchange
                // variation and other additions. ValorPrincipalDoTitulo, the foreign-currency
                // amounts, TaxaDeCambio and ValorBaixaProvisaoJuros are not part of it. Example:
                // 1000 − 50 + 20 + 10 + 5 + 0 = 985.
                get { return ValorPrincipal - ValorDosDescontos + ValorDaMulta + ValorDosJuros + ValorDaVariacaoCambial + ValorDeOutrosAcrescimos; }
            }
        }

        /// <summary>
        /// One accounting destination (account, business unit, cost center) for a single kind of
        /// adjustment. Referencia is the label that Valida puts into its messages.
        /// </summary>
        [DataContract(Name = "DC108b", Namespace = "")]
        public class ClassificacaoContabil : INotifyPropertyChanged
        {
            private string _referencia;
            private int _idConta;
            private int _codigoReduzidoDaConta;
            private string _nomeDaConta;
            private bool _exigeUnidadeDeNegocio;
            private bool _exigeCentroDeCustos;
            private int? _idUnidadeDeNegocio;
            private string _nomeDaUnidadeDeNegocio;
            private int? _idCentroDeCusto;
            private string _nomeDoCentroDeCusto;

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public string Referencia { get => _referencia;
                set
                {
                    // Strings are compared ordinally, so a change in letter case counts as a
                    // change and raises the event.
                    if (string.Equals(_referencia, value, StringComparison.Ordinal)) return;
                    _referencia = value;
                    OnPropertyChanged(nameof(Referencia));
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdConta
            {
                get => _idConta;
                set
                {
                    if (_idConta == value) return;
                    _idConta = value;
                    OnPropertyChanged(nameof(IdConta));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int CodigoReduzidoDaConta
            {
                get => _codigoReduzidoDaConta;
                set
                {
                    if (_codigoReduzidoDaConta == value) return;
                    _codigoReduzidoDaConta = value;
                    OnPropertyChanged(nameof(CodigoReduzidoDaConta));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string NomeDaConta
            {
                get => _nomeDaConta;
                set
                {
                    if (string.Equals(_nomeDaConta, value, StringComparison.Ordinal)) return;
                    _nomeDaConta = value;
                    OnPropertyChanged(nameof(NomeDaConta));
                }
            }

            /// <summary>
            /// These two flags are stored and serialized, but Valida does not read them; it uses
            /// the flags of the account it finds in the list passed to it.
            /// </summary>
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public bool ExigeUnidadeDeNegocio
            {
                get => _exigeUnidadeDeNegocio;
                set
                {
                    if (_exigeUnidadeDeNegocio == value) return;
                    _exigeUnidadeDeNegocio = value;
                    OnPropertyChanged(nameof(ExigeUnidadeDeNegocio));
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public bool ExigeCentroDeCustos
            {
                get => _exigeCentroDeCustos;
                set
                {
                    if (_exigeCentroDeCustos == value) return;
                    _exigeCentroDeCustos = value;
                    OnPropertyChanged(nameof(ExigeCentroDeCustos));
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int? IdUnidadeDeNegocio
            {
                get => _idUnidadeDeNegocio;
                set
                {
                    if (Equals(_idUnidadeDeNegocio, value)) return;
                    _idUnidadeDeNegocio = value;
                    OnPropertyChanged(nameof(IdUnidadeDeNegocio));
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string NomeDaUnidadeDeNegocio
            {
                get => _nomeDaUnidadeDeNegocio;
                set
                {
                    if (string.Equals(_nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal)) return;
                    _nomeDaUnidadeDeNegocio = value;
                    OnPropertyChanged(nameof(NomeDaUnidadeDeNegocio));
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public int? IdCentroDeCusto
            {
                get => _idCentroDeCusto;
                set
                {
                    if (Equals(_idCentroDeCusto, value)) return;
                    _idCentroDeCusto = value;
                    OnPropertyChanged(nameof(IdCentroDeCusto));
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string NomeDoCentroDeCusto
            {
                get => _nomeDoCentroDeCusto;
                set
                {
                    if (string.Equals(_nomeDoCentroDeCusto, value, StringComparison.Ordinal)) return;
                    _nomeDoCentroDeCusto = value;
                    OnPropertyChanged(nameof(NomeDoCentroDeCusto));
                }
            }

            /// <summary>
            /// The first three checks throw at once, with a single message. The remaining
            /// requirement checks collect every message, one per line, and throw them together at
            /// the end. It returns normally only when no check fails.
            /// </summary>
            public void Valida(IEnumerable<ContaContabilDTO> contasContabeis)
            {
                var erros = new StringBuilder();

                // An IdConta of 0 means no account was chosen. This is checked before the list is
                // touched, so it fails even when the list is empty.
                if (IdConta == 0)
                    throw new Exception($"Conta para {Referencia} não informada!");

                // If the list is empty or has no matching Id, conta is null and the method throws
                // below. Because of that, the Max call that follows never runs on an empty
                // sequence.
                var conta = contasContabeis.Where(c => c.Id == IdConta).FirstOrDefault();

                if (conta == null)
                    throw new Exception($"A conta informada para {Referencia} não consta no cadastro!");

                // The highest Grau anywhere in the list is taken as the analytic level. Example:
                // grades 1 to 5 give 5, so an account with grade 4 is rejected as not analytic.
                var ultimoGrau = contasContabeis.Select(c => c.Grau).Max();

                if (conta.Grau < ultimoGrau)
                    throw new Exception($"A conta informada para {Referencia} não é analítica!");

                // A missing business unit (null or 0) is reported only when the account requires a
                // unit and does not also require a cost center. When the account requires both,
                // only the cost-center check below applies.
                if (conta.ExigeUnidadeDeNegocios &&
                    !conta.ExigeCentroDeCustos &&
                    (IdUnidadeDeNegocio == null || IdUnidadeDeNegocio == 0))
                    erros.AppendLine($"Unidade de negócio para {Referencia} não informada!");

                // A unit id greater than 0 is reported as unnecessary when the account does not
                // require a unit.
                if (!conta.ExigeUnidadeDeNegocios && IdUnidadeDeNegocio != null && IdUnidadeDeNegocio > 0)
                    erros.AppendLine($"Unidade de negócio desnecessária para {Referencia}!");

                // For cost centers, 0 is treated the same as null when the account requires one.
                if (conta.ExigeCentroDeCustos &&
                    (IdCentroDeCusto == null || IdCentroDeCusto == 0))
                    erros.AppendLine($"Centro de custos para {Referencia} não informado!");

                // Mirror of the unit rule above: a cost center is flagged when the account does
                // not call for one.
                if (!conta.ExigeCentroDeCustos && IdCentroDeCusto != null && IdCentroDeCusto > 0)
                    erros.AppendLine($"Centro de custos desnecessário para {Referencia}!");

                // Several messages can be joined here. Example: a required center missing together
                // with an unnecessary unit gives two lines, each ending in a newline.
                if (erros.Length > 0)
                    throw new Exception(erros.ToString());
            }
        }
    }
}
