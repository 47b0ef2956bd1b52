/*
 * Carries one row of the DuplicataDeFatura table as a LINQ to SQL entity. A row links an IdFatura
 * and an IdContaAReceber and holds the parcel and document numbers, NFEntrada and a due date. It
 * also holds ValorPrincipal, ValorDosAcrescimosAReceber, ValorDosDescontosAAplicar and
 * ValorRecebido, plus an optional business unit id, notes and an optional IdPrevisao. Every
 * property wraps a debugger-hidden field whose setter compares, stores and then calls
 * SendPropertyChanged with the property name. No amount is derived or checked here, so the class
 * keeps no balance of any kind.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DuplicataDeFatura table (the instalments of an invoice, each with its receivable). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DuplicataDeFatura")]
    public class DuplicataDeFaturaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so inspection shows the mapped properties
        /// instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// IdFatura and IdContaAReceber are non-nullable ints with no association declared, so a
        /// new entity points at 0 for each until they are set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaAReceber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroParcela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nFEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosAcrescimosAReceber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDosDescontosAAplicar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRecebido;
        /// <summary>
        /// IdUnidadeDeNegocio and IdPrevisao are the only nullable ints here. They start as null
        /// and map to NULL in their columns.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPrevisao;

        /// <summary>
        /// The database generates Id on insert and LINQ to SQL writes it back after saving, so
        /// before that it reads 0.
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
        /// LINQ to SQL uses this version column to detect concurrent edits on update and delete.
        /// The setter compares array references, not bytes.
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
        public int IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }

        [Column]
        public int IdContaAReceber
        {
            get
            {
                return this._idContaAReceber;
            }
            set
            {
                if (this._idContaAReceber != value)
                {
                    this._idContaAReceber = value;
                    this.SendPropertyChanged("IdContaAReceber");
                }
            }
        }

        /// <summary>
        /// NumeroParcela is text, not a number, so when ordered as a string "10" comes before "2".
        /// </summary>
        [Column]
        public string NumeroParcela
        {
            get
            {
                return this._numeroParcela;
            }
            set
            {
                if (this._numeroParcela != value)
                {
                    this._numeroParcela = value;
                    this.SendPropertyChanged("NumeroParcela");
                }
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get
            {
                return this._numeroDocumento;
            }
            set
            {
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
                }
            }
        }

        /// <summary>
        /// String comparison is ordinal and case-sensitive, and null differs from an empty string,
        /// so replacing null with "" raises a change.
        /// </summary>
        [Column]
        public string NFEntrada
        {
            get
            {
                return this._nFEntrada;
            }
            set
            {
                if (this._nFEntrada != value)
                {
                    this._nFEntrada = value;
                    this.SendPropertyChanged("NFEntrada");
                }
            }
        }

        [Column]
        public System.DateTime DataVencimento
        {
            get
            {
                return this._dataVencimento;
            }
            set
            {
                // DateTime comparison uses ticks only, so a different Kind alone is not a change.
                // The time of day does count, so moving from 00:00 to 12:00 on the same day is a
                // change.
                if (this._dataVencimento != value)
                {
                    this._dataVencimento = value;
                    this.SendPropertyChanged("DataVencimento");
                }
            }
        }

        [Column]
        public decimal ValorPrincipal
        {
            get
            {
                return this._valorPrincipal;
            }
            set
            {
                // Decimal equality ignores scale: 250m and 250.00m are equal, so setting one over
                // the other raises nothing.
                if (this._valorPrincipal != value)
                {
                    this._valorPrincipal = value;
                    this.SendPropertyChanged("ValorPrincipal");
                }
            }
        }

        [Column]
        public decimal ValorDosAcrescimosAReceber
        {
            get
            {
                return this._valorDosAcrescimosAReceber;
            }
            set
            {
                if (this._valorDosAcrescimosAReceber != value)
                {
                    this._valorDosAcrescimosAReceber = value;
                    this.SendPropertyChanged("ValorDosAcrescimosAReceber");
                }
            }
        }

        [Column]
        public decimal ValorDosDescontosAAplicar
        {
            get
            {
                return this._valorDosDescontosAAplicar;
            }
            set
            {
                if (this._valorDosDescontosAAplicar != value)
                {
                    this._valorDosDescontosAAplicar = value;
                    this.SendPropertyChanged("ValorDosDescontosAAplicar");
                }
            }
        }

        [Column]
        public decimal ValorRecebido
        {
            get
            {
                return this._valorRecebido;
            }
            set
            {
                // No relation to the other amounts is enforced here. With ValorPrincipal 100,
                // ValorDosAcrescimosAReceber 5 and ValorDosDescontosAAplicar 2, ValorRecebido
                // keeps whatever value it was given, and 103 is never compared with it.
                if (this._valorRecebido != value)
                {
                    this._valorRecebido = value;
                    this.SendPropertyChanged("ValorRecebido");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                // Lifted comparison: null to null is no change, while null to 1 or 1 to null
                // raises one.
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                // Observacoes is a free text column. Null and empty are distinct values here, and
                // either one is sent to the database as is.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdPrevisao
        {
            get
            {
                return this._idPrevisao;
            }
            set
            {
                // IdPrevisao is the last mapped column. Clearing it from a number to null raises
                // the change, while setting null over null does not.
                if (this._idPrevisao != value)
                {
                    this._idPrevisao = value;
                    this.SendPropertyChanged("IdPrevisao");
                }
            }
        }
    }
}
