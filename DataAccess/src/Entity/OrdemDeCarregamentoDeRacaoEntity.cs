/*
 * Holds one OrdemDeCarregamentoDeRacao row for LINQ to SQL, with a database-generated Id and a
 * TimeStamp version column checked on update and delete. Each property keeps a hidden field and a
 * setter that writes it and calls SendPropertyChanged with its own name only when != reports a
 * difference. DataDeEmissao and IdUsuarioDeEmissao are non-nullable. The DeEmbarque and DeEntrega
 * pairs and IdPesagem are nullable, so a row can be saved before they are filled. The setters
 * enforce no order between these stages and do not require a date and its user id to be set
 * together.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeCarregamentoDeRacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeCarregamentoDeRacao")]
    public class OrdemDeCarregamentoDeRacaoEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from the debugger, so only the properties show. No Column names
        /// a Storage field, so LINQ to SQL loads rows through the setters. Until a value is set or
        /// loaded, the int fields hold 0, DataDeEmissao holds DateTime.MinValue, and the nullable
        /// and string fields hold null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idGranja;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuarioDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeEmbarque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioDeEmbarque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMotorista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaDoVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagem;

        /// <summary>
        /// The database assigns the key on insert. LINQ to SQL writes it back through this setter
        /// after SubmitChanges, so a new entity reads 0 until then.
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
        /// IsVersion makes LINQ to SQL compare this value when it updates or deletes the row. If
        /// another writer changed the row after it was loaded, SubmitChanges raises a
        /// ChangeConflictException rather than silently overwriting.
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
                // object.Equals compares arrays by reference. A new array with identical bytes
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdGranja
        {
            get
            {
                return this._idGranja;
            }
            set
            {
                // The column is non-nullable, so a database NULL here would fail to load into an
                // int. An unset value reads as 0 rather than as absent.
                if (this._idGranja != value)
                {
                    this._idGranja = value;
                    this.SendPropertyChanged("IdGranja");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime != compares ticks only. Two values with the same ticks but a different
                // Kind count as equal, and the stored Kind is kept.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public int IdUsuarioDeEmissao
        {
            get
            {
                return this._idUsuarioDeEmissao;
            }
            set
            {
                if (this._idUsuarioDeEmissao != value)
                {
                    this._idUsuarioDeEmissao = value;
                    this.SendPropertyChanged("IdUsuarioDeEmissao");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeEmbarque
        {
            get
            {
                return this._dataDeEmbarque;
            }
            set
            {
                // This uses lifted != on Nullable<DateTime>. Two nulls are equal, null against any
                // date differs, and two dates compare by ticks. Clearing a set date back to null
                // therefore raises a change.
                if (this._dataDeEmbarque != value)
                {
                    this._dataDeEmbarque = value;
                    this.SendPropertyChanged("DataDeEmbarque");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUsuarioDeEmbarque
        {
            get
            {
                return this._idUsuarioDeEmbarque;
            }
            set
            {
                // This id is set independently of DataDeEmbarque, so a date without a user id, or
                // the reverse, is stored as is.
                if (this._idUsuarioDeEmbarque != value)
                {
                    this._idUsuarioDeEmbarque = value;
                    this.SendPropertyChanged("IdUsuarioDeEmbarque");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeEntrega
        {
            get
            {
                return this._dataDeEntrega;
            }
            set
            {
                if (this._dataDeEntrega != value)
                {
                    this._dataDeEntrega = value;
                    this.SendPropertyChanged("DataDeEntrega");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUsuarioDeEntrega
        {
            get
            {
                return this._idUsuarioDeEntrega;
            }
            set
            {
                // The same lifted comparison applies. Assigning 0 over null is a change, because
                // null differs from every value, 0 included.
                if (this._idUsuarioDeEntrega != value)
                {
                    this._idUsuarioDeEntrega = value;
                    this.SendPropertyChanged("IdUsuarioDeEntrega");
                }
            }
        }

        [Column]
        public string NomeDoMotorista
        {
            get
            {
                return this._nomeDoMotorista;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, and no trimming happens here. A
                // value that differs only in letter case or in trailing spaces counts as a change.
                if (this._nomeDoMotorista != value)
                {
                    this._nomeDoMotorista = value;
                    this.SendPropertyChanged("NomeDoMotorista");
                }
            }
        }

        [Column]
        public string PlacaDoVeiculo
        {
            get
            {
                return this._placaDoVeiculo;
            }
            set
            {
                // The text is stored exactly as written, with no format or case check. Values that
                // differ only in case are different values.
                if (this._placaDoVeiculo != value)
                {
                    this._placaDoVeiculo = value;
                    this.SendPropertyChanged("PlacaDoVeiculo");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                // IdPesagem is nullable and independent of every other property. Setting or
                // clearing it touches no other field.
                if (this._idPesagem != value)
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }
    }
}
