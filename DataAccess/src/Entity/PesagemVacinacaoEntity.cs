/*
 * LINQ to SQL row class whose only fields are a date, a required IdLocalDePecuaria and an optional
 * IdLocalDeArmazenagem, plus the database key and version stamp. Nothing here checks that the two
 * location ids refer to existing rows.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PesagemVacinacao table: one weighing/vaccination session of a livestock place, with the storage place its inputs come from. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PesagemVacinacao")]
    public class PesagemVacinacaoEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden from debugger displays and are reached only through the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataRealizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDePecuaria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeArmazenagem;

        /// <summary>
        /// The identity value comes from the database on insert and is copied back afterwards.
        /// Until then, a new object reports 0.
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
        /// This version stamp is matched on update and delete and refreshed after each write.
        /// Because the check compares array references, assigning a new array always raises a
        /// change.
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

        /// <summary>
        /// A non-nullable DateTime starts at DateTime.MinValue, so if DataRealizacao is never set,
        /// that value is what gets inserted.
        /// </summary>
        [Column]
        public System.DateTime DataRealizacao
        {
            get
            {
                return this._dataRealizacao;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind, so re-setting the same instant with
                // a different Kind raises no change and keeps the old Kind.
                if (this._dataRealizacao != value)
                {
                    this._dataRealizacao = value;
                    this.SendPropertyChanged("DataRealizacao");
                }
            }
        }

        [Column]
        public int IdLocalDePecuaria
        {
            get
            {
                return this._idLocalDePecuaria;
            }
            set
            {
                // IdLocalDePecuaria is a required int, so an unset value is inserted as 0, not as
                // NULL.
                if (this._idLocalDePecuaria != value)
                {
                    this._idLocalDePecuaria = value;
                    this.SendPropertyChanged("IdLocalDePecuaria");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                // Unlike IdLocalDePecuaria, this link is nullable. The lifted != makes null to
                // null a no-op, while null to 0 counts as a change.
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }
    }
}
