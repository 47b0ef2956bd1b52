/*
 * Holds the data of one entry, its list of installments (ParcelaDTO) and each installment's
 * forecast (PrevisaoDTO), in a form that is both data-contract serializable and bindable. Every
 * property setter follows the same sequence: compare the incoming value with the backing field,
 * return early when equal, otherwise store it and raise PropertyChanged with the property's name.
 * As a result, listeners hear only about real changes. DateTime setters pass values through the
 * ToUtc extension before storing them. Each of the three classes carries its own PropertyChanged
 * event, so a change inside an installment or forecast is raised only on that object and never on
 * the parent entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The contract name and the short member names below are what appear in serialized data.
    /// Renaming a C# property is harmless, but changing any Name value breaks compatibility with
    /// anything that reads or writes this contract. Members here lack EmitDefaultValue = false, so
    /// zeros, nulls and default dates are written out explicitly.
    /// </summary>
    [DataContract(Name = "DC030")]
    public class LancamentoDeContasAPagarDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// DateTime.Equals compares ticks only and ignores Kind. Assigning a value with the same
        /// ticks but a different Kind therefore returns early, with no conversion and no
        /// notification.
        /// </summary>
        [DataMember(Name = "A")]
        public DateTime DataEmissao
        {
            get => dataEmissao;
            set
            {
                // The guard compares the raw incoming value against the already converted stored
                // value; conversion happens only after the value has been found to differ.
                if (dataEmissao.Equals(value))
                    return;
                // Conversion goes through the ToUtc extension from Infra.TypeExtension, so the
                // getter returns whatever that extension yields, not necessarily the value that
                // was assigned.
                dataEmissao = value.ToUtc();
                // Notification follows the assignment, so handlers that read the property back
                // already see the new value. The name comes from nameof, so renaming the property
                // keeps the event string in step.
                OnPropertyChanged(nameof(DataEmissao));
            }
        }

        [DataMember(Name = "B")]
        public string Origem
        {
            get => origem;
            set
            {
                // Ordinal comparison is case-sensitive and culture-free. "abc" to "ABC" counts as
                // a change, null to null does not, and null to an empty string does, raising the
                // event.
                if (string.Equals(origem, value, StringComparison.Ordinal))
                    return;
                origem = value;
                OnPropertyChanged(nameof(Origem));
            }
        }

        [DataMember(Name = "C")]
        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        [DataMember(Name = "D")]
        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        [DataMember(Name = "E")]
        public int IdFornecedor
        {
            get => idFornecedor;
            set
            {
                if (idFornecedor == value)
                    return;
                idFornecedor = value;
                OnPropertyChanged(nameof(IdFornecedor));
            }
        }

        [DataMember(Name = "F")]
        public int? IdUnidadeDeNegocio
        {
            get => idUnidadeDeNegocio;
            set
            {
                // The static object.Equals boxes both nullable ints. Two nulls compare equal and
                // return early, while null versus 0 counts as a change and notifies.
                if (Equals(idUnidadeDeNegocio, value))
                    return;
                idUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(IdUnidadeDeNegocio));
            }
        }

        [DataMember(Name = "G")]
        public decimal ValorTotal
        {
            get => valorTotal;
            set
            {
                // decimal.Equals compares numeric value and ignores scale. With 10.5m stored,
                // assigning 10.50m returns early, so the stored value keeps one decimal place and
                // no event fires.
                if (valorTotal.Equals(value))
                    return;
                valorTotal = value;
                OnPropertyChanged(nameof(ValorTotal));
            }
        }

        [DataMember(Name = "H")]
        public string NomeDaEmpresa
        {
            get => nomeDaEmpresa;
            set
            {
                if (string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal))
                    return;
                nomeDaEmpresa = value;
                OnPropertyChanged(nameof(NomeDaEmpresa));
            }
        }

        [DataMember(Name = "I")]
        public string NomeDoFornecedor
        {
            get => nomeDoFornecedor;
            set
            {
                if (string.Equals(nomeDoFornecedor, value, StringComparison.Ordinal))
                    return;
                nomeDoFornecedor = value;
                OnPropertyChanged(nameof(NomeDoFornecedor));
            }
        }

        [DataMember(Name = "J")]
        public string NomeDaUnidadeDeNegocio
        {
            get => nomeDaUnidadeDeNegocio;
            set
            {
                if (string.Equals(nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal))
                    return;
                nomeDaUnidadeDeNegocio = value;
                OnPropertyChanged(nameof(NomeDaUnidadeDeNegocio));
            }
        }

        [DataMember(Name = "K")]
        public string NumeroDocumento
        {
            get => numeroDocumento;
            set
            {
                if (string.Equals(numeroDocumento, value, StringComparison.Ordinal))
                    return;
                numeroDocumento = value;
                OnPropertyChanged(nameof(NumeroDocumento));
            }
        }

        /// <summary>
        /// This wire name sits between K and L in the contract; like every other Name here it must
        /// stay unique within DC030.
        /// </summary>
        [DataMember(Name = "K1")]
        public string NumeroDoPedido
        {
            get => numeroDoPedido;
            set
            {
                if (string.Equals(numeroDoPedido, value, StringComparison.Ordinal))
                    return;
                numeroDoPedido = value;
                OnPropertyChanged(nameof(NumeroDoPedido));
            }
        }

        /// <summary>
        /// Nothing in this class ties NumeroDeParcelas to the count of Parcelas, or ValorTotal to
        /// the sum of the installments; each value is stored exactly as assigned.
        /// </summary>
        [DataMember(Name = "L")]
        public int NumeroDeParcelas
        {
            get => numeroDeParcelas;
            set
            {
                if (numeroDeParcelas == value)
                    return;
                numeroDeParcelas = value;
                OnPropertyChanged(nameof(NumeroDeParcelas));
            }
        }

        [DataMember(Name = "M")]
        public string Observacoes
        {
            get => observacoes;
            set
            {
                if (string.Equals(observacoes, value, StringComparison.Ordinal))
                    return;
                observacoes = value;
                OnPropertyChanged(nameof(Observacoes));
            }
        }

        /// <summary>
        /// The Id, Codigo and Nome values for the debit and credit accounts are six independent
        /// fields. Setting one does not update or validate its companions.
        /// </summary>
        [DataMember(Name = "N")]
        public int IdContaDeDebitoDaProvisaoDeJuros
        {
            get => idContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (idContaDeDebitoDaProvisaoDeJuros == value)
                    return;
                idContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(IdContaDeDebitoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "O")]
        public int IdContaDeCreditoDaProvisaoDeJuros
        {
            get => idContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (idContaDeCreditoDaProvisaoDeJuros == value)
                    return;
                idContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(IdContaDeCreditoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "P")]
        public int CodigoDaContaDeDebitoDaProvisaoDeJuros
        {
            get => codigoDaContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (codigoDaContaDeDebitoDaProvisaoDeJuros == value)
                    return;
                codigoDaContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(CodigoDaContaDeDebitoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "Q")]
        public int CodigoDaContaDeCreditoDaProvisaoDeJuros
        {
            get => codigoDaContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (codigoDaContaDeCreditoDaProvisaoDeJuros == value)
                    return;
                codigoDaContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(CodigoDaContaDeCreditoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "R")]
        public string NomeDaContaDeDebitoDaProvisaoDeJuros
        {
            get => nomeDaContaDeDebitoDaProvisaoDeJuros;
            set
            {
                if (string.Equals(nomeDaContaDeDebitoDaProvisaoDeJuros, value, StringComparison.Ordinal))
                    return;
                nomeDaContaDeDebitoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(NomeDaContaDeDebitoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "S")]
        public string NomeDaContaDeCreditoDaProvisaoDeJuros
        {
            get => nomeDaContaDeCreditoDaProvisaoDeJuros;
            set
            {
                if (string.Equals(nomeDaContaDeCreditoDaProvisaoDeJuros, value, StringComparison.Ordinal))
                    return;
                nomeDaContaDeCreditoDaProvisaoDeJuros = value;
                OnPropertyChanged(nameof(NomeDaContaDeCreditoDaProvisaoDeJuros));
            }
        }

        [DataMember(Name = "T")]
        public int IdMoeda
        {
            get => idMoeda;
            set
            {
                if (idMoeda == value)
                    return;
                idMoeda = value;
                OnPropertyChanged(nameof(IdMoeda));
            }
        }

        [DataMember(Name = "U")]
        public string NomeDaMoeda
        {
            get => nomeDaMoeda;
            set
            {
                if (string.Equals(nomeDaMoeda, value, StringComparison.Ordinal))
                    return;
                nomeDaMoeda = value;
                OnPropertyChanged(nameof(NomeDaMoeda));
            }
        }

        [DataMember(Name = "V")]
        public string SimboloDaMoeda
        {
            get => simboloDaMoeda;
            set
            {
                if (string.Equals(simboloDaMoeda, value, StringComparison.Ordinal))
                    return;
                simboloDaMoeda = value;
                OnPropertyChanged(nameof(SimboloDaMoeda));
            }
        }

        /// <summary>
        /// Nullable, so an absent amount can be told apart from zero. object.Equals treats null and
        /// null as equal, and null versus 0m as a change.
        /// </summary>
        [DataMember(Name = "W")]
        public decimal? ValorEmMoedaEstrangeira
        {
            get => valorEmMoedaEstrangeira;
            set
            {
                if (Equals(valorEmMoedaEstrangeira, value))
                    return;
                valorEmMoedaEstrangeira = value;
                OnPropertyChanged(nameof(ValorEmMoedaEstrangeira));
            }
        }

        [DataMember(Name = "X")]
        public string FormaDeCobranca
        {
            get => formaDeCobranca;
            set
            {
                if (string.Equals(formaDeCobranca, value, StringComparison.Ordinal))
                    return;
                formaDeCobranca = value;
                OnPropertyChanged(nameof(FormaDeCobranca));
            }
        }

        [DataMember(Name = "Y")]
        public string Tag1
        {
            get => tag1;
            set
            {
                if (string.Equals(tag1, value, StringComparison.Ordinal))
                    return;
                tag1 = value;
                OnPropertyChanged(nameof(Tag1));
            }
        }

        [DataMember(Name = "Z")]
        public string Tag2
        {
            get => tag2;
            set
            {
                if (string.Equals(tag2, value, StringComparison.Ordinal))
                    return;
                tag2 = value;
                OnPropertyChanged(nameof(Tag2));
            }
        }

        [DataMember(Name = "a")]
        public List<ParcelaDTO> Parcelas
        {
            get => parcelas;
            set
            {
                // List<T> does not override Equals, so this is a reference check. Adding, removing
                // or editing items in the current list raises nothing here. Only assigning a
                // different list instance notifies; reassigning the same, mutated instance returns
                // early.
                if (Equals(parcelas, value))
                    return;
                parcelas = value;
                OnPropertyChanged(nameof(Parcelas));
            }
        }

        [DataMember(Name = "b")]
        public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira
        {
            get => documentoEmMoedaEstrangeira;
            set
            {
                // The static object.Equals returns true for the same reference or two nulls, and
                // otherwise defers to the Equals defined by DocumentoEmMoedaEstrangeiraDTO.
                // Whether a distinct but equal instance notifies therefore depends on that type.
                if (Equals(documentoEmMoedaEstrangeira, value))
                    return;
                documentoEmMoedaEstrangeira = value;
                OnPropertyChanged(nameof(DocumentoEmMoedaEstrangeira));
            }
        }

        /// <summary>
        /// Not a data member, so subscribers are never serialized, and a deserialized instance
        /// starts with no handlers attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, so derived classes can raise notifications with event arguments they build
        /// themselves; the handlers run synchronously on the setter's thread.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }

        /// <summary>
        /// Used by every setter in this class. It allocates new event arguments on each real
        /// change, even when no handler is subscribed.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Nested contract for one installment. Its members use EmitDefaultValue = false, so a zero
        /// number or amount, a null string or a default DateTime is left out of the output and
        /// stays at its default when read back.
        /// </summary>
        [DataContract(Name = "DC030a")]
        public class ParcelaDTO : INotifyPropertyChanged
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Numero
            {
                get => numero;
                set
                {
                    if (numero == value)
                        return;
                    numero = value;
                    OnPropertyChanged(nameof(Numero));
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get => dataVencimento;
                set
                {
                    if (dataVencimento.Equals(value))
                        return;
                    // Same ToUtc conversion and raw-value guard as DataEmissao in the parent
                    // class.
                    dataVencimento = value.ToUtc();
                    OnPropertyChanged(nameof(DataVencimento));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal ValorPrincipal
            {
                get => valorPrincipal;
                set
                {
                    if (valorPrincipal.Equals(value))
                        return;
                    valorPrincipal = value;
                    // Valor is announced as well because it is computed from this field. Without
                    // this line, a view bound to Valor would keep showing the old total after the
                    // principal changes.
                    OnPropertyChanged(nameof(Valor));
                    OnPropertyChanged(nameof(ValorPrincipal));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public decimal ValorDosJurosProvisionados
            {
                get => valorDosJurosProvisionados;
                set
                {
                    if (valorDosJurosProvisionados.Equals(value))
                        return;
                    valorDosJurosProvisionados = value;
                    // For the same reason as in ValorPrincipal, both names are raised on each real
                    // change, because Valor also depends on this amount.
                    OnPropertyChanged(nameof(Valor));
                    OnPropertyChanged(nameof(ValorDosJurosProvisionados));
                }
            }
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string CodigoDeBarras
            {
                get => codigoDeBarras;
                set
                {
                    if (string.Equals(codigoDeBarras, value, StringComparison.Ordinal))
                        return;
                    codigoDeBarras = value;
                    OnPropertyChanged(nameof(CodigoDeBarras));
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public PrevisaoDTO Previsao
            {
                get => previsao;
                set
                {
                    // Only replacing the forecast object notifies here. Edits to properties of the
                    // current PrevisaoDTO raise events on that object, not on the installment.
                    if (Equals(previsao, value))
                        return;
                    previsao = value;
                    OnPropertyChanged(nameof(Previsao));
                }
            }

            /// <summary>
            /// Computed on every read and not a data member, so it is never serialized. For
            /// example, ValorPrincipal 1000.00 and ValorDosJurosProvisionados 25.50 give 1025.50.
            /// Its change notifications come only from those two setters.
            /// </summary>
            public decimal Valor => ValorPrincipal + ValorDosJurosProvisionados;
            /// <summary>
            /// Per-installment event. The parent entry does not subscribe to it or relay it.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Same local-copy pattern as the parent class, so a handler removed concurrently
            /// cannot cause a null reference during the call.
            /// </summary>
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, eventArgs);
            }

            private void OnPropertyChanged(string propertyName)
            {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Unlike the other backing fields in this class, this one has no DebuggerBrowsable
            /// attribute, so it still appears next to its property in debugger views.
            /// </summary>
            private DateTime dataVencimento;
            /// <summary>
            /// Never hides the field from debugger variable windows, leaving only the property
            /// visible there.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int numero;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPrincipal;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorDosJurosProvisionados;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoDeBarras;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private PrevisaoDTO previsao;
        }

        /// <summary>
        /// Nested contract for the forecast attached to an installment. Like ParcelaDTO, it leaves
        /// default-valued members out when serialized.
        /// </summary>
        [DataContract(Name = "DC030b")]
        public class PrevisaoDTO : INotifyPropertyChanged
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get => id;
                set
                {
                    if (id == value)
                        return;
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string FormaDeBaixa
            {
                get => formaDeBaixa;
                set
                {
                    if (string.Equals(formaDeBaixa, value, StringComparison.Ordinal))
                        return;
                    formaDeBaixa = value;
                    OnPropertyChanged(nameof(FormaDeBaixa));
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public decimal ValorPrincipal
            {
                get => valorPrincipal;
                set
                {
                    if (valorPrincipal.Equals(value))
                        return;
                    valorPrincipal = value;
                    // Only its own name is raised. This class has no derived total depending on
                    // it, unlike ParcelaDTO.
                    OnPropertyChanged(nameof(ValorPrincipal));
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public DateTime DataVencimento
            {
                get => dataVencimento;
                set
                {
                    if (dataVencimento.Equals(value))
                        return;
                    // Same ToUtc conversion, with the guard applied to the raw value before
                    // conversion, as the other date setters.
                    dataVencimento = value.ToUtc();
                    OnPropertyChanged(nameof(DataVencimento));
                }
            }

            /// <summary>
            /// Separate event per forecast instance. Neither ParcelaDTO nor the parent entry relays
            /// it.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, eventArgs);
            }

            private void OnPropertyChanged(string propertyName)
            {
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Like the installment's date field, it has no DebuggerBrowsable attribute and stays
            /// visible in debugger views.
            /// </summary>
            private DateTime dataVencimento;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int id;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string formaDeBaixa;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorPrincipal;
        }

        /// <summary>
        /// The only backing field of the parent class without DebuggerBrowsable, so it shows in
        /// debugger windows while the others are hidden.
        /// </summary>
        private DateTime dataEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDoPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDeParcelas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaDeDebitoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idContaDeCreditoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int codigoDaContaDeDebitoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int codigoDaContaDeCreditoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaContaDeDebitoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaContaDeCreditoDaProvisaoDeJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string simboloDaMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? valorEmMoedaEstrangeira;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formaDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tag1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tag2;
        /// <summary>
        /// Holds the very list reference passed to the setter; nothing copies it, so the caller and
        /// this object share one list. It starts as null, and the getter returns it unchanged, so
        /// callers must handle a null list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ParcelaDTO> parcelas;
        /// <summary>
        /// Stored by reference as assigned. Changes made to that object's own members are not
        /// observed by this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DocumentoEmMoedaEstrangeiraDTO documentoEmMoedaEstrangeira;
    }
}
