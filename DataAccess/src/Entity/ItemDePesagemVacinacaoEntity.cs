/*
 * Maps one row of the ItemDePesagemVacinacao table to an object for LINQ to SQL. It has a
 * database-generated key, a version column, plain int ids for IdPesagemVacinacao and IdAnimal, an
 * optional IdLocalDeDestino, a decimal Peso and a string NomeDoTouro. Each setter stores the value
 * and calls the inherited SendPropertyChanged with the property's name only when the value
 * differs, so repeating an assignment is silent.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDePesagemVacinacao table: one animal weighed in a weighing/vaccination, with its weight and the place it goes to. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDePesagemVacinacao")]
    public class ItemDePesagemVacinacaoEntity : BasicEntity
    {
        /// <summary>
        /// The fields start at their defaults (0, 0m or null) and are hidden from the debugger's
        /// windows, leaving only the properties visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPesagemVacinacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnimal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _peso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoTouro;

        /// <summary>
        /// The database assigns this key on insert, and LINQ to SQL writes it back through the
        /// setter. Until then a new instance reports 0.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // The arrays are compared by reference: a fresh array with the same bytes still
                // raises "TimeStamp".
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdPesagemVacinacao
        {
            get
            {
                return this._idPesagemVacinacao;
            }
            set
            {
                if (this._idPesagemVacinacao != value)
                {
                    this._idPesagemVacinacao = value;
                    this.SendPropertyChanged("IdPesagemVacinacao");
                }
            }
        }

        /// <summary>
        /// IdAnimal is a non-nullable int, so an unset value reads 0 rather than null, and
        /// assigning 0 to a new instance raises nothing.
        /// </summary>
        [Column]
        public int IdAnimal
        {
            get
            {
                return this._idAnimal;
            }
            set
            {
                if (this._idAnimal != value)
                {
                    this._idAnimal = value;
                    this.SendPropertyChanged("IdAnimal");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLocalDeDestino
        {
            get
            {
                return this._idLocalDeDestino;
            }
            set
            {
                // The lifted comparison treats null to null as no change, while 4 to null raises
                // "IdLocalDeDestino".
                if (this._idLocalDeDestino != value)
                {
                    this._idLocalDeDestino = value;
                    this.SendPropertyChanged("IdLocalDeDestino");
                }
            }
        }

        [Column]
        public decimal Peso
        {
            get
            {
                return this._peso;
            }
            set
            {
                // Decimal comparison goes by value: with 72.0m stored, assigning 72m raises
                // nothing and the field keeps 72.0m.
                if (this._peso != value)
                {
                    this._peso = value;
                    this.SendPropertyChanged("Peso");
                }
            }
        }

        [Column]
        public string NomeDoTouro
        {
            get
            {
                return this._nomeDoTouro;
            }
            set
            {
                // The string != compares content ordinally and case-sensitively, so "A" to "a"
                // raises the change. null to "" also raises it because the two differ.
                if (this._nomeDoTouro != value)
                {
                    this._nomeDoTouro = value;
                    this.SendPropertyChanged("NomeDoTouro");
                }
            }
        }
    }
}
