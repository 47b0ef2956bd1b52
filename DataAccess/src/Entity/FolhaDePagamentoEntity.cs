/*
 * Holds one FolhaDePagamento row as a LINQ to SQL entity. It has a generated key, a row version,
 * required ids, dates, text, flags and a decimal total, plus two optional ids. Every setter
 * follows the same path: it compares the new value with the private field, stores it, and then
 * calls the inherited SendPropertyChanged with the property name. Because the field is assigned
 * before the call, any handler reading the property already sees the new value. Id and TimeStamp
 * override BasicEntity members, so shared base-type code reaches this table's key and version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FolhaDePagamento table (a payroll of a company and cost centre for a reference month). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FolhaDePagamento")]
    public class FolhaDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from debugger views. The public properties are the only place
        /// the values show while debugging.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _categoria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _historico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _contemProventos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _matriculaCEI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFuncionario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idImovel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isConferida;

        /// <summary>
        /// IsDbGenerated leaves the key to the database. After SubmitChanges LINQ to SQL copies it
        /// back here, and the setter then fires only if it differs from the current value.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// LINQ to SQL compares this version column on update and delete. If another writer changed
        /// the row in the meantime, the operation fails with a concurrency conflict instead of
        /// overwriting it.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Arrays use reference equality here. A reloaded version with the same bytes but a
                // new array instance is still stored and still notified.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A plain [Column] maps to a column of the same name. As an int, this value can never be
        /// null and starts at zero on a new entity.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdCentroDeCusto
        {
            get
            {
                return this._idCentroDeCusto;
            }
            set
            {
                if (this._idCentroDeCusto != value)
                {
                    this._idCentroDeCusto = value;
                    this.SendPropertyChanged("IdCentroDeCusto");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public string Categoria
        {
            get
            {
                return this._categoria;
            }
            // String != is ordinal and case-sensitive. "abc" to "ABC" counts as a change, and null
            // and "" are distinct values.
            set
            {
                if (this._categoria != value)
                {
                    this._categoria = value;
                    this.SendPropertyChanged("Categoria");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            // DateTime != compares ticks only. A Utc value with the same ticks as the stored Local
            // one is treated as unchanged, so the field keeps the old Kind.
            set
            {
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public System.DateTime DataDeLancamento
        {
            get
            {
                return this._dataDeLancamento;
            }
            set
            {
                if (this._dataDeLancamento != value)
                {
                    this._dataDeLancamento = value;
                    this.SendPropertyChanged("DataDeLancamento");
                }
            }
        }

        [Column]
        public string Historico
        {
            get
            {
                return this._historico;
            }
            set
            {
                if (this._historico != value)
                {
                    this._historico = value;
                    this.SendPropertyChanged("Historico");
                }
            }
        }

        /// <summary>
        /// Being a bool, this column is never null. A new entity starts at false until it is set.
        /// </summary>
        [Column]
        public bool ContemProventos
        {
            get
            {
                return this._contemProventos;
            }
            set
            {
                if (this._contemProventos != value)
                {
                    this._contemProventos = value;
                    this.SendPropertyChanged("ContemProventos");
                }
            }
        }

        [Column]
        public decimal ValorTotalLiquido
        {
            get
            {
                return this._valorTotalLiquido;
            }
            // decimal equality ignores trailing zeros, so 100m and 100.00m compare equal and raise
            // no change.
            set
            {
                if (this._valorTotalLiquido != value)
                {
                    this._valorTotalLiquido = value;
                    this.SendPropertyChanged("ValorTotalLiquido");
                }
            }
        }

        /// <summary>
        /// The string literal passed to SendPropertyChanged is not tied to the property. Renaming
        /// the property without editing the literal would send the old name.
        /// </summary>
        [Column]
        public string MatriculaCEI
        {
            get
            {
                return this._matriculaCEI;
            }
            set
            {
                if (this._matriculaCEI != value)
                {
                    this._matriculaCEI = value;
                    this.SendPropertyChanged("MatriculaCEI");
                }
            }
        }

        /// <summary>
        /// The lifted != on int? treats null and 0 as different. Clearing from 5 to null raises a
        /// change, while null to null raises none.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFuncionario
        {
            get
            {
                return this._idFuncionario;
            }
            set
            {
                if (this._idFuncionario != value)
                {
                    this._idFuncionario = value;
                    this.SendPropertyChanged("IdFuncionario");
                }
            }
        }

        /// <summary>
        /// Like IdFuncionario, this id is optional. Null is stored as-is, with no default
        /// substituted.
        /// </summary>
        [Column]
        public System.Nullable<int> IdImovel
        {
            get
            {
                return this._idImovel;
            }
            set
            {
                if (this._idImovel != value)
                {
                    this._idImovel = value;
                    this.SendPropertyChanged("IdImovel");
                }
            }
        }

        [Column]
        public bool IsConferida
        {
            get
            {
                return this._isConferida;
            }
            // The flag is assigned before the notification. Setting true twice raises only one
            // change.
            set
            {
                if (this._isConferida != value)
                {
                    this._isConferida = value;
                    this.SendPropertyChanged("IsConferida");
                }
            }
        }
    }
}
