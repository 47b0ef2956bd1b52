/*
 * Maps four database tables to C# entity classes through LINQ to SQL attributes, all deriving from
 * Domain.entity.BasicEntity and overriding its Id and TimeStamp. Every mapped property stores into
 * a private field and, only when the new value differs from the stored one, calls the inherited
 * SendPropertyChanged with the matching Constants.PropsName entry. Id is a database-generated
 * primary key and TimeStamp a version column that LINQ to SQL uses to detect concurrent updates.
 * Two classes also expose BOChanged, a PropertyChanged-shaped handler that copies a key value from
 * another object by reflection when that object reports the key changed.
 */
namespace DataAccess.Entity {
    #pragma warning disable 1591

    #region NutrientesDeFertilizante
    /// <summary>
    /// Binds the class to the table named here; the columns below carry no Name, so each maps to a
    /// column spelled exactly like its property, and renaming a property changes which column it
    /// reads and writes.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="NutrientesDeFertilizante")]
    public class NutrientesDeFertilizanteEntity : Domain.entity.BasicEntity
    {

        /// <summary>
        /// Backing field for Id, hidden from the debugger so the property is shown instead; it
        /// stays 0 on a new instance until the database assigns a key.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// Holds the version value; null on a new instance until LINQ to SQL reads it back from the
        /// database after an insert or load.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;

        /// <summary>
        /// First of the decimal backing fields; each starts at 0m, so a new entity whose Perc value
        /// is never set is written with zero rather than left empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percN;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percP;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percK;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCa;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMg;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percS;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percB;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percZn;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percFe;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCu;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMn;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMo;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCo;

        /// <summary>
        /// Kept apart from _percMo; the two back separate properties, so writing one never touches
        /// the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMo1;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percC;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCn;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percNa;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCOT;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percP2O;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percSi;

        /// <summary>
        /// Separate from _percP2O; each feeds its own column through its own property.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percP2O5;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percEHT;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percAh;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percAf;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percCaO;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percK2O;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMa;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percSO4;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percMgO;

        /// <summary>
        /// Last decimal backing field; it follows the same default of 0m as the others.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _percIS;

