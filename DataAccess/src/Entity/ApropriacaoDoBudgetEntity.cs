/*
 * Carries one ApropriacaoDoBudget row for LINQ to SQL through its properties. Each property stores
 * a differing value before calling SendPropertyChanged with the property name. Origem is text and
 * IdOrigem is an int, and no Association is declared for them, so nothing here checks that the
 * pair points at an existing row.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ApropriacaoDoBudget table: how the value of one document (Origem, IdOrigem) is allocated to budget accounts. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ApropriacaoDoBudget")]
    public class ApropriacaoDoBudgetEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database fills this in after SubmitChanges; it is 0 on an unsaved entity.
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
        /// This version column alone decides update conflicts for the row. Under the object.Equals
        /// test below, a different array instance is always a change.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                // String equality is ordinal and case-sensitive: changing Origem between two
                // casings of the same word is a change and is stored.
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public int IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // A non-nullable int, so it is 0 when never set; 0 is stored and saved like any
                // other value.
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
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
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Any decimal is accepted, negative included. 1.5 and 1.50 compare equal, so
                // moving between them is not stored.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
