/*
 * Maps one row of the EtapaDeProducaoDeRacoes table for LINQ to SQL, with IdWorkflow and
 * NumeroDaEtapa always set while DataEHoraRealizacao and IdUsuario may be null. Setters store a
 * new value and call SendPropertyChanged only on a real change. BOChanged lets the entity follow
 * another object: attached as a PropertyChanged handler, it copies that object's IdWorkflow into
 * this entity whenever the change event names IdWorkflow. The copied value then goes through the
 * normal setter, so an equal value sends no notification.
 */
using Domain.entity;
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "EtapaDeProducaoDeRacoes")]
    public class EtapaDeProducaoDeRacoesEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idWorkflow;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaEtapa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<System.DateTime> _dataEHoraRealizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<int> _idUsuario;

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
        public int IdWorkflow
        {
            get
            {
                return this._idWorkflow;
            }
            set
            {
                if ((this._idWorkflow != value))
                {
                    this._idWorkflow = value;
                    this.SendPropertyChanged("IdWorkflow");
                }
            }
        }
        
        [Column]
        public int NumeroDaEtapa
        {
            get
            {
                return this._numeroDaEtapa;
            }
            set
            {
                if ((this._numeroDaEtapa != value))
                {
                    this._numeroDaEtapa = value;
                    this.SendPropertyChanged("NumeroDaEtapa");
                }
            }
        }
        
        [Column]
        public Nullable<System.DateTime> DataEHoraRealizacao
        {
            get
            {
                return this._dataEHoraRealizacao;
            }
            set
            {
                if ((this._dataEHoraRealizacao != value))
                {
                    this._dataEHoraRealizacao = value;
                    this.SendPropertyChanged("DataEHoraRealizacao");
                }
            }
        }
        
        [Column]
        public Nullable<int> IdUsuario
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

        /// <summary>
        /// Matches the PropertyChangedEventHandler signature and ignores every event whose
        /// PropertyName is not exactly "IdWorkflow"; the sender is read by reflection, so any type
        /// with a public IdWorkflow property works, for example a sender whose IdWorkflow is 42
        /// leaves this IdWorkflow at 42 and notifies only if it was something else.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IdWorkflow")
            {
                // Any failure is swallowed and leaves IdWorkflow untouched: a null sender, a
                // missing property or a null value throws NullReferenceException, and a value that
                // is not a boxed int, such as a long, throws InvalidCastException on the unboxing
                // cast.
                try
                {
                    this.IdWorkflow = (int)sender.GetType().GetProperty("IdWorkflow").GetValue(sender, null);
                }
                catch
                {
                }
            }
        }
    }
}
