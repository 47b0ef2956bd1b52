/*
 * Maps one Variedade row for LINQ to SQL: a Nome, an IdCultura, an Ativo flag, an int Ciclo and a
 * string Cor, beside the generated Id and the TimeStamp version. Every property is a Column, and
 * each setter writes its field and calls the inherited SendPropertyChanged with its own name only
 * when the incoming value differs, so repeating an assignment raises nothing.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Variedade table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Variedade")]
    public class VariedadeEntity : BasicEntity
    {
        /// <summary>
        /// Never-browsable fields keep debugger windows to the properties, which are the members
        /// LINQ to SQL maps.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ciclo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cor;

        /// <summary>
        /// The database generates this key on insert and LINQ to SQL copies it back after the
        /// submit; an unsaved object holds 0.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals on arrays is reference equality, so an equal-content array from a
                // fresh read still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // Compared ordinally; an equal string is ignored, while null and an empty string
                // are treated as different values.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public int IdCultura
        {
            get
            {
                return this._idCultura;
            }
            set
            {
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }

        [Column]
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                // Only a real flip from false to true or back stores the value and raises the
                // change.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public int Ciclo
        {
            get
            {
                return this._ciclo;
            }
            set
            {
                // Any int is accepted; the setter checks only for difference, not range.
                if (this._ciclo != value)
                {
                    this._ciclo = value;
                    this.SendPropertyChanged("Ciclo");
                }
            }
        }

        [Column]
        public string Cor
        {
            get
            {
                return this._cor;
            }
            set
            {
                // Free text, compared like Nome; any differing string, including null, is stored.
                if (this._cor != value)
                {
                    this._cor = value;
                    this.SendPropertyChanged("Cor");
                }
            }
        }
    }
}
