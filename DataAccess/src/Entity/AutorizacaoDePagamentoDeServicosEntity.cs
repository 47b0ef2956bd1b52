/*
 * Gives LINQ to SQL a typed row for a service payment authorization, binding the class and its
 * properties to the table's columns through mapping attributes, with each value stored in a
 * private field hidden from the debugger. Id and TimeStamp override BasicEntity members so
 * base-type code reaches the key and row version. Company and supplier ids are required ints, the
 * business unit is nullable, and the amount is a decimal.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the AutorizacaoDePagamentoDeServicos table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "AutorizacaoDePagamentoDeServicos")]
    public class AutorizacaoDePagamentoDeServicosEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// DateTime.MinValue in a new instance until set; the setter compares date and time
        /// together.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAutorizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeParcelas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeCobranca;

        /// <summary>
        /// Generated by the database on insert and copied back after SubmitChanges; reads 0 on a
        /// new instance.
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
        /// Row version used by LINQ to SQL to detect conflicting updates and deletes; it is
        /// refreshed after each write.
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
                // Arrays are compared by reference, so a new array with identical bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// No Name is given, so the column is the one named like the property; renaming the
        /// property retargets the mapping.
        /// </summary>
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
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        /// <summary>
        /// Free text; this class defines no set of accepted values for TipoDeServico or
        /// FormaDeCobranca.
        /// </summary>
        [Column]
        public string TipoDeServico
        {
            get
            {
                return this._tipoDeServico;
            }
            set
            {
                if (this._tipoDeServico != value)
                {
                    this._tipoDeServico = value;
                    this.SendPropertyChanged("TipoDeServico");
                }
            }
        }

        /// <summary>
        /// decimal keeps the amount exact, and decimal equality ignores trailing zeros, so changing
        /// 10.0m to 10.00m raises nothing.
        /// </summary>
        [Column]
        public decimal ValorAutorizado
        {
            get
            {
                return this._valorAutorizado;
            }
            set
            {
                if (this._valorAutorizado != value)
                {
                    this._valorAutorizado = value;
                    this.SendPropertyChanged("ValorAutorizado");
                }
            }
        }

        /// <summary>
        /// May be null; the lifted != treats null and 0 as different, so moving between them raises
        /// the change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// A string, so leading zeros such as "00123" are kept as typed.
        /// </summary>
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
        /// No range check here: 0 or a negative count is stored exactly as given, and a new
        /// instance holds 0.
        /// </summary>
        [Column]
        public int NumeroDeParcelas
        {
            get
            {
                return this._numeroDeParcelas;
            }
            set
            {
                if (this._numeroDeParcelas != value)
                {
                    this._numeroDeParcelas = value;
                    this.SendPropertyChanged("NumeroDeParcelas");
                }
            }
        }

        /// <summary>
        /// String != compares content, so setting the same notes again from another string instance
        /// raises nothing.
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

        [Column]
        public string FormaDeCobranca
        {
            get
            {
                return this._formaDeCobranca;
            }
            set
            {
                if (this._formaDeCobranca != value)
                {
                    this._formaDeCobranca = value;
                    this.SendPropertyChanged("FormaDeCobranca");
                }
            }
        }
    }
}
