/*
 * Maps one VeiculoDeMDFe row for LINQ to SQL as three plain int columns, IdMDFe, IdVeiculo and
 * IdProprietario, beside the generated Id and the TimeStamp version. No association attributes are
 * declared, so the ids are held as bare values. Each setter calls the inherited
 * SendPropertyChanged only when the new value differs from the field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VeiculoDeMDFe table (vehicles of a cargo manifest). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VeiculoDeMDFe")]
    public class VeiculoDeMDFeEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVeiculo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idProprietario;

        /// <summary>
        /// IsDbGenerated: the database supplies this on insert and LINQ to SQL writes it back; it
        /// stays 0 until the object is saved.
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
                // Reference comparison of arrays, so a new array with identical bytes is still
                // stored and notified.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMDFe
        {
            get
            {
                return this._idMDFe;
            }
            set
            {
                if (this._idMDFe != value)
                {
                    // Any int is taken; with no association declared, nothing here checks that the
                    // id exists.
                    this._idMDFe = value;
                    this.SendPropertyChanged("IdMDFe");
                }
            }
        }

        [Column]
        public int IdVeiculo
        {
            get
            {
                return this._idVeiculo;
            }
            set
            {
                if (this._idVeiculo != value)
                {
                    this._idVeiculo = value;
                    this.SendPropertyChanged("IdVeiculo");
                }
            }
        }

        [Column]
        public int IdProprietario
        {
            get
            {
                return this._idProprietario;
            }
            set
            {
                // Here IdProprietario is a non-nullable int, so an unset value reads as 0; in
                // VeiculoEntity the same-named column is int? and can be null.
                if (this._idProprietario != value)
                {
                    this._idProprietario = value;
                    this.SendPropertyChanged("IdProprietario");
                }
            }
        }
    }
}
