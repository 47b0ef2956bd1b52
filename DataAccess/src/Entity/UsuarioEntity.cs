/*
 * Represents one row of the table as a LINQ to SQL entity: text for Nome, Senha and Email, an
 * active flag, the int IdPerfil, an optional int reference and a decimal, plus key and row
 * version. Each setter stores the value, then calls SendPropertyChanged from BasicEntity. LINQ to
 * SQL loads rows through these setters because no Storage field is named.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Usuario table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Usuario")]
    public class UsuarioEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _senha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPerfil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioGestor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAlcadaCompras;

        /// <summary>
        /// IsDbGenerated: the database assigns this number on insert, and until SubmitChanges reads
        /// it back a new object reports 0.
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
                // Arrays compare by reference here, so a fresh array with the same version bytes
                // still raises a change.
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Senha
        {
            get
            {
                return this._senha;
            }
            set
            {
                // Ordinal comparison with no trimming: a value differing only in case or trailing
                // spaces counts as a change, and null differs from empty text.
                if (this._senha != value)
                {
                    this._senha = value;
                    this.SendPropertyChanged("Senha");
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
                // A new object starts with false, so it reads as not active until Ativo is set.
                if (this._ativo != value)
                {
                    this._ativo = value;
                    this.SendPropertyChanged("Ativo");
                }
            }
        }

        [Column]
        public int IdPerfil
        {
            get
            {
                return this._idPerfil;
            }
            set
            {
                if (this._idPerfil != value)
                {
                    this._idPerfil = value;
                    this.SendPropertyChanged("IdPerfil");
                }
            }
        }

        [Column]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    this.SendPropertyChanged("Email");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUsuarioGestor
        {
            get
            {
                return this._idUsuarioGestor;
            }
            set
            {
                // Lifted != on int?: null to 7 raises a change, while null over null does not; a
                // new object holds null.
                if (this._idUsuarioGestor != value)
                {
                    this._idUsuarioGestor = value;
                    this.SendPropertyChanged("IdUsuarioGestor");
                }
            }
        }

        [Column]
        public decimal ValorAlcadaCompras
        {
            get
            {
                return this._valorAlcadaCompras;
            }
            set
            {
                // Decimal equality ignores scale: 5000 and 5000.00 are equal, so that set is
                // silent and the old scale is kept. Any value, negatives included, is accepted.
                if (this._valorAlcadaCompras != value)
                {
                    this._valorAlcadaCompras = value;
                    this.SendPropertyChanged("ValorAlcadaCompras");
                }
            }
        }
    }
}
