/*
 * Maps one row of the ExcecaoFrotas table for LINQ to SQL. The row ties a reading by IdLeitura to
 * an object by name, id and number, and carries a numbered description plus two optional numbers,
 * NumeroDaOS and NumeroDoOrcamento. LINQ to SQL maps each property to a same-named column,
 * generates Id on insert and uses TimeStamp for optimistic concurrency. Because no Storage field
 * is named, both loading and assigning go through the setters, which store the value and call
 * SendPropertyChanged only when it differs.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ExcecaoFrotas table: a fleet-management record a read could not take in, kept until it is dealt with. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ExcecaoFrotas")]
    public class ExcecaoFrotasEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are kept out of debugger views, so the properties are the single
        /// place to inspect each value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLeitura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _objeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idObjeto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDaOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDoOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoObjeto;

        /// <summary>
        /// Generated by the database: the value is written back after insert, so a new instance
        /// reads 0 until it has been submitted.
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
        /// LINQ to SQL matches this version on update and delete. If another writer changed the row
        /// in between, the submit fails with a conflict rather than overwriting that change.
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
                // For arrays, object.Equals compares references, so even a byte-for-byte copy is
                // stored and announced as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdLeitura
        {
            get
            {
                return this._idLeitura;
            }
            set
            {
                // Both sides are plain ints, so the comparison is numeric. Setting the current
                // value, such as 0 on a new instance, raises nothing.
                if (this._idLeitura != value)
                {
                    this._idLeitura = value;
                    this.SendPropertyChanged("IdLeitura");
                }
            }
        }

        [Column]
        public string Objeto
        {
            get
            {
                return this._objeto;
            }
            set
            {
                // String != compares characters, not instances. For example, replacing "A" with a
                // new "A" does nothing, while replacing null with "" raises a change.
                if (this._objeto != value)
                {
                    this._objeto = value;
                    this.SendPropertyChanged("Objeto");
                }
            }
        }

        [Column]
        public int IdObjeto
        {
            get
            {
                return this._idObjeto;
            }
            set
            {
                if (this._idObjeto != value)
                {
                    this._idObjeto = value;
                    this.SendPropertyChanged("IdObjeto");
                }
            }
        }

        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // Numero is a required int column here, so it can never be null and starts at 0 on
                // a new instance.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDaOS
        {
            get
            {
                return this._numeroDaOS;
            }
            set
            {
                // With int?, null and 0 are different values, so changing from null to 0 raises a
                // change, while null to null does not.
                if (this._numeroDaOS != value)
                {
                    this._numeroDaOS = value;
                    this.SendPropertyChanged("NumeroDaOS");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDoOrcamento
        {
            get
            {
                return this._numeroDoOrcamento;
            }
            set
            {
                // Same lifted comparison as NumeroDaOS: a change is raised only when the presence
                // or the value of the number changes.
                if (this._numeroDoOrcamento != value)
                {
                    this._numeroDoOrcamento = value;
                    this.SendPropertyChanged("NumeroDoOrcamento");
                }
            }
        }

        [Column]
        public string NumeroDoObjeto
        {
            get
            {
                return this._numeroDoObjeto;
            }
            set
            {
                // NumeroDoObjeto is text, unlike the int IdObjeto, so the value comparison follows
                // string rules, and a change between null and text counts.
                if (this._numeroDoObjeto != value)
                {
                    this._numeroDoObjeto = value;
                    this.SendPropertyChanged("NumeroDoObjeto");
                }
            }
        }
    }
}
