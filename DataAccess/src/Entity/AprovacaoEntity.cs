/*
 * Maps one row of the Aprovacao table for LINQ to SQL. Each public property tagged with Column is
 * bound to the database column of the same name, and the private fields behind them are hidden
 * from debugger windows. Every setter stores the value and calls SendPropertyChanged with the
 * property's name only when the new value differs from the stored one, so assigning an equal value
 * sends nothing. Id and TimeStamp override members of BasicEntity, and IdOrigem,
 * IdUsuarioAvaliador and DataDaAvaliacao are the only columns that can hold null.
 */
using Domain.entity;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "Aprovacao")]
    public class AprovacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuarioSolicitante;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaSolicitacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoDaOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dados;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoDaSituacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _idUsuarioAvaliador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> _dataDaAvaliacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _justificativa;

        /// <summary>
        /// Marked as an identity key generated by the database, so an inserted row gets its Id from
        /// the database after submission rather than from the value set here; until then an unsaved
        /// instance keeps the int default of 0.
        /// </summary>
        [Column(IsPrimaryKey=true, IsDbGenerated=true)]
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
                    this.SendPropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// IsVersion makes LINQ to SQL compare this value with the stored row version when updating
        /// or deleting, so a row changed elsewhere since it was read causes a change conflict
        /// instead of being overwritten; the value is refreshed from the database after each
        /// successful write.
        /// </summary>
        [Column(IsVersion=true)]
        public override byte[] TimeStamp
        {
            get 
            {
                return this._timeStamp;
            }
            set 
            {
                // Object.Equals on two arrays compares references, not contents, so assigning a
                // new array holding the same bytes still counts as a change and sends a
                // notification.
                if ((global::System.Object.Equals(this._timeStamp, value) == false))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if ((this._idEmpresa != value))
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdUsuarioSolicitante
        {
            get
            {
                return this._idUsuarioSolicitante;
            }
            set
            {
                if ((this._idUsuarioSolicitante != value))
                {
                    this._idUsuarioSolicitante = value;
                    this.SendPropertyChanged("IdUsuarioSolicitante");
                }
            }
        }

        [Column]
        public System.DateTime DataDaSolicitacao
        {
            get
            {
                return this._dataDaSolicitacao;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value that differs solely in Kind
                // (Local versus Utc with the same ticks) is treated as unchanged and is not
                // stored.
                if ((this._dataDaSolicitacao != value))
                {
                    this._dataDaSolicitacao = value;
                    this.SendPropertyChanged("DataDaSolicitacao");
                }
            }
        }

        [Column]
        public int CodigoDaOperacao
        {
            get
            {
                return this._codigoDaOperacao;
            }
            set
            {
                if ((this._codigoDaOperacao != value))
                {
                    this._codigoDaOperacao = value;
                    this.SendPropertyChanged("CodigoDaOperacao");
                }
            }
        }

        [Column]
        public Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null against null is equal and sends
                // nothing, while null against 5 or 5 against null counts as a change.
                if ((this._idOrigem != value))
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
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
                // String != compares contents, so setting a different string instance with the
                // same text is ignored; null and an empty string are distinct values here.
                if ((this._dados != value))
                {
                    this._dados = value;
                    this.SendPropertyChanged("Dados");
                }
            }
        }

        /// <summary>
        /// The column is declared as smallint, so it holds 16-bit values from -32768 to 32767 even
        /// though the property is an int.
        /// </summary>
        [Column(DbType = "smallint")]
        public int CodigoDaSituacao
        {
            get
            {
                return this._codigoDaSituacao;
            }
            set
            {
                if ((this._codigoDaSituacao != value))
                {
                    this._codigoDaSituacao = value;
                    this.SendPropertyChanged("CodigoDaSituacao");
                }
            }
        }

        [Column]
        public Nullable<int> IdUsuarioAvaliador
        {
            get
            {
                return this._idUsuarioAvaliador;
            }
            set
            {
                if ((this._idUsuarioAvaliador != value))
                {
                    this._idUsuarioAvaliador = value;
                    this.SendPropertyChanged("IdUsuarioAvaliador");
                }
            }
        }

        [Column]
        public Nullable<System.DateTime> DataDaAvaliacao
        {
            get
            {
                return this._dataDaAvaliacao;
            }
            set
            {
                if ((this._dataDaAvaliacao != value))
                {
                    this._dataDaAvaliacao = value;
                    this.SendPropertyChanged("DataDaAvaliacao");
                }
            }
        }

        [Column]
        public string Justificativa
        {
            get
            {
                return this._justificativa;
            }
            set
            {
                if ((this._justificativa != value))
                {
                    this._justificativa = value;
                    this.SendPropertyChanged("Justificativa");
                }
            }
        }
    }
}
