/*
 * Holds one row of the RegraDeManutencao table for LINQ to SQL, each column behind a property that
 * calls SendPropertyChanged only on a real change. The Column attributes name no Storage, so
 * materialized rows pass through the setters. TipoDeCiclo and Ciclo are stored together with three
 * optional starting points, in hours, km and date. The class checks neither that these match the
 * cycle type nor that any is set. Id and TimeStamp override BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RegraDeManutencao table: the cycle by which a fixed asset needs a kind of maintenance. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RegraDeManutencao")]
    public class RegraDeManutencaoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows, so inspect the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipoDeManutencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeCiclo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ciclo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _horasPrimeiraOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _kmPrimeiraOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataPrimeiraOcorrencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtiva;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// Database-generated key; a new rule shows 0 until SubmitChanges returns it.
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
        /// Version column for optimistic concurrency. The comparison is by array reference, so an
        /// equal copy raises a change.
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
        /// Plain integer column with no Association mapping in this class.
        /// </summary>
        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        [Column]
        public int IdTipoDeManutencao
        {
            get
            {
                return this._idTipoDeManutencao;
            }
            set
            {
                if (this._idTipoDeManutencao != value)
                {
                    this._idTipoDeManutencao = value;
                    this.SendPropertyChanged("IdTipoDeManutencao");
                }
            }
        }

        /// <summary>
        /// Free text with an ordinal, case-sensitive comparison, so a case-only change raises a
        /// notification. No set of allowed values is enforced here.
        /// </summary>
        [Column]
        public string TipoDeCiclo
        {
            get
            {
                return this._tipoDeCiclo;
            }
            set
            {
                if (this._tipoDeCiclo != value)
                {
                    this._tipoDeCiclo = value;
                    this.SendPropertyChanged("TipoDeCiclo");
                }
            }
        }

        /// <summary>
        /// Not nullable, so a new rule starts at 0. The setter does no range check and accepts zero
        /// or negative values.
        /// </summary>
        [Column]
        public int Ciclo
        {
            get
            {
                return this._ciclo;
            }
            set
            {
                if (this._ciclo != value)
                {
                    this._ciclo = value;
                    this.SendPropertyChanged("Ciclo");
                }
            }
        }

        /// <summary>
        /// Optional starting point. Null compares equal to null, and null versus 0 differ, so
        /// moving from unset to 0 raises a change.
        /// </summary>
        [Column]
        public System.Nullable<int> HorasPrimeiraOcorrencia
        {
            get
            {
                return this._horasPrimeiraOcorrencia;
            }
            set
            {
                if (this._horasPrimeiraOcorrencia != value)
                {
                    this._horasPrimeiraOcorrencia = value;
                    this.SendPropertyChanged("HorasPrimeiraOcorrencia");
                }
            }
        }

        /// <summary>
        /// Optional like the hours column, and independent of it: both, one or neither can hold a
        /// value.
        /// </summary>
        [Column]
        public System.Nullable<int> KmPrimeiraOcorrencia
        {
            get
            {
                return this._kmPrimeiraOcorrencia;
            }
            set
            {
                if (this._kmPrimeiraOcorrencia != value)
                {
                    this._kmPrimeiraOcorrencia = value;
                    this.SendPropertyChanged("KmPrimeiraOcorrencia");
                }
            }
        }

        /// <summary>
        /// The lifted comparison uses ticks only when both sides have a value, so a change in
        /// DateTimeKind alone raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataPrimeiraOcorrencia
        {
            get
            {
                return this._dataPrimeiraOcorrencia;
            }
            set
            {
                if (this._dataPrimeiraOcorrencia != value)
                {
                    this._dataPrimeiraOcorrencia = value;
                    this.SendPropertyChanged("DataPrimeiraOcorrencia");
                }
            }
        }

        /// <summary>
        /// A new rule starts as false, because the class sets no default.
        /// </summary>
        [Column]
        public bool IsAtiva
        {
            get
            {
                return this._isAtiva;
            }
            set
            {
                if (this._isAtiva != value)
                {
                    this._isAtiva = value;
                    this.SendPropertyChanged("IsAtiva");
                }
            }
        }

        /// <summary>
        /// Ordinal comparison, so null and "" are treated as different values.
        /// </summary>
        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
