/*
 * Maps one row of the TransacaoRealizada table through LINQ to SQL attributes. Each row records a
 * transaction with its IP, computer name, user name, screen, date and time, description and an
 * optional origin id. Each mapped property keeps a private backing field and, when given a
 * different value, stores it and calls Disparar with that property's label. Id is generated by the
 * database, and TimeStamp is the row version that LINQ to SQL checks when saving changes.
 */
using System;
using Constants.Enums;
using Infra.Type;
using Infra;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Diagnostics;

namespace Domain.entity
{
    /// <summary>
    /// The table name is given explicitly; column attributes without a Name map to columns named
    /// after their properties.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name = "TransacaoRealizada")]
    public class TransacaoRealizada : BasicEntity
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Id;

        /// <summary>
        /// Row-version bytes supplied by the database and used for conflict checks on update.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _TimeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Ip;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Transacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDoComputador;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDoUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _DataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Tela;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _IdOrigem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Descricao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _Duracao;

        /// <summary>
        /// IsDbGenerated leaves this column out of inserts and reads the generated value back, so a
        /// value set on a new row is replaced.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                if ((this._Id != value))
                {
                    this._Id = value;
                    this.Disparar(JsonLabels.Id);
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL include the loaded version in updates, so a row changed
        /// elsewhere raises a conflict instead of being overwritten.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._TimeStamp;
            }
            set
            {
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still counts as a change and fires Disparar.
                if ((_TimeStamp != value))
                {
                    this._TimeStamp = value;
                    Disparar(JsonLabels.TimeStamp);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Ip
        {
            get
            {
                return this._Ip;
            }
            set
            {
                // String inequality compares contents, so assigning equal text fires nothing; the
                // other string setters behave the same.
                if ((this._Ip != value))
                {
                    this._Ip = value;
                    this.Disparar(JsonLabels.Ip);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Transacao
        {
            get
            {
                return this._Transacao;
            }
            set
            {
                if ((this._Transacao != value))
                {
                    this._Transacao = value;
                    this.Disparar(JsonLabels.Transacao);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string NomeDoComputador
        {
            get
            {
                return this._NomeDoComputador;
            }
            set
            {
                if ((this._NomeDoComputador != value))
                {
                    this._NomeDoComputador = value;
                    this.Disparar(JsonLabels.NomeDoComputador);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string NomeDoUsuario
        {
            get
            {
                return this._NomeDoUsuario;
            }
            set
            {
                if ((this._NomeDoUsuario != value))
                {
                    this._NomeDoUsuario = value;
                    this.Disparar(JsonLabels.NomeDoUsuario);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.DateTime DataEHora
        {
            get
            {
                return this._DataEHora;
            }
            set
            {
                // DateTime compares by its tick count, so setting the same instant again is
                // ignored.
                if ((this._DataEHora != value))
                {
                    this._DataEHora = value;
                    this.Disparar(JsonLabels.DataEHora);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Tela
        {
            get
            {
                return this._Tela;
            }
            set
            {
                // Plain string inequality already covers a change from null to text, so this
                // condition behaves like the other string setters.
                if (((this._Tela
                    != value)
                    || (this._Tela == null && value != null)))
                {
                    this._Tela = value;
                    this.Disparar(JsonLabels.Tela);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._IdOrigem;
            }
            set
            {
                // Nullable comparison treats null and a number as different and two nulls as
                // equal, so clearing IdOrigem fires once and clearing it again fires nothing.
                if ((this._IdOrigem != value))
                {
                    this._IdOrigem = value;
                    this.Disparar(JsonLabels.IdOrigem);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public string Descricao
        {
            get
            {
                return this._Descricao;
            }
            set
            {
                if ((this._Descricao != value))
                {
                    this._Descricao = value;
                    this.Disparar(JsonLabels.Descricao);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute()]
        public System.Nullable<System.DateTime> Duracao
        {
            get
            {
                return this._Duracao;
            }
            set
            {
                if ((this._Duracao != value))
                {
                    this._Duracao = value;
                    this.Disparar(JsonLabels.Duracao);
                }
            }
        }

        /// <summary>
        /// LINQ to SQL needs this parameterless constructor to materialise rows; it only runs the
        /// base constructor.
        /// </summary>
        public TransacaoRealizada() : base()
        {
        }
    }
}
