/*
 * Maps one Veiculo row for LINQ to SQL: ids, two flags, the string columns Placa, Renavam,
 * TipoDeRodado and TipoDeCarroceria, an int Tara and two nullable capacities, beside the generated
 * Id and the TimeStamp version. Every property is a Column, and each setter writes its field and
 * calls the inherited SendPropertyChanged with its own name only when the new value differs. The
 * setters do no formatting or range checks, so whatever differs is stored as given.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Veiculo table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Veiculo")]
    public class VeiculoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger windows so only the mapped properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idProprietario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDaFederacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isVeiculoDeTracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _renavam;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tara;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _capacidadeKg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _capacidadeM3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeRodado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeCarroceria;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL copies it back after submitting;
        /// an unsaved object reads 0.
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
        /// IsVersion makes LINQ to SQL include this value in update and delete conditions and
        /// refresh it afterwards, so a concurrent edit of the same row raises a change conflict.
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
                // Arrays are compared by reference, so an equal-content array from a new read
                // still counts as different and notifies.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdProprietario
        {
            get
            {
                return this._idProprietario;
            }
            set
            {
                // Lifted != treats null and 0 as different and two nulls as equal, so clearing a
                // set id to null raises the change and null over null does not.
                if (this._idProprietario != value)
                {
                    this._idProprietario = value;
                    this.SendPropertyChanged("IdProprietario");
                }
            }
        }

        [Column]
        public int IdUnidadeDaFederacao
        {
            get
            {
                return this._idUnidadeDaFederacao;
            }
            set
            {
                if (this._idUnidadeDaFederacao != value)
                {
                    this._idUnidadeDaFederacao = value;
                    this.SendPropertyChanged("IdUnidadeDaFederacao");
                }
            }
        }

        [Column]
        public bool IsVeiculoDeTracao
        {
            get
            {
                return this._isVeiculoDeTracao;
            }
            set
            {
                if (this._isVeiculoDeTracao != value)
                {
                    this._isVeiculoDeTracao = value;
                    this.SendPropertyChanged("IsVeiculoDeTracao");
                }
            }
        }

        [Column]
        public bool IsAtivo
        {
            get
            {
                return this._isAtivo;
            }
            set
            {
                if (this._isAtivo != value)
                {
                    this._isAtivo = value;
                    this.SendPropertyChanged("IsAtivo");
                }
            }
        }

        [Column]
        public string Placa
        {
            get
            {
                return this._placa;
            }
            set
            {
                // No trimming or format check: any string, including null, is stored as given when
                // it differs ordinally from the current one.
                if (this._placa != value)
                {
                    this._placa = value;
                    this.SendPropertyChanged("Placa");
                }
            }
        }

        [Column]
        public string Renavam
        {
            get
            {
                return this._renavam;
            }
            set
            {
                // Kept as a string, not a number, so the exact characters given are what is stored
                // and compared.
                if (this._renavam != value)
                {
                    this._renavam = value;
                    this.SendPropertyChanged("Renavam");
                }
            }
        }

        [Column]
        public int Tara
        {
            get
            {
                return this._tara;
            }
            set
            {
                if (this._tara != value)
                {
                    // A non-nullable int, unlike the capacity columns, so a vehicle without it set
                    // reads as 0.
                    this._tara = value;
                    this.SendPropertyChanged("Tara");
                }
            }
        }

        [Column]
        public System.Nullable<int> CapacidadeKg
        {
            get
            {
                return this._capacidadeKg;
            }
            set
            {
                // Nullable, so an unknown capacity stays null instead of 0; going from null to 0
                // is a real change and raises the notification.
                if (this._capacidadeKg != value)
                {
                    this._capacidadeKg = value;
                    this.SendPropertyChanged("CapacidadeKg");
                }
            }
        }

        [Column]
        public System.Nullable<int> CapacidadeM3
        {
            get
            {
                return this._capacidadeM3;
            }
            set
            {
                // Independent of CapacidadeKg; setting one never touches the other, and each
                // notifies under its own name.
                if (this._capacidadeM3 != value)
                {
                    this._capacidadeM3 = value;
                    this.SendPropertyChanged("CapacidadeM3");
                }
            }
        }

        [Column]
        public string TipoDeRodado
        {
            get
            {
                return this._tipoDeRodado;
            }
            set
            {
                // Free text with no check against a fixed list; any differing string, including
                // null, is accepted.
                if (this._tipoDeRodado != value)
                {
                    this._tipoDeRodado = value;
                    this.SendPropertyChanged("TipoDeRodado");
                }
            }
        }

        [Column]
        public string TipoDeCarroceria
        {
            get
            {
                return this._tipoDeCarroceria;
            }
            set
            {
                // Compared and stored the same way as TipoDeRodado.
                if (this._tipoDeCarroceria != value)
                {
                    this._tipoDeCarroceria = value;
                    this.SendPropertyChanged("TipoDeCarroceria");
                }
            }
        }
    }
}
