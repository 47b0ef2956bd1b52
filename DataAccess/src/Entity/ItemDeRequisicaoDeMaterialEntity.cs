/*
 * Maps one row of the ItemDeRequisicaoDeMaterial table to an object for LINQ to SQL. It has a
 * database-generated key, a version column, plain int ids for the requisition, stock item and unit
 * of measure, decimal Quantidade and LeituraHorimetro, text Destino and Especialidade, and
 * nullable ids for IdLote, IdItemDeImobilizado and IdContaDebito. Each setter stores the value and
 * calls the inherited SendPropertyChanged with the property's own name only when it differs.
 * Repeated assignments of an equal value are therefore silent.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeRequisicaoDeMaterial table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeRequisicaoDeMaterial")]
    public class ItemDeRequisicaoDeMaterialEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger windows. New instances start with 0 ids, 0m
        /// decimals and null strings, arrays and nullable ids.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// The field holds null on a new instance until a version value is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idRequisicaoDeMaterial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _destino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _leituraHorimetro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especialidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebito;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back through this
        /// setter. A new instance reports 0 until then.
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
        /// IsVersion marks the column LINQ to SQL checks on update and delete to detect concurrent
        /// changes to the row.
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
                // The arrays are compared by reference, so a different array holding the same
                // bytes still raises "TimeStamp".
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// The plain int reads 0 when unset. Example: assigning 0 to a new instance raises nothing,
        /// and assigning 21 raises "IdRequisicaoDeMaterial" once.
        /// </summary>
        [Column]
        public int IdRequisicaoDeMaterial
        {
            get
            {
                return this._idRequisicaoDeMaterial;
            }
            set
            {
                if (this._idRequisicaoDeMaterial != value)
                {
                    this._idRequisicaoDeMaterial = value;
                    this.SendPropertyChanged("IdRequisicaoDeMaterial");
                }
            }
        }

        /// <summary>
        /// IdItemDeEstoque is a non-nullable int here, so a row always carries a number for it. The
        /// IdLote beside it may be null.
        /// </summary>
        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                // The lifted != treats null to null as equal, while 6 to null or null to 6 raises
                // "IdLote".
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        [Column]
        public int IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal comparison ignores scale: 1.50m to 1.5m raises nothing and the field
                // keeps 1.50m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string Destino
        {
            get
            {
                return this._destino;
            }
            set
            {
                // The string comparison is ordinal and case-sensitive: "a" to "A" raises
                // "Destino", and null to "" does too.
                if (this._destino != value)
                {
                    this._destino = value;
                    this.SendPropertyChanged("Destino");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        /// <summary>
        /// LeituraHorimetro is a non-nullable decimal, so an unset reading and a reading of zero
        /// both hold 0m and cannot be told apart.
        /// </summary>
        [Column]
        public decimal LeituraHorimetro
        {
            get
            {
                return this._leituraHorimetro;
            }
            set
            {
                // With 0m in a fresh field, assigning 0m raises nothing, while 1250.5m raises
                // "LeituraHorimetro" once.
                if (this._leituraHorimetro != value)
                {
                    this._leituraHorimetro = value;
                    this.SendPropertyChanged("LeituraHorimetro");
                }
            }
        }

        /// <summary>
        /// With no Storage named, loading a row also sets Especialidade through this setter,
        /// raising the change whenever the loaded text differs from null.
        /// </summary>
        [Column]
        public string Especialidade
        {
            get
            {
                return this._especialidade;
            }
            set
            {
                if (this._especialidade != value)
                {
                    this._especialidade = value;
                    this.SendPropertyChanged("Especialidade");
                }
            }
        }

        /// <summary>
        /// Assigning null to a new instance raises nothing, since the field already holds null.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebito
        {
            get
            {
                return this._idContaDebito;
            }
            set
            {
                // The field is written before SendPropertyChanged is called, so the new value is
                // already readable when "IdContaDebito" is raised.
                if (this._idContaDebito != value)
                {
                    this._idContaDebito = value;
                    this.SendPropertyChanged("IdContaDebito");
                }
            }
        }
    }
}
