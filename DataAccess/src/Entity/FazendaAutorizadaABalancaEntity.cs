/*
 * Maps one row of the FazendaAutorizadaABalanca table for LINQ to SQL, pairing an IdBalanca with
 * an IdFazenda under its own generated Id and TimeStamp row version. Setters store and notify
 * through SendPropertyChanged only when the value changes. BOChanged, attachable as a
 * PropertyChanged handler, copies the sender's IdBalanca into this entity when the event names
 * that property.
 */
using Domain.entity;
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "FazendaAutorizadaABalanca")]
    public class FazendaAutorizadaABalancaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBalanca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFazenda;
        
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
        public int IdBalanca
        {
            get
            {
                return this._idBalanca;
            }
            set
            {
                if ((this._idBalanca != value))
                {
                    this._idBalanca = value;
                    this.SendPropertyChanged("IdBalanca");
                }
            }
        }
        
        [Column]
        public int IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if ((this._idFazenda != value))
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }

        /// <summary>
        /// Only a PropertyName of exactly "IdBalanca" is acted on; the sender's property of that
        /// name is read by reflection, so the sender can be any type exposing it.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IdBalanca")
            {
                // A null sender, a missing property or a null value ends in NullReferenceException
                // and a non-int value in InvalidCastException; each is caught and discarded,
                // leaving IdBalanca as it was.
                try
                {
                    this.IdBalanca = (int)sender.GetType().GetProperty("IdBalanca").GetValue(sender, null);
                }
                catch
                {
                }
            }
        }
    }
}