        /// <summary>
        /// LINQ to SQL lets the database fill this key on insert and then writes it back; with no
        /// Storage named, that write goes through this setter, so a change notice fires once the
        /// row is saved.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Guard so a write of the current value does nothing: setting Id to 7 when it is
                // already 7 neither stores nor notifies, while 7 to 8 does both.
                if ((this._id != value))
                {
                    this._id = value;
                    // The field is assigned before this call, so anything reacting to the notice
                    // reads the new value; the name passed comes from Constants.PropsName, not a
                    // literal.
                    this.SendPropertyChanged(global::Constants.PropsName.Id);
                }
            }
        }

        /// <summary>
        /// Marked as the version column, so LINQ to SQL adds it to the WHERE clause of updates and
        /// deletes and raises a change conflict when the stored value no longer matches this one.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Arrays are compared by reference here, so a fresh array with the same bytes
                // still counts as a change and notifies, while editing the current array in place
                // goes unnoticed.
                if ((this._timeStamp != value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged(global::Constants.PropsName.TimeStamp);
                }
            }
        }

        /// <summary>
        /// Plain int column that BOChanged below can overwrite with a value read from another
        /// object.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if ((this._idItemDeEstoque != value))
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IdItemDeEstoque);
                }
            }
        }

        /// <summary>
        /// Every Perc property from here on repeats one pattern: a decimal column named after the
        /// property, a value guard, then a notice under its own PropsName constant.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercN
        {
            get
            {
                return this._percN;
            }
            set
            {
                // Decimal comparison is by value, not scale: with 1.0m stored, assigning 1.00m is
                // equal, so nothing is stored or announced and the field keeps the scale of 1.0.
                if ((this._percN != value))
                {
                    this._percN = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercN);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercP
        {
            get
            {
                return this._percP;
            }
            set
            {
                if ((this._percP != value))
                {
                    this._percP = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercP);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercK
        {
            get
            {
                return this._percK;
            }
            set
            {
                if ((this._percK != value))
                {
                    this._percK = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercK);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCa
        {
            get
            {
                return this._percCa;
            }
            set
            {
                if ((this._percCa != value))
                {
                    this._percCa = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCa);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMg
        {
            get
            {
                return this._percMg;
            }
            set
            {
                if ((this._percMg != value))
                {
                    this._percMg = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMg);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercS
        {
            get
            {
                return this._percS;
            }
            set
            {
                if ((this._percS != value))
                {
                    this._percS = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercS);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercB
        {
            get
            {
                return this._percB;
            }
            set
            {
                if ((this._percB != value))
                {
                    this._percB = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercB);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercZn
        {
            get
            {
                return this._percZn;
            }
            set
            {
                if ((this._percZn != value))
                {
                    this._percZn = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercZn);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercFe
        {
            get
            {
                return this._percFe;
            }
            set
            {
                if ((this._percFe != value))
                {
                    this._percFe = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercFe);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCu
        {
            get
            {
                return this._percCu;
            }
            set
            {
                if ((this._percCu != value))
                {
                    this._percCu = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCu);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMn
        {
            get
            {
                return this._percMn;
            }
            set
            {
                if ((this._percMn != value))
                {
                    this._percMn = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMn);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMo
        {
            get
            {
                return this._percMo;
            }
            set
            {
                if ((this._percMo != value))
                {
                    this._percMo = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMo);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCo
        {
            get
            {
                return this._percCo;
            }
            set
            {
                if ((this._percCo != value))
                {
                    this._percCo = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCo);
                }
            }
        }

        /// <summary>
        /// Maps to its own PercMo1 column and notifies under PropsName.PercMo1, independent of
        /// PercMo above.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMo1
        {
            get
            {
                return this._percMo1;
            }
            set
            {
                if ((this._percMo1 != value))
                {
                    this._percMo1 = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMo1);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercC
        {
            get
            {
                return this._percC;
            }
            set
            {
                if ((this._percC != value))
                {
                    this._percC = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercC);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCn
        {
            get
            {
                return this._percCn;
            }
            set
            {
                if ((this._percCn != value))
                {
                    this._percCn = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCn);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercNa
        {
            get
            {
                return this._percNa;
            }
            set
            {
                if ((this._percNa != value))
                {
                    this._percNa = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercNa);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCOT
        {
            get
            {
                return this._percCOT;
            }
            set
            {
                if ((this._percCOT != value))
                {
                    this._percCOT = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCOT);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercP2O
        {
            get
            {
                return this._percP2O;
            }
            set
            {
                if ((this._percP2O != value))
                {
                    this._percP2O = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercP2O);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercSi
        {
            get
            {
                return this._percSi;
            }
            set
            {
                if ((this._percSi != value))
                {
                    this._percSi = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercSi);
                }
            }
        }

        /// <summary>
        /// Distinct from PercP2O: its own column, field and PropsName constant.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercP2O5
        {
            get
            {
                return this._percP2O5;
            }
            set
            {
                if ((this._percP2O5 != value))
                {
                    this._percP2O5 = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercP2O5);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercEHT
        {
            get
            {
                return this._percEHT;
            }
            set
            {
                if ((this._percEHT != value))
                {
                    this._percEHT = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercEHT);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercAh
        {
            get
            {
                return this._percAh;
            }
            set
            {
                if ((this._percAh != value))
                {
                    this._percAh = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercAh);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercAf
        {
            get
            {
                return this._percAf;
            }
            set
            {
                if ((this._percAf != value))
                {
                    this._percAf = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercAf);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercCaO
        {
            get
            {
                return this._percCaO;
            }
            set
            {
                if ((this._percCaO != value))
                {
                    this._percCaO = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercCaO);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercK2O
        {
            get
            {
                return this._percK2O;
            }
            set
            {
                if ((this._percK2O != value))
                {
                    this._percK2O = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercK2O);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMa
        {
            get
            {
                return this._percMa;
            }
            set
            {
                if ((this._percMa != value))
                {
                    this._percMa = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMa);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercSO4
        {
            get
            {
                return this._percSO4;
            }
            set
            {
                if ((this._percSO4 != value))
                {
                    this._percSO4 = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercSO4);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercMgO
        {
            get
            {
                return this._percMgO;
            }
            set
            {
                if ((this._percMgO != value))
                {
                    this._percMgO = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercMgO);
                }
            }
        }

        /// <summary>
        /// Last mapped column of this table; no range check is applied, so negative or large
        /// decimals are stored as given.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal PercIS
        {
            get
            {
                return this._percIS;
            }
            set
            {
                if ((this._percIS != value))
                {
                    this._percIS = value;
                    this.SendPropertyChanged(global::Constants.PropsName.PercIS);
                }
            }
        }
        
        #region BOChanged
        /// <summary>
        /// Signature matches PropertyChangedEventHandler, so it can be attached to another object's
        /// PropertyChanged to keep IdItemDeEstoque in step with that object's property of the same
        /// name.
        /// </summary>
        public void BOChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ordinal, case-sensitive match against a literal; any other property name, including
            // a null one, is ignored, and a null e throws here because this test sits outside the
            // try.
            if ((e.PropertyName == "IdItemDeEstoque"))
            {
                // Every failure inside is swallowed and leaves IdItemDeEstoque unchanged: a sender
                // without the property makes GetProperty return null, and a boxed long or a null
                // value fails the int unboxing.
                try {
                    // Reads the sender's IdItemDeEstoque by reflection and assigns it through the
                    // setter: if the sender holds 42 and this entity holds 5, the field becomes 42
                    // and a change notice fires; if both hold 42, nothing happens.
                    this.IdItemDeEstoque = ((int)(sender.GetType().GetProperty("IdItemDeEstoque").GetValue(sender, null)));
                }
                catch {}
            }
        }
        #endregion
    }
    #endregion

    #pragma warning restore 1591
}
namespace DataAccess.Entity {
    #pragma warning disable 1591

    #region PlanoDiarioDeProducaoDeRacoes
    /// <summary>
    /// Maps the PlanoDiarioDeProducaoDeRacoes table; it has no BOChanged, so its values change only
    /// through its own setters or LINQ to SQL loads.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="PlanoDiarioDeProducaoDeRacoes")]
    public class PlanoDiarioDeProducaoDeRacoesEntity : Domain.entity.BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// Plain int column; no lookup or validation of the value happens in this class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idWorkflow;

        /// <summary>
        /// Defaults to DateTime.MinValue on a new instance until set or loaded.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.DateTime _dataDeProducao;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        /// <summary>
        /// Same database-generated key handling as the first class: LINQ to SQL assigns it on
        /// insert through this setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this._id != value))
                {
                    this._id = value;
                    this.SendPropertyChanged(global::Constants.PropsName.Id);
                }
            }
        }

        /// <summary>
        /// Stores whatever int it receives; the guard below only suppresses repeated writes of the
        /// same value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdWorkflow
        {
            get
            {
                return this._idWorkflow;
            }
            set
            {
                if ((this._idWorkflow != value))
                {
                    this._idWorkflow = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IdWorkflow);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public global::System.DateTime DataDeProducao
        {
            get
            {
                return this._dataDeProducao;
            }
            set
            {
                // DateTime inequality compares ticks only, ignoring Kind: assigning a value with
                // the same ticks but a different Kind is treated as unchanged, so the old Kind is
                // kept and no notice fires.
                if ((this._dataDeProducao != value))
                {
                    this._dataDeProducao = value;
                    this.SendPropertyChanged(global::Constants.PropsName.DataDeProducao);
                }
            }
        }

        /// <summary>
        /// Version column for this table, checked by LINQ to SQL on update and delete as in the
        /// first class.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison again: only a different array instance triggers the store
                // and notice.
                if ((this._timeStamp != value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged(global::Constants.PropsName.TimeStamp);
                }
            }
        }
    }
    #endregion

    #pragma warning restore 1591
}
namespace DataAccess.Entity {
    #pragma warning disable 1591

    #region ItemDePlanoDiarioDeProducaoDeRacoes
    /// <summary>
    /// Maps ItemDePlanoDiarioDeProducaoDeRacoes; its IdPlano can be kept in step with another
    /// object through BOChanged below.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="ItemDePlanoDiarioDeProducaoDeRacoes")]
    public class ItemDePlanoDiarioDeProducaoDeRacoesEntity : Domain.entity.BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// Backing field for IdPlano, the value BOChanged overwrites.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idPlano;

        /// <summary>
        /// Int column stored as given; nothing here orders items or checks that Sequencia values
        /// are unique.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _sequencia;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;

        /// <summary>
        /// Nullable, so a row may have no value in this column; the default on a new instance is
        /// null.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Nullable<int> _idItemDePedido;

        /// <summary>
        /// Decimal backing field for the quantity column, 0m until set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _quantidadeAProduzir;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        /// <summary>
        /// Primary key filled by the database on insert, written back through this setter.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this._id != value))
                {
                    this._id = value;
                    this.SendPropertyChanged(global::Constants.PropsName.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdPlano
        {
            get
            {
                return this._idPlano;
            }
            set
            {
                // Same value guard as the other setters; only a different int stores and notifies.
                if ((this._idPlano != value))
                {
                    this._idPlano = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IdPlano);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if ((this._sequencia != value))
                {
                    this._sequencia = value;
                    this.SendPropertyChanged(global::Constants.PropsName.Sequencia);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                // Plain int column here; unlike the first class, no handler in this class
                // overwrites it.
                if ((this._idItemDeEstoque != value))
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IdItemDeEstoque);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public global::System.Nullable<int> IdItemDePedido
        {
            get
            {
                return this._idItemDePedido;
            }
            set
            {
                // Lifted nullable comparison: null against null is equal and does nothing, while
                // null against 3 is unequal, so clearing a stored 3 to null stores and notifies.
                if ((this._idItemDePedido != value))
                {
                    this._idItemDePedido = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IdItemDePedido);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public decimal QuantidadeAProduzir
        {
            get
            {
                return this._quantidadeAProduzir;
            }
            set
            {
                // Decimal compared by value as in the first class; no range check, so zero or
                // negative quantities are accepted.
                if ((this._quantidadeAProduzir != value))
                {
                    this._quantidadeAProduzir = value;
                    this.SendPropertyChanged(global::Constants.PropsName.QuantidadeAProduzir);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison of the version array, as in the other entities.
                if ((this._timeStamp != value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged(global::Constants.PropsName.TimeStamp);
                }
            }
        }
        
        #region BOChanged
        /// <summary>
        /// PropertyChanged-shaped handler that copies the sender's IdPlano into this item when the
        /// sender reports that property changed.
        /// </summary>
        public void BOChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the exact name IdPlano is acted on; all other names are ignored, and a null e
            // throws before the try.
            if ((e.PropertyName == "IdPlano"))
            {
                // Reflection or unboxing failures are swallowed, leaving IdPlano as it was: for
                // example a sender lacking IdPlano, or one whose IdPlano is not a boxed int.
                try {
                    // Assigning through the setter means a sender reporting IdPlano 12 to an item
                    // holding 9 stores 12 and raises this item's own IdPlano notice.
                    this.IdPlano = ((int)(sender.GetType().GetProperty("IdPlano").GetValue(sender, null)));
                }
                catch {}
            }
        }
        #endregion
    }
    #endregion

    #pragma warning restore 1591
}
namespace DataAccess.Entity {
    #pragma warning disable 1591

    #region CategoriaDeRacao
    /// <summary>
    /// Maps the CategoriaDeRacao table, pairing a name with two flags that are stored as smallint
    /// columns.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="CategoriaDeRacao")]
    public class CategoriaDeRacaoEntity : Domain.entity.BasicEntity
    {

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private int _id;

        /// <summary>
        /// Null on a new instance; nothing in this class requires a value before saving.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _nome;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isAtiva;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _isMedicada;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;

        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey=true, IsDbGenerated=true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if ((this._id != value))
                {
                    this._id = value;
                    this.SendPropertyChanged(global::Constants.PropsName.Id);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String inequality compares contents ordinally, so an equal string in a new
                // instance does nothing, while a case difference or null against the empty string
                // counts as a change.
                if ((this._nome != value))
                {
                    this._nome = value;
                    this.SendPropertyChanged(global::Constants.PropsName.Nome);
                }
            }
        }

        /// <summary>
        /// DbType smallint makes LINQ to SQL write this bool to a numeric smallint column rather
        /// than a bit column, converting on every read and write.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType="smallint")]
        public bool IsAtiva
        {
            get
            {
                return this._isAtiva;
            }
            set
            {
                if ((this._isAtiva != value))
                {
                    this._isAtiva = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IsAtiva);
                }
            }
        }

        /// <summary>
        /// Same smallint mapping as IsAtiva; the two flags are independent and nothing here links
        /// them.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(DbType="smallint")]
        public bool IsMedicada
        {
            get
            {
                return this._isMedicada;
            }
            set
            {
                if ((this._isMedicada != value))
                {
                    this._isMedicada = value;
                    this.SendPropertyChanged(global::Constants.PropsName.IsMedicada);
                }
            }
        }

        /// <summary>
        /// Version column for this table; reads back after each save so later updates can be
        /// checked for conflicts.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // A new array instance counts as a change even when its bytes match the stored
                // ones.
                if ((this._timeStamp != value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged(global::Constants.PropsName.TimeStamp);
                }
            }
        }
    }
    #endregion

    #pragma warning restore 1591
}
