/*
 * Holds one ExportacaoEFD row for LINQ to SQL as private fields behind mapped public properties.
 * Every setter stores a value and calls SendPropertyChanged only when the value differs from the
 * current one. It uses != for the value types and object.Equals for strings and the byte array.
 * LINQ to SQL has no Storage field named, so it goes through these same setters when it loads
 * rows. The database fills Id and TimeStamp, which override base members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ExportacaoEFD table: one digital tax bookkeeping (EFD) file of a company's state registration for a period.
    /// </summary>
    [Table(Name = "ExportacaoEFD")]
    public class ExportacaoEFDEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden in the debugger, so inspection shows the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeRealizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoFinalidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivo;

        /// <summary>
        /// The key is generated by the database on insert and written back through this setter,
        /// replacing the initial 0.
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
        /// LINQ to SQL uses this version column for optimistic concurrency. An update whose
        /// original TimeStamp no longer matches the row is reported as a change conflict.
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
                // The arrays are compared by reference, not by bytes, so assigning an equal copy
                // still notifies.
                if (!object.Equals(this._timeStamp, value))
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
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                // An int member cannot hold NULL, so a new instance reads 0 here until this
                // property is set.
                if (this._idInscricaoEstadual != value)
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        [Column]
        public System.DateTime DataDeRealizacao
        {
            get
            {
                return this._dataDeRealizacao;
            }
            set
            {
                // DateTime != looks only at ticks, so a value differing solely in Kind leaves the
                // field and its Kind unchanged.
                if (this._dataDeRealizacao != value)
                {
                    this._dataDeRealizacao = value;
                    this.SendPropertyChanged("DataDeRealizacao");
                }
            }
        }

        [Column]
        public System.DateTime DataInicial
        {
            get
            {
                return this._dataInicial;
            }
            set
            {
                if (this._dataInicial != value)
                {
                    this._dataInicial = value;
                    this.SendPropertyChanged("DataInicial");
                }
            }
        }

        [Column]
        public System.DateTime DataFinal
        {
            get
            {
                return this._dataFinal;
            }
            set
            {
                if (this._dataFinal != value)
                {
                    this._dataFinal = value;
                    this.SendPropertyChanged("DataFinal");
                }
            }
        }

        [Column]
        public string CodigoFinalidade
        {
            get
            {
                return this._codigoFinalidade;
            }
            set
            {
                // object.Equals compares strings by content and treats two nulls as equal.
                // Assigning null over null is silent.
                if (!object.Equals(this._codigoFinalidade, value))
                {
                    this._codigoFinalidade = value;
                    this.SendPropertyChanged("CodigoFinalidade");
                }
            }
        }

        [Column]
        public string Arquivo
        {
            get
            {
                return this._arquivo;
            }
            set
            {
                // Arquivo uses the same content comparison as the other string setters.
                if (!object.Equals(this._arquivo, value))
                {
                    this._arquivo = value;
                    this.SendPropertyChanged("Arquivo");
                }
            }
        }
    }
}
