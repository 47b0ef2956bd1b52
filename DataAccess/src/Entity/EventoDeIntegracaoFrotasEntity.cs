/*
 * Holds one row of the EventoDeIntegracaoFrotas table for LINQ to SQL. Each private field backs
 * one mapped property, and the attributes tell the data context which column is the generated key,
 * which is the row version, and which are plain columns named after their properties. No Column
 * attribute names a Storage member, so LINQ to SQL reads and writes every column through the
 * property accessors, and loading a row runs each setter and its SendPropertyChanged call. Id and
 * TimeStamp override members declared in BasicEntity, which lets shared code reach the key and
 * version of any entity.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EventoDeIntegracaoFrotas table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EventoDeIntegracaoFrotas")]
    public class EventoDeIntegracaoFrotasEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so a debugger shows only
        /// the properties, which expose the same values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHoraDaCriacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _classe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDoProcessamento;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL writes it back through this
        /// setter. Until then a new entity reads 0, the int default, and setting 0 raises no
        /// change.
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
        /// As the version column, this value goes into the WHERE clause of updates and deletes to
        /// detect a row changed elsewhere, and LINQ to SQL refreshes it after inserts and updates.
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
                // object.Equals on two arrays compares references, so a new array holding the same
                // bytes still counts as a change and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataEHoraDaCriacao
        {
            get
            {
                return this._dataEHoraDaCriacao;
            }
            set
            {
                // DateTime inequality compares ticks only, so assigning the same instant with a
                // different Kind leaves the field as it is and raises nothing.
                if (this._dataEHoraDaCriacao != value)
                {
                    this._dataEHoraDaCriacao = value;
                    this.SendPropertyChanged("DataEHoraDaCriacao");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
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
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        [Column]
        public string Classe
        {
            get
            {
                return this._classe;
            }
            set
            {
                if (this._classe != value)
                {
                    this._classe = value;
                    this.SendPropertyChanged("Classe");
                }
            }
        }

        [Column]
        public string Dados
        {
            get
            {
                return this._dados;
            }
            set
            {
                if (this._dados != value)
                {
                    this._dados = value;
                    this.SendPropertyChanged("Dados");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataEHoraDoProcessamento
        {
            get
            {
                return this._dataEHoraDoProcessamento;
            }
            set
            {
                // The lifted != treats two nulls as equal and treats null against any date as
                // different, so both clearing a set value and filling a cleared one raise the
                // change.
                if (this._dataEHoraDoProcessamento != value)
                {
                    this._dataEHoraDoProcessamento = value;
                    this.SendPropertyChanged("DataEHoraDoProcessamento");
                }
            }
        }
    }
}
