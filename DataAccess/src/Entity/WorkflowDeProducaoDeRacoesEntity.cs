/*
 * Maps one row of the WorkflowDeProducaoDeRacoes table for LINQ to SQL, carrying only a
 * DataDeProducao besides the generated Id and the TimeStamp row version overridden from
 * BasicEntity; each setter calls SendPropertyChanged only when the value changes.
 */
using Domain.entity;
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    [Table(Name = "WorkflowDeProducaoDeRacoes")]
    public class WorkflowDeProducaoDeRacoesEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeProducao;
        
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
                // Arrays are compared by reference here, so a refreshed version array with
                // identical bytes still replaces the field and notifies.
                if ((global::System.Object.Equals(this._timeStamp, value) == false))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }
        
        [Column]
        public System.DateTime DataDeProducao
        {
            get
            {
                return this._dataDeProducao;
            }
            set
            {
                // Only the ticks are compared, so changing the Kind of DataDeProducao without
                // changing its ticks is not recorded.
                if ((this._dataDeProducao != value))
                {
                    this._dataDeProducao = value;
                    this.SendPropertyChanged("DataDeProducao");
                }
            }
        }
    }
}
