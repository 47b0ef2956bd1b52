/*
 * Maps one row of the ConferenciaDePesagemDeIngredientesParaRacao table for LINQ to SQL, holding
 * IdBatelada, IdUsuario, DataEHora and two decimal kilogram values alongside the Id key and
 * TimeStamp row version that override members of BasicEntity. Each setter writes its backing field
 * and calls SendPropertyChanged only when the value actually changes. LINQ to SQL goes through
 * these same setters when it loads a row, because no Storage field is named on the Column
 * attributes. The setters check no range, so any decimal, including a negative one, is accepted.
 */
using Domain.entity;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "ConferenciaDePesagemDeIngredientesParaRacao")]
    public class ConferenciaDePesagemDeIngredientesParaRacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataEHora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _conferenciaMedicamentosKg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _conferenciaMicroKg;
        
        /// <summary>
        /// With IsDbGenerated the key is left out of the INSERT and read back once the row is
        /// saved, so code that needs the new Id must read it after submitting changes.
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
        /// Row version checked on update and delete; if the stored version no longer matches, the
        /// write fails with a change conflict rather than overwriting the newer row.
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
                // Reference comparison on arrays: a fresh copy of the same version bytes still
                // triggers a notification.
                if ((global::System.Object.Equals(this._timeStamp, value) == false))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                if ((this._dataEHora != value))
                {
                    this._dataEHora = value;
                    this.SendPropertyChanged("DataEHora");
                }
            }
        }
        
        [Column]
        public decimal ConferenciaMedicamentosKg
        {
            get
            {
                return this._conferenciaMedicamentosKg;
            }
            set
            {
                // Decimal equality ignores scale, so changing 1.5m to 1.50m is treated as no
                // change and neither the field nor the notification is updated.
                if ((this._conferenciaMedicamentosKg != value))
                {
                    this._conferenciaMedicamentosKg = value;
                    this.SendPropertyChanged("ConferenciaMedicamentosKg");
                }
            }
        }
        
        [Column]
        public decimal ConferenciaMicroKg
        {
            get
            {
                return this._conferenciaMicroKg;
            }
            set
            {
                if ((this._conferenciaMicroKg != value))
                {
                    this._conferenciaMicroKg = value;
                    this.SendPropertyChanged("ConferenciaMicroKg");
                }
            }
        }
    }
}
