using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DataTransfer.DTO {
    public class PagamentosDeTitulosDTO : INotifyPropertyChanged {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PagamentosDeTitulosDTO.Item> itens;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PagamentosDeTitulosDTO.Empresa> empresas;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PagamentosDeTitulosDTO.Fornecedor> fornecedores;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<PagamentosDeTitulosDTO.ContaCorrente> contasCorrentes;
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;

        public List<PagamentosDeTitulosDTO.Item> Itens
        {
            get {
                return itens;
            }
            set {
                if (object.Equals(itens, value)) return;
                itens = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Itens);
            }
        }

        public List<PagamentosDeTitulosDTO.Empresa> Empresas
        {
            get {
                return empresas;
            }
            set {
                if (object.Equals(empresas, value)) return;
                empresas = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Empresas);
            }
        }

        public List<PagamentosDeTitulosDTO.Fornecedor> Fornecedores
        {
            get {
                return fornecedores;
            }
            set {
                if (object.Equals(fornecedores, value)) return;
                fornecedores = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Fornecedores);
            }
        }

        public List<PagamentosDeTitulosDTO.ContaCorrente> ContasCorrentes
        {
            get {
                return contasCorrentes;
            }
            set {
                if (object.Equals(contasCorrentes, value)) return;
                contasCorrentes = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.ContasCorrentes);
            }
        }

        public PagamentosDeTitulosDTO() {
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                PropertyChangedEventHandler comparand;
                do {
                    comparand = eventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                } while ((object) eventHandler != comparand);
            }
            remove {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                PropertyChangedEventHandler comparand;
                do {
                    comparand = eventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                } while ((object) eventHandler != comparand);
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
            PropertyChangedEventHandler eventHandler = propertyChanged;
            if (eventHandler != null) eventHandler(this, eventArgs);
        }

        [System.Runtime.Serialization.DataContractAttribute(Name = "DC273", Namespace = "")]
        public class Item : INotifyPropertyChanged 
        {
            private DateTime dataPagamento;
            private DateTime dataVencimento;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idPagamento;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idContaAPagar;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string formaPagamento;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroCheque;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroComprovante;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int? idMovimentacaoFinanceira;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int? idContaCorrente;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorTotalDaContaAPagar;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorPrincipalPago;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDosJurosPagos;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDaMultaPaga;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDeOutrosAcrescimosPagos;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDosDescontosObtidos;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDaVariacaoCambialPaga;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorTotalPago;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idEmpresa;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idFornecedor;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroDocumento;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroParcela;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private List<string> codigosDocumentosFiscais;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private List<int> cfopsDeEntrada;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDaEmpresa;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDoFornecedor;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string cnpjDoFornecedor;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string cpfDoFornecedor;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDaContaCorrente;
            [NonSerialized]
            private PropertyChangedEventHandler propertyChanged;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
            public int IdPagamento
            {
                get {
                    return idPagamento;
                }
                set {
                    if (idPagamento == value) return;
                    idPagamento = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdPagamento);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
            public int IdContaAPagar
            {
                get {
                    return idContaAPagar;
                }
                set {
                    if (idContaAPagar == value) return;
                    idContaAPagar = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaAPagar);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
            public DateTime DataPagamento
            {
                get {
                    return this.dataPagamento;
                }
                set {
                    if (DateTime.Equals(dataPagamento, value)) return;
                    dataPagamento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataPagamento);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
            public string FormaPagamento
            {
                get {
                    return formaPagamento;
                }
                set {
                    if (string.Equals(formaPagamento, value, StringComparison.Ordinal)) return;
                    formaPagamento = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.FormaPagamento);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
            public string NumeroCheque
            {
                get {
                    return numeroCheque;
                }
                set {
                    if (string.Equals(numeroCheque, value, StringComparison.Ordinal)) return;
                    numeroCheque = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroCheque);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
            public string NumeroComprovante
            {
                get {
                    return numeroComprovante;
                }
                set {
                    if (string.Equals(numeroComprovante, value, StringComparison.Ordinal)) return;
                    numeroComprovante = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroComprovante);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "G", EmitDefaultValue = false)]
            public int? IdMovimentacaoFinanceira
            {
                get {
                    return idMovimentacaoFinanceira;
                }
                set {
                    if (Nullable.Equals(idMovimentacaoFinanceira, value)) return;
                    idMovimentacaoFinanceira = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdMovimentacaoFinanceira);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "H", EmitDefaultValue = false)]
            public int? IdContaCorrente
            {
                get {
                    return idContaCorrente;
                }
                set {
                    if (Nullable.Equals(idContaCorrente, value)) return;
                    idContaCorrente = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdContaCorrente);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "I", EmitDefaultValue = false)]
            public decimal ValorTotalDaContaAPagar
            {
                get {
                    return valorTotalDaContaAPagar;
                }
                set {
                    if (decimal.Equals(valorTotalDaContaAPagar, value)) return;
                    valorTotalDaContaAPagar = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalDaContaAPagar);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "J", EmitDefaultValue = false)]
            public decimal ValorPrincipalPago
            {
                get {
                    return valorPrincipalPago;
                }
                set {
                    if (decimal.Equals(valorPrincipalPago, value)) return;
                    valorPrincipalPago = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipalPago);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "K", EmitDefaultValue = false)]
            public decimal ValorDosJurosPagos
            {
                get {
                    return valorDosJurosPagos;
                }
                set {
                    if (decimal.Equals(valorDosJurosPagos, value)) return;
                    valorDosJurosPagos = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDosJurosPagos);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "L", EmitDefaultValue = false)]
            public decimal ValorDaMultaPaga
            {
                get {
                    return valorDaMultaPaga;
                }
                set {
                    if (decimal.Equals(valorDaMultaPaga, value)) return;
                    valorDaMultaPaga = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDaMultaPaga);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "M", EmitDefaultValue = false)]
            public decimal ValorDeOutrosAcrescimosPagos
            {
                get {
                    return valorDeOutrosAcrescimosPagos;
                }
                set {
                    if (decimal.Equals(valorDeOutrosAcrescimosPagos, value)) return;
                    valorDeOutrosAcrescimosPagos = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDeOutrosAcrescimosPagos);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "N", EmitDefaultValue = false)]
            public decimal ValorDosDescontosObtidos
            {
                get {
                    return valorDosDescontosObtidos;
                }
                set {
                    if (decimal.Equals(valorDosDescontosObtidos, value)) return;
                    valorDosDescontosObtidos = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDosDescontosObtidos);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "O", EmitDefaultValue = false)]
            public decimal ValorDaVariacaoCambialPaga
            {
                get {
                    return valorDaVariacaoCambialPaga;
                }
                set {
                    if (decimal.Equals(valorDaVariacaoCambialPaga, value)) return;
                    valorDaVariacaoCambialPaga = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDaVariacaoCambialPaga);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "P", EmitDefaultValue = false)]
            public decimal ValorTotalPago
            {
                get {
                    return valorTotalPago;
                }
                set {
                    if (decimal.Equals(valorTotalPago, value)) return;
                    valorTotalPago = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorTotalPago);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "Q", EmitDefaultValue = false)]
            public int IdEmpresa
            {
                get {
                    return idEmpresa;
                }
                set {
                    if (idEmpresa == value) return;
                    idEmpresa = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "R", EmitDefaultValue = false)]
            public int IdFornecedor
            {
                get {
                    return idFornecedor;
                }
                set {
                    if (idFornecedor == value) return;
                    idFornecedor = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFornecedor);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "S", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get {
                    return this.dataVencimento;
                }
                set {
                    if (DateTime.Equals(dataVencimento, value)) return;
                    dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataVencimento);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "T", EmitDefaultValue = false)]
            public string NumeroDocumento
            {
                get {
                    return numeroDocumento;
                }
                set {
                    if (string.Equals(numeroDocumento, value, StringComparison.Ordinal)) return;
                    numeroDocumento = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "U", EmitDefaultValue = false)]
            public string NumeroParcela
            {
                get {
                    return numeroParcela;
                }
                set {
                    if (string.Equals(numeroParcela, value, StringComparison.Ordinal)) return;
                    numeroParcela = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroParcela);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "V", EmitDefaultValue = false)]
            public List<string> CodigosDocumentosFiscais
            {
                get {
                    return codigosDocumentosFiscais;
                }
                set {
                    if (object.Equals(codigosDocumentosFiscais, value)) return;
                    codigosDocumentosFiscais = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigosDocumentosFiscais);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "W", EmitDefaultValue = false)]
            public List<int> CfopsDeEntrada
            {
                get {
                    return cfopsDeEntrada;
                }
                set {
                    if (object.Equals(cfopsDeEntrada, value)) return;
                    cfopsDeEntrada = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CfopsDeEntrada);
                }
            }

            [System.Runtime.Serialization.IgnoreDataMember]
            public string NomeDaEmpresa
            {
                get {
                    return nomeDaEmpresa;
                }
                set {
                    if (string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal)) return;
                    nomeDaEmpresa = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
                }
            }

            [System.Runtime.Serialization.IgnoreDataMember]
            public string NomeDoFornecedor
            {
                get {
                    return nomeDoFornecedor;
                }
                set {
                    if (string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal)) return;
                    nomeDoFornecedor = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoFornecedor);
                }
            }

            [System.Runtime.Serialization.IgnoreDataMember]
            public string CnpjDoFornecedor
            {
                get {
                    return cnpjDoFornecedor;
                }
                set {
                    if (string.Equals(cnpjDoFornecedor, value, StringComparison.Ordinal)) return;
                    cnpjDoFornecedor = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CnpjDoFornecedor);
                }
            }

            [System.Runtime.Serialization.IgnoreDataMember]
            public string CpfDoFornecedor
            {
                get {
                    return cpfDoFornecedor;
                }
                set {
                    if (string.Equals(cpfDoFornecedor, value, StringComparison.Ordinal)) return;
                    cpfDoFornecedor = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.CpfDoFornecedor);
                }
            }

            [System.Runtime.Serialization.IgnoreDataMember]
            public string NomeDaContaCorrente
            {
                get {
                    return nomeDaContaCorrente;
                }
                set {
                    if (string.Equals(nomeDaContaCorrente, value, StringComparison.Ordinal)) return;
                    nomeDaContaCorrente = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaCorrente);
                }
            }

            public Item() {
            }
            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged {
                add {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
                remove {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
            }

            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                if (eventHandler != null) eventHandler(this, eventArgs);
            }
        }

        [System.Runtime.Serialization.DataContractAttribute(Name = "DC273a", Namespace = "")]
        public class Empresa : INotifyPropertyChanged 
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int id;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nome;
            [NonSerialized]
            private PropertyChangedEventHandler propertyChanged;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get {
                    return id;
                }
                set {
                    if (id == value) return;
                    id = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
            public string Nome
            {
                get {
                    return nome;
                }
                set {
                    if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            public Empresa() {
            }
            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged {
                add {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
                remove {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
            }

            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                if (eventHandler != null) eventHandler(this, eventArgs);
            }
        }

        [System.Runtime.Serialization.DataContractAttribute(Name = "DC273b", Namespace = "")]
        public class Fornecedor : INotifyPropertyChanged {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int id;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nome;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string cnpj;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string cpf;
            [NonSerialized]
            private PropertyChangedEventHandler propertyChanged;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get {
                    return id;
                }
                set {
                    if (id == value) return;
                    id = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
            public string Nome
            {
                get {
                    return nome;
                }
                set {
                    if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
            public string Cnpj
            {
                get {
                    return cnpj;
                }
                set {
                    if (string.Equals(cnpj, value, StringComparison.Ordinal)) return;
                    cnpj = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Cnpj);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
            public string Cpf
            {
                get {
                    return cpf;
                }
                set {
                    if (string.Equals(cpf, value, StringComparison.Ordinal)) return;
                    cpf = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Cpf);
                }
            }

            public Fornecedor() {
            }
            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged {
                add {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
                remove {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
            }

            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                if (eventHandler != null) eventHandler(this, eventArgs);
            }
        }

        [System.Runtime.Serialization.DataContractAttribute(Name = "DC273c", Namespace = "")]
        public class ContaCorrente : INotifyPropertyChanged {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int id;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nome;
            [NonSerialized]
            private PropertyChangedEventHandler propertyChanged;

            [System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get {
                    return id;
                }
                set {
                    if (id == value) return;
                    id = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
                }
            }

            [System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
            public string Nome
            {
                get {
                    return nome;
                }
                set {
                    if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                    nome = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Nome);
                }
            }

            public ContaCorrente() {
            }
            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event PropertyChangedEventHandler PropertyChanged {
                add {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Combine(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
                remove {
                    PropertyChangedEventHandler eventHandler = propertyChanged;
                    PropertyChangedEventHandler comparand;
                    do {
                        comparand = eventHandler;
                        PropertyChangedEventHandler value2 = (PropertyChangedEventHandler) Delegate.Remove(comparand, value);
                        eventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);

                    } while ((object) eventHandler != comparand);
                }
            }

            [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
                PropertyChangedEventHandler eventHandler = propertyChanged;
                if (eventHandler != null) eventHandler(this, eventArgs);
            }
        }
    }
}
