/*
 * Carries an order record (numeric ids, a creation date, several text fields) and a list of nested
 * Item records between layers, in a form that data-contract serializers can write and read, and
 * that bound views can observe. Every property setter follows the same steps. It compares the
 * incoming value with the stored one and returns early when they are equal. Otherwise it stores
 * the value and raises PropertyChanged with the property's name. Item also derives a remaining
 * quantity from two of its fields and announces that derived value whenever either source changes.
 * No call order is required, but Itens stays null until a list is assigned.
 */
namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract name and empty namespace fix the element name that is written. Renaming the
    /// class leaves serialized data unchanged, while changing Name changes both what is written and
    /// what can be read back.
    /// </summary>
    [DataContract(Name = "DC221", Namespace = "")]
    public class OrdemDeCompraComSaldoAReceberDTO : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the other backing fields, this one has no DebuggerBrowsable attribute, so the
        /// debugger shows it next to DataDeElaboracao. Once a different value passes through the
        /// setter, it holds Kind Utc. Until then it is default(DateTime) with Kind Unspecified.
        /// </summary>
        private global::System.DateTime dataDeElaboracao;

        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields marked this way in debugger views, so
        /// only the properties appear there.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int id;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idFornecedor;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nomeDaEmpresa;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nomeFantasiaDoFornecedor;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string numeroDoPedido;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nomeDaCultura;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string nomeDaMoeda;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string enderecoDeEntrega;

        /// <summary>
        /// Starts null because the constructor creates no list. A caller must assign a list before
        /// adding items to it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<OrdemDeCompraComSaldoAReceberDTO.Item> itens;

        /// <summary>
        /// Holds the combined handler list behind PropertyChanged. It has no DataMember, so
        /// data-contract serialization skips it. NonSerialized also keeps field-based serializers
        /// from copying subscribers along with the data.
        /// </summary>
        [global::System.NonSerialized]
        private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Each property is written under a one-letter member name. EmitDefaultValue false drops
        /// the member when it holds its type's default (0 for numbers, null for strings and lists,
        /// DateTime.MinValue for the date). So an Id of 0 is absent from the output and comes back
        /// as 0.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                // The early return keeps listeners from seeing an event when nothing changed.
                // Every setter below uses the same guard.
                if (id == value) return;
                id = value;
                // nameof ties the event's property name to the property itself, so a rename keeps
                // bindings and notifications consistent.
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Id)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
        public global::System.DateTime DataDeElaboracao
        {
            get
            {
                return dataDeElaboracao;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. Assigning the same instant
                // labelled Local therefore returns here, and the stored Utc-labelled value is
                // kept.
                if (global::System.DateTime.Equals(dataDeElaboracao, value)) return;
                // SpecifyKind relabels the value without converting it: a Local value reading
                // 10:00 is stored as 10:00 Utc, not shifted by any offset. Serializers that fill a
                // property-level DataMember through its setter, as DataContractSerializer does,
                // pass through this line too.
                dataDeElaboracao = global::System.DateTime.SpecifyKind(value, global::System.DateTimeKind.Utc);
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(DataDeElaboracao)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
        public int IdFornecedor
        {
            get
            {
                return idFornecedor;
            }
            set
            {
                if (idFornecedor == value) return;
                idFornecedor = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdFornecedor)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
        public string NomeDaEmpresa
        {
            get
            {
                return nomeDaEmpresa;
            }
            set
            {
                // Ordinal comparison treats case differences as changes, for example "abc"
                // replaced by "ABC". It also treats null replaced by "" as a change, so both raise
                // the event. The other string setters compare the same way.
                if (global::System.StringComparer.Ordinal.Equals(nomeDaEmpresa, value)) return;
                nomeDaEmpresa = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDaEmpresa)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
        public string NomeFantasiaDoFornecedor
        {
            get
            {
                return nomeFantasiaDoFornecedor;
            }
            set
            {
                if (global::System.StringComparer.Ordinal.Equals(nomeFantasiaDoFornecedor, value)) return;
                nomeFantasiaDoFornecedor = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeFantasiaDoFornecedor)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
        public string NumeroDoPedido
        {
            get
            {
                return numeroDoPedido;
            }
            set
            {
                if (global::System.StringComparer.Ordinal.Equals(numeroDoPedido, value)) return;
                numeroDoPedido = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NumeroDoPedido)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "G", EmitDefaultValue = false)]
        public string NomeDaCultura
        {
            get
            {
                return nomeDaCultura;
            }
            set
            {
                if (global::System.StringComparer.Ordinal.Equals(nomeDaCultura, value)) return;
                nomeDaCultura = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDaCultura)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "H", EmitDefaultValue = false)]
        public string NomeDaMoeda
        {
            get
            {
                return nomeDaMoeda;
            }
            set
            {
                if (global::System.StringComparer.Ordinal.Equals(nomeDaMoeda, value)) return;
                nomeDaMoeda = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDaMoeda)));
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "I", EmitDefaultValue = false)]
        public string EnderecoDeEntrega
        {
            get
            {
                return enderecoDeEntrega;
            }
            set
            {
                if (global::System.StringComparer.Ordinal.Equals(enderecoDeEntrega, value)) return;
                enderecoDeEntrega = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(EnderecoDeEntrega)));
            }
        }

        /// <summary>
        /// A null list is omitted from the output, while an empty list is written as an empty
        /// member.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name = "J", EmitDefaultValue = false)]
        public global::System.Collections.Generic.List<OrdemDeCompraComSaldoAReceberDTO.Item> Itens
        {
            get
            {
                return itens;
            }
            set
            {
                // List<T> does not override Equals, so this compares references. Assigning a
                // different list with the same contents raises the event. Calling Add or Remove on
                // the current list raises nothing, because this setter is not involved.
                if (object.Equals(itens, value)) return;
                itens = value;
                this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Itens)));
            }
        }

        /// <summary>
        /// Leaves every field at its type's default, including Itens as null and the date as
        /// default(DateTime).
        /// </summary>
        public OrdemDeCompraComSaldoAReceberDTO()
        {            
        }        

        /// <summary>
        /// The accessors update the handler field without a lock, so subscribing and unsubscribing
        /// from several threads at once does not drop handlers.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Starts from a snapshot of the current handler list. The loop below only
                // publishes a combined list if the field still holds that snapshot.
                var a = propertyChanged;
                global::System.ComponentModel.PropertyChangedEventHandler b;
                do
                {
                    b = a;
                    var c = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(b, value);
                    // CompareExchange stores c only when propertyChanged still equals b, and
                    // returns whatever the field held. If another thread subscribed in between,
                    // the returned value differs from b and the loop retries with it. Example:
                    // thread 1 reads null, thread 2 stores H2, then thread 1's exchange returns H2
                    // instead of null, so thread 1 combines H2 with H1 on the next pass and both
                    // handlers survive.
                    a = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, c, b);
                } while (a != b);
            }
            remove
            {
                var a = propertyChanged;
                global::System.ComponentModel.PropertyChangedEventHandler b;
                do
                {
                    b = a;
                    // Delegate.Remove drops the last matching entry from the list. Removing a
                    // handler that was never added leaves the list unchanged, and removing the
                    // only handler yields null. The same retry loop as in add protects against
                    // concurrent changes.
                    var c = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(b, value);
                    a = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, c, b);
                } while (a != b);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            // Copying the field to a local first means a concurrent unsubscribe cannot null it
            // between the check and the call. The snapshot is invoked exactly as it stood when
            // read.
            var a = propertyChanged;
            // With no subscribers the snapshot is null and nothing happens, so setters are cheap
            // on objects nobody observes.
            a?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Represents one line of the order, with its own handler list and notifications. It holds
        /// no reference to the enclosing object, and nothing here ties IdOrdem or NumeroDoPedido to
        /// the order's values.
        /// </summary>
        [global::System.Runtime.Serialization.DataContract(Name = "DC221a", Namespace = "")]
        public class Item : global::System.ComponentModel.INotifyPropertyChanged
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int id;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idOrdem;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string numeroDoPedido;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal quantidade;

            /// <summary>
            /// Null means no link. With EmitDefaultValue false, a null id is left out of the
            /// output, and a missing member reads back as null.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int? idItemDeEstoque;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idUnidadeDeMedida;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string nomeDoItem;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string abreviaturaDaUnidade;

            /// <summary>
            /// The field type's default is null, but the constructor replaces it with 0. That 0 is
            /// not the default for decimal?, so it is written out.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal? precoUnitario;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorDoDesconto;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal valorUnitarioMedio;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal quantidadeRecebida;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int idMoeda;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int? idItemDeImobilizado;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string unidadeDeTrabalho;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string descricaoDeItemDeImobilizado;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string destino;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string codigoDeFrota;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal variacaoPercentualPermitida;

            [global::System.NonSerialized]
            private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;

            /// <summary>
            /// These member letters belong to the Item contract and are separate from the order's
            /// letters. Reusing A here does not clash with the order's A.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "A", EmitDefaultValue = false)]
            public int Id
            {
                get
                {
                    return id;
                }
                set
                {
                    if (id == value) return;
                    id = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Id)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "B", EmitDefaultValue = false)]
            public int IdOrdem
            {
                get
                {
                    return idOrdem;
                }
                set
                {
                    if (idOrdem == value) return;
                    idOrdem = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdOrdem)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "C", EmitDefaultValue = false)]
            public string NumeroDoPedido
            {
                get
                {
                    return numeroDoPedido;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(numeroDoPedido, value)) return;
                    numeroDoPedido = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NumeroDoPedido)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "D", EmitDefaultValue = false)]
            public decimal Quantidade
            {
                get
                {
                    return quantidade;
                }
                set
                {
                    // decimal.Equals compares numeric value, not scale. Storing 1.00 while 1.0 is
                    // held returns here and keeps 1.0, so the scale seen later depends on which
                    // value came first.
                    if (decimal.Equals(quantidade, value)) return;
                    quantidade = value;
                    // SaldoAReceber has no setter and no field, so this setter must announce it,
                    // or bound views of the balance would go stale. The balance is raised before
                    // Quantidade. Example: with Quantidade 10 and QuantidadeRecebida 4 the balance
                    // is 6. Setting Quantidade to 12 raises SaldoAReceber (now 8) and then
                    // Quantidade.
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(SaldoAReceber)));
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Quantidade)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "E", EmitDefaultValue = false)]
            public int? IdItemDeEstoque
            {
                get
                {
                    return idItemDeEstoque;
                }
                set
                {
                    // object.Equals boxes both nullable values: null equals null and 5 equals 5,
                    // so only a real change raises the event. Moving between null and a number
                    // does raise it.
                    if (object.Equals(idItemDeEstoque, value)) return;
                    idItemDeEstoque = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdItemDeEstoque)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "F", EmitDefaultValue = false)]
            public int IdUnidadeDeMedida
            {
                get
                {
                    return idUnidadeDeMedida;
                }
                set
                {
                    if (idUnidadeDeMedida == value) return;
                    idUnidadeDeMedida = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdUnidadeDeMedida)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "G", EmitDefaultValue = false)]
            public string NomeDoItem
            {
                get
                {
                    return nomeDoItem;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(nomeDoItem, value)) return;
                    nomeDoItem = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(NomeDoItem)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "H", EmitDefaultValue = false)]
            public string AbreviaturaDaUnidade
            {
                get
                {
                    return abreviaturaDaUnidade;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(abreviaturaDaUnidade, value)) return;
                    abreviaturaDaUnidade = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(AbreviaturaDaUnidade)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "I", EmitDefaultValue = false)]
            public decimal? PrecoUnitario
            {
                get
                {
                    return precoUnitario;
                }
                set
                {
                    // Nullable.Equals treats null and 0 as different. Clearing the constructor's 0
                    // to null therefore raises the event, and the reverse does too.
                    if (global::System.Nullable.Equals(precoUnitario, value)) return;
                    precoUnitario = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(PrecoUnitario)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "J", EmitDefaultValue = false)]
            public decimal ValorDoDesconto
            {
                get
                {
                    return valorDoDesconto;
                }
                set
                {
                    if (decimal.Equals(valorDoDesconto, value)) return;
                    valorDoDesconto = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(ValorDoDesconto)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "K", EmitDefaultValue = false)]
            public decimal ValorUnitarioMedio
            {
                get
                {
                    return valorUnitarioMedio;
                }
                set
                {
                    if (decimal.Equals(valorUnitarioMedio, value)) return;
                    valorUnitarioMedio = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(ValorUnitarioMedio)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "L", EmitDefaultValue = false)]
            public decimal QuantidadeRecebida
            {
                get
                {
                    return quantidadeRecebida;
                }
                set
                {
                    if (decimal.Equals(quantidadeRecebida, value)) return;
                    quantidadeRecebida = value;
                    // Same derived-balance notice as in Quantidade. With Quantidade 10, raising
                    // QuantidadeRecebida from 4 to 7 drops SaldoAReceber from 6 to 3. Listeners
                    // get SaldoAReceber first, then QuantidadeRecebida.
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(SaldoAReceber)));
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(QuantidadeRecebida)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "M", EmitDefaultValue = false)]
            public int IdMoeda
            {
                get
                {
                    return idMoeda;
                }
                set
                {
                    if (idMoeda == value) return;
                    idMoeda = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdMoeda)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "N", EmitDefaultValue = false)]
            public int? IdItemDeImobilizado
            {
                get
                {
                    return idItemDeImobilizado;
                }
                set
                {
                    if (object.Equals(idItemDeImobilizado, value)) return;
                    idItemDeImobilizado = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(IdItemDeImobilizado)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "O", EmitDefaultValue = false)]
            public string UnidadeDeTrabalho
            {
                get
                {
                    return unidadeDeTrabalho;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(unidadeDeTrabalho, value)) return;
                    unidadeDeTrabalho = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(UnidadeDeTrabalho)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "P", EmitDefaultValue = false)]
            public string DescricaoDeItemDeImobilizado
            {
                get
                {
                    return descricaoDeItemDeImobilizado;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(descricaoDeItemDeImobilizado, value)) return;
                    descricaoDeItemDeImobilizado = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(DescricaoDeItemDeImobilizado)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "Q", EmitDefaultValue = false)]
            public string Destino
            {
                get
                {
                    return destino;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(destino, value)) return;
                    destino = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(Destino)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "R", EmitDefaultValue = false)]
            public string CodigoDeFrota
            {
                get
                {
                    return codigoDeFrota;
                }
                set
                {
                    if (global::System.StringComparer.Ordinal.Equals(codigoDeFrota, value)) return;
                    codigoDeFrota = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(CodigoDeFrota)));
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name = "S", EmitDefaultValue = false)]
            public decimal VariacaoPercentualPermitida
            {
                get
                {
                    return variacaoPercentualPermitida;
                }
                set
                {
                    if (decimal.Equals(variacaoPercentualPermitida, value)) return;
                    variacaoPercentualPermitida = value;
                    this.OnPropertyChanged(new global::System.ComponentModel.PropertyChangedEventArgs(nameof(VariacaoPercentualPermitida)));
                }
            }

            /// <summary>
            /// Computed on every read from the two quantities and never stored. It carries no
            /// DataMember, so it is never serialized and a reader recomputes it. There is no clamp:
            /// receiving 12 against a quantity of 10 yields -2.
            /// </summary>
            public decimal SaldoAReceber
            {
                get
                {
                    // Reads through the properties rather than the fields, so any value visible on
                    // Quantidade and QuantidadeRecebida is what the balance uses.
                    return this.Quantidade - this.QuantidadeRecebida;
                }
            }

            public Item()
            {
                precoUnitario = 0M;
            }

            /// <summary>
            /// The same lock-free compare-and-retry accessors as the order's event, working on this
            /// item's own handler field. Subscribing to an item does not subscribe to the order, or
            /// the reverse.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    var a = propertyChanged;
                    global::System.ComponentModel.PropertyChangedEventHandler b;
                    do
                    {
                        b = a;
                        var c = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Combine(b, value);
                        // Retries until the exchange finds the field unchanged since it was read,
                        // so concurrent subscribers are merged rather than overwritten.
                        a = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, c, b);
                    } while (a != b);
                }
                remove
                {
                    var a = propertyChanged;
                    global::System.ComponentModel.PropertyChangedEventHandler b;
                    do
                    {
                        b = a;
                        var c = (global::System.ComponentModel.PropertyChangedEventHandler)global::System.Delegate.Remove(b, value);
                        // Removal follows the same retry rule; an item with no remaining handlers
                        // ends with a null field.
                        a = global::System.Threading.Interlocked.CompareExchange(ref propertyChanged, c, b);
                    } while (a != b);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
            {
                // Snapshot the handler list before invoking so a concurrent unsubscribe cannot
                // null it between the check and the call. With no subscribers the call is skipped.
                var a = propertyChanged;
                a?.Invoke(this, eventArgs);
            }
        }
    }
}
