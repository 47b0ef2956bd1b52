/*
 * Holds one month's feed inventory for one farm and storage place, with a list of per-stock-item
 * rows, for binding to a screen that listens for property changes. Every setter in both the outer
 * class and the nested Item compares the new value with the stored one and calls the class's own
 * PropertyChangedIndirect only when they differ. Ano and Mes also announce DescricaoDoMesEAno,
 * DataInicial and DataFinal, the three read-only values computed from them, so bound views refresh
 * those too. Item rows raise their own events and hold no reference back to the outer object.
 */
namespace DataTransfer.DTO
{
    /// <summary>
    /// Both the outer object and each Item implement INotifyPropertyChanged independently, so a
    /// listener on the outer object does not hear edits made inside an Item and must subscribe to
    /// each row itself.
    /// </summary>
    public class InventarioDeRacoesEmGranjaDTO : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields are marked DebuggerBrowsable(Never), so debugger windows show only
        /// the properties. In the code shown, each field is assigned only inside its own property's
        /// setter, which keeps every change paired with a notification.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Id;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdGranja;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdLocalDeArmazenagem;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _IdAnoAgricola;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Ano;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _Mes;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeDaGranja;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _NomeDoLocalDeArmazenagem;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _EstimativaDeConsumoMilhoSeco;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _EstimativaDeConsumoMilhoUmido;

        /// <summary>
        /// There is no initializer, so Itens is null on a new instance until a list is assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Collections.Generic.List<DataTransfer.DTO.InventarioDeRacoesEmGranjaDTO.Item> _Itens;

