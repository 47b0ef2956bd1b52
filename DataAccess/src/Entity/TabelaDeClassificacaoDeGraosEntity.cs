/*
 * Holds one TabelaDeClassificacaoDeGraos row as a LINQ to SQL entity built on BasicEntity: a crop
 * id, a name and an active flag. Every setter stores and calls SendPropertyChanged only when the
 * value differs. The key and the version column are maintained by the database.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TabelaDeClassificacaoDeGraos table (grain grading tables of a crop). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TabelaDeClassificacaoDeGraos")]
    public class TabelaDeClassificacaoDeGraosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;

        /// <summary>
        /// Because the key is database generated, it is left out of inserts and read back into this
        /// property afterwards.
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
                // The arrays are compared by reference, so a byte-for-byte copy still counts as
                // new.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // Names compare by ordinal content, so "Soja" to "soja" is a change, while the
                // same text in a new string instance is not.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                // A new instance already holds false, so assigning false raises no Ativa change
                // and only assigning true does.
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
                }
            }
        }
    }
}
