/*
 * Gives LINQ to SQL a typed row of the TokenDeAutenticacao table: a generated key, a version
 * stamp, a Token string and a NomeDoBancoDeDados string, with Id and TimeStamp overriding
 * inherited members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TokenDeAutenticacao table: an access token of the integration API and the database it opens. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TokenDeAutenticacao")]
    public class TokenDeAutenticacaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// The class does no trimming or normalising of either string, so comparisons here and in
        /// the column use the text exactly as assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _token;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoBancoDeDados;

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
        /// With IsVersion set, LINQ to SQL checks this stamp on update and delete and reports a
        /// conflict if the row changed after it was read.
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

        [Column]
        public string Token
        {
            get
            {
                return this._token;
            }
            set
            {
                // String != is case-sensitive and ordinal, so a token that differs only in letter
                // case counts as a change and raises Token.
                if (this._token != value)
                {
                    this._token = value;
                    this.SendPropertyChanged("Token");
                }
            }
        }

        [Column]
        public string NomeDoBancoDeDados
        {
            get
            {
                return this._nomeDoBancoDeDados;
            }
            set
            {
                // Assigning null over a name, or a name over null, counts as a change; two nulls
                // do not.
                if (this._nomeDoBancoDeDados != value)
                {
                    this._nomeDoBancoDeDados = value;
                    this.SendPropertyChanged("NomeDoBancoDeDados");
                }
            }
        }
    }
}