        /// <summary>
        /// This is the setter pattern every property here follows: comparing before assigning makes
        /// a repeated assignment of the same value silent. For example, setting Id to 5 twice
        /// raises one event, not two.
        /// </summary>
        public int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if (this._Id != value)
                {
                    this._Id = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Id"));
                }
            }
        }

        /// <summary>
        /// object.Equals on two arrays compares references, not contents. A new byte array with the
        /// same bytes as the current one still counts as a change and raises TimeStamp.
        /// </summary>
        public byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                if (!object.Equals(this._TimeStamp, value))
                {
                    this._TimeStamp = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("TimeStamp"));
                }
            }
        }

        public int IdGranja
        {
            get
            {
                return this._IdGranja;
            }
            set
            {
                if (this._IdGranja != value)
                {
                    this._IdGranja = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdGranja"));
                }
            }
        }

        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._IdLocalDeArmazenagem;
            }
            set
            {
                if (this._IdLocalDeArmazenagem != value)
                {
                    this._IdLocalDeArmazenagem = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdLocalDeArmazenagem"));
                }
            }
        }

        public int IdAnoAgricola
        {
            get
            {
                return this._IdAnoAgricola;
            }
            set
            {
                if (this._IdAnoAgricola != value)
                {
                    this._IdAnoAgricola = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdAnoAgricola"));
                }
            }
        }

        /// <summary>
        /// DescricaoDoMesEAno, DataInicial and DataFinal have no setters and no fields of their
        /// own, so this setter must raise their names itself. Without that, bound views would keep
        /// showing the old month text and dates. The dependent names are raised before "Ano"
        /// itself.
        /// </summary>
        public int Ano
        {
            get
            {
                return this._Ano;
            }
            set
            {
                if (this._Ano != value)
                {
                    this._Ano = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DescricaoDoMesEAno"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DataInicial"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DataFinal"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Ano"));
                }
            }
        }

        /// <summary>
        /// Mes raises the same three dependent names as Ano, in the same order. A property that is
        /// later computed from Mes or Ano has to be added to both setters.
        /// </summary>
        public int Mes
        {
            get
            {
                return this._Mes;
            }
            set
            {
                if (this._Mes != value)
                {
                    this._Mes = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DescricaoDoMesEAno"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DataInicial"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("DataFinal"));
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Mes"));
                }
            }
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive, so changing "a" to "A" raises the event.
        /// Assigning null over null does not.
        /// </summary>
        public string NomeDaGranja
        {
            get
            {
                return this._NomeDaGranja;
            }
            set
            {
                if (!string.Equals(this._NomeDaGranja, value, global::System.StringComparison.Ordinal))
                {
                    this._NomeDaGranja = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("NomeDaGranja"));
                }
            }
        }

        public string NomeDoLocalDeArmazenagem
        {
            get
            {
                return this._NomeDoLocalDeArmazenagem;
            }
            set
            {
                if (!string.Equals(this._NomeDoLocalDeArmazenagem, value, global::System.StringComparison.Ordinal))
                {
                    this._NomeDoLocalDeArmazenagem = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("NomeDoLocalDeArmazenagem"));
                }
            }
        }

        /// <summary>
        /// Produces month/year text with the month padded to two digits and the year to at least
        /// two. For example, Mes 3 and Ano 2024 give "03/2024", and Mes 12 with Ano 5 give "12/05".
        /// The value is not stored; change notifications come from the Ano and Mes setters.
        /// </summary>
        public string DescricaoDoMesEAno
        {
            get
            {
                return string.Format("{0:00}/{1:##00}", this.Mes, this.Ano);
            }
        }

        /// <summary>
        /// decimal.Equals compares numeric value and ignores scale. Assigning 1.00m over a stored
        /// 1.0m is therefore treated as no change and raises nothing.
        /// </summary>
        public decimal EstimativaDeConsumoMilhoSeco
        {
            get
            {
                return this._EstimativaDeConsumoMilhoSeco;
            }
            set
            {
                if (!decimal.Equals(this._EstimativaDeConsumoMilhoSeco, value))
                {
                    this._EstimativaDeConsumoMilhoSeco = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("EstimativaDeConsumoMilhoSeco"));
                }
            }
        }

        public decimal EstimativaDeConsumoMilhoUmido
        {
            get
            {
                return this._EstimativaDeConsumoMilhoUmido;
            }
            set
            {
                if (!decimal.Equals(this._EstimativaDeConsumoMilhoUmido, value))
                {
                    this._EstimativaDeConsumoMilhoUmido = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("EstimativaDeConsumoMilhoUmido"));
                }
            }
        }

        /// <summary>
        /// A notification fires only when a different list reference is assigned. Add, Remove or
        /// Clear on the current list change its contents without raising Itens, so code that
        /// rebuilds rows and needs the view to react should assign a new list.
        /// </summary>
        public global::System.Collections.Generic.List<DataTransfer.DTO.InventarioDeRacoesEmGranjaDTO.Item> Itens
        {
            get
            {
                return this._Itens;
            }
            set
            {
                if (!object.Equals(this._Itens, value))
                {
                    this._Itens = value;
                    this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Itens"));
                }
            }
        }

        /// <summary>
        /// Builds the first day of the month from Ano and Mes each time it is read. The DateTime
        /// constructor throws ArgumentOutOfRangeException when Mes is outside 1 to 12 or Ano is
        /// outside 1 to 9999, so reading this on a new instance, where both are 0, throws. For
        /// example, Ano 2024 and Mes 2 give 1 February 2024.
        /// </summary>
        public global::System.DateTime DataInicial
        {
            get
            {
                return new global::System.DateTime(this.Ano, this.Mes, 1);
            }
        }

        /// <summary>
        /// Delegates to Infra.TypeExtension.MyDate.UltimoDiaDoMes on each read. That call takes the
        /// month first and the year second, the reverse of the order the DateTime constructor uses
        /// in DataInicial.
        /// </summary>
        public global::System.DateTime DataFinal
        {
            get
            {
                return global::Infra.TypeExtension.MyDate.UltimoDiaDoMes(this.Mes, this.Ano);
            }
        }

        /// <summary>
        /// NonSerialized on the event's backing field keeps subscribers out of any serialized copy,
        /// so serializing this object does not try to serialize the views listening to it.
        /// </summary>
        [field: global::System.NonSerialized]
        [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter in this outer class raises its event through this method. Passing a name
        /// that no property has still raises the event, and listeners simply find nothing to
        /// refresh.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        protected void PropertyChangedIndirect(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate into a local first means that a handler removed on another
            // thread between the null check and the call cannot leave a null delegate to invoke.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// One row of the inventory for one stock item, identified by IdItemDeEstoque and described
        /// by its name, unit and group IDs. It holds the month's balance figures and its share of
        /// each estimate. Nothing in this class computes one amount from another: SaldoAtual, the
        /// two percentages and the two estimates are stored exactly as assigned. Whoever fills a
        /// row must keep those values consistent with SaldoAnterior, Entradas, OutrasSaidas and
        /// Consumo.
        /// </summary>
        public class Item : global::System.ComponentModel.INotifyPropertyChanged
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _IdItemDeEstoque;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _NomeDoItemDeEstoque;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _IdUnidadeDeMedida;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _IdGrupoDeEstoque;

            /// <summary>
            /// The five balance amounts are plain stored decimals with no sign or range checks, so
            /// negative values are kept as given.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _SaldoAnterior;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _Entradas;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _OutrasSaidas;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _Consumo;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _SaldoAtual;

            /// <summary>
            /// The two percentage fields accept any decimal. No check here ties them to a range or
            /// makes the pair add up to any total.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _PercentagemMilhoSeco;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _PercentagemMilhoUmido;

            /// <summary>
            /// These per-row estimates are separate from the outer object's fields of the same
            /// name. This code never sums rows into the outer totals or splits the totals across
            /// rows.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _EstimativaDeConsumoMilhoSeco;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            private decimal _EstimativaDeConsumoMilhoUmido;

            public int IdItemDeEstoque
            {
                get
                {
                    return this._IdItemDeEstoque;
                }
                set
                {
                    if (this._IdItemDeEstoque != value)
                    {
                        this._IdItemDeEstoque = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdItemDeEstoque"));
                    }
                }
            }

            /// <summary>
            /// This is the same ordinal, case-sensitive comparison used for the outer object's
            /// names.
            /// </summary>
            public string NomeDoItemDeEstoque
            {
                get
                {
                    return this._NomeDoItemDeEstoque;
                }
                set
                {
                    if (!string.Equals(this._NomeDoItemDeEstoque, value, global::System.StringComparison.Ordinal))
                    {
                        this._NomeDoItemDeEstoque = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("NomeDoItemDeEstoque"));
                    }
                }
            }

            public int IdUnidadeDeMedida
            {
                get
                {
                    return this._IdUnidadeDeMedida;
                }
                set
                {
                    if (this._IdUnidadeDeMedida != value)
                    {
                        this._IdUnidadeDeMedida = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdUnidadeDeMedida"));
                    }
                }
            }

            public int IdGrupoDeEstoque
            {
                get
                {
                    return this._IdGrupoDeEstoque;
                }
                set
                {
                    if (this._IdGrupoDeEstoque != value)
                    {
                        this._IdGrupoDeEstoque = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("IdGrupoDeEstoque"));
                    }
                }
            }

            /// <summary>
            /// The decimal setters in Item share the outer class's rule: values equal in number but
            /// different in scale, such as 10.0m and 10.00m, raise no event.
            /// </summary>
            public decimal SaldoAnterior
            {
                get
                {
                    return this._SaldoAnterior;
                }
                set
                {
                    if (!decimal.Equals(this._SaldoAnterior, value))
                    {
                        this._SaldoAnterior = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("SaldoAnterior"));
                    }
                }
            }

            public decimal Entradas
            {
                get
                {
                    return this._Entradas;
                }
                set
                {
                    if (!decimal.Equals(this._Entradas, value))
                    {
                        this._Entradas = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Entradas"));
                    }
                }
            }

            public decimal OutrasSaidas
            {
                get
                {
                    return this._OutrasSaidas;
                }
                set
                {
                    if (!decimal.Equals(this._OutrasSaidas, value))
                    {
                        this._OutrasSaidas = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("OutrasSaidas"));
                    }
                }
            }

            public decimal Consumo
            {
                get
                {
                    return this._Consumo;
                }
                set
                {
                    if (!decimal.Equals(this._Consumo, value))
                    {
                        this._Consumo = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("Consumo"));
                    }
                }
            }

            public decimal SaldoAtual
            {
                get
                {
                    return this._SaldoAtual;
                }
                set
                {
                    if (!decimal.Equals(this._SaldoAtual, value))
                    {
                        this._SaldoAtual = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("SaldoAtual"));
                    }
                }
            }

            public decimal PercentagemMilhoSeco
            {
                get
                {
                    return this._PercentagemMilhoSeco;
                }
                set
                {
                    if (!decimal.Equals(this._PercentagemMilhoSeco, value))
                    {
                        this._PercentagemMilhoSeco = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("PercentagemMilhoSeco"));
                    }
                }
            }

            public decimal PercentagemMilhoUmido
            {
                get
                {
                    return this._PercentagemMilhoUmido;
                }
                set
                {
                    if (!decimal.Equals(this._PercentagemMilhoUmido, value))
                    {
                        this._PercentagemMilhoUmido = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("PercentagemMilhoUmido"));
                    }
                }
            }

            public decimal EstimativaDeConsumoMilhoSeco
            {
                get
                {
                    return this._EstimativaDeConsumoMilhoSeco;
                }
                set
                {
                    if (!decimal.Equals(this._EstimativaDeConsumoMilhoSeco, value))
                    {
                        this._EstimativaDeConsumoMilhoSeco = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("EstimativaDeConsumoMilhoSeco"));
                    }
                }
            }

            public decimal EstimativaDeConsumoMilhoUmido
            {
                get
                {
                    return this._EstimativaDeConsumoMilhoUmido;
                }
                set
                {
                    if (!decimal.Equals(this._EstimativaDeConsumoMilhoUmido, value))
                    {
                        this._EstimativaDeConsumoMilhoUmido = value;
                        this.PropertyChangedIndirect(new global::System.ComponentModel.PropertyChangedEventArgs("EstimativaDeConsumoMilhoUmido"));
                    }
                }
            }

            /// <summary>
            /// This event is separate from the outer object's PropertyChanged and is likewise left
            /// out of serialization through NonSerialized.
            /// </summary>
            [field: global::System.NonSerialized]
            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Works like the outer helper, with the same local delegate copy, but raises events
            /// only on this Item's own PropertyChanged.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected void PropertyChangedIndirect(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
            {
                global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if (propertyChanged != null)
                {
                    propertyChanged(this, eventArgs);
                }
            }
        }
    }
}
