/*
 * Maps one row of the PesagemDeIngredientesParaRacao table for LINQ to SQL: a TipoDePesagem
 * string, IdBatelada, IdUsuario and DataEHora, together with the Id key and TimeStamp row version
 * that override members of BasicEntity. Each setter changes its backing field and calls
 * SendPropertyChanged only when the incoming value differs, so equal assignments send no
 * notification. Nothing in the setters validates input, so a null TipoDePesagem or a zero
 * IdBatelada is stored as given.
 */
using Domain.entity;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "PesagemDeIngredientesParaRacao")]
    public class PesagemDeIngredientesParaRacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDePesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        
        /// <summary>
        /// The database assigns this key on insert; LINQ to SQL leaves it out of the INSERT and
        /// copies the generated number back afterward, so a new instance reports 0 until saved.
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
        /// Used for optimistic concurrency: updates and deletes include this version in their check
        /// and fail with a change conflict if the stored row has moved on.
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
                if ((global::System.Object.Equals(this._timeStamp, value) == false))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }
        
        [Column]
        public string TipoDePesagem
        {
            get
            {
                return this._tipoDePesagem;
            }
            set
            {
                // Strings compare by content, so the same text in another instance is no change,
                // while switching between null and an empty string is one.
                if ((this._tipoDePesagem != value))
                {
                    this._tipoDePesagem = value;
                    this.SendPropertyChanged("TipoDePesagem");
                }
            }
        }
        
        [Column]
        public int IdBatelada
        {
            get
            {
                return this._idBatelada;
            }
            set
            {
                if ((this._idBatelada != value))
                {
                    this._idBatelada = value;
                    this.SendPropertyChanged("IdBatelada");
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
                if ((this._idUsuario != value))
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }
        
        [Column]
        public System.DateTime DataEHora
        {
            get
            {
                return this._dataEHora;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with the same
                // ticks but a different Kind is treated as unchanged.
                if ((this._dataEHora != value))
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }
    }
}
