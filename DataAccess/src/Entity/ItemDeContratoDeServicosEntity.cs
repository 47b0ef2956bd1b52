/*
 * Holds one service line of a contract as a LINQ to SQL entity deriving from BasicEntity. The line
 * links a contract, a service, a payer and a revenue account, and carries billing data: text for
 * the invoice, a remuneration form, a total, a due day, a first due date and a commission. Each
 * setter compares with its backing field, stores the value and then calls SendPropertyChanged with
 * the property name; LINQ to SQL reads and writes through these properties. The two string setters
 * compare with object.Equals, and the value-type setters compare with !=.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeContratoDeServicos table (the services a contract bills, each with its payer, revenue account and instalments). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeContratoDeServicos")]
    public class ItemDeContratoDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides these backing fields from debugger variable windows; only
        /// the properties appear there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idServico;
        /// <summary>
        /// The string fields and the Nullable fields start as null on a new instance, while the int
        /// and decimal fields start at 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoParaNF;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDeRemuneracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diaDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _vencimentoPrimeiraFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _comissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaDeReceita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeMedida;

        /// <summary>
        /// The key is generated by the database on insert and written back through this setter by
        /// LINQ to SQL after SubmitChanges; until then a new instance reports 0.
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
        /// Version column used by LINQ to SQL for optimistic concurrency on update and delete.
        /// object.Equals on byte arrays is reference equality, so a new array with identical
        /// content still raises the change.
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
        public int IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
                }
            }
        }

        [Column]
        public int IdServico
        {
            get
            {
                return this._idServico;
            }
            set
            {
                if (this._idServico != value)
                {
                    this._idServico = value;
                    this.SendPropertyChanged("IdServico");
                }
            }
        }

        /// <summary>
        /// object.Equals on strings compares characters ordinally and handles null. "NF" over "NF"
        /// raises nothing, "nf" over "NF" raises the change, and null over "A" also raises it.
        /// </summary>
        [Column]
        public string DescricaoParaNF
        {
            get
            {
                return this._descricaoParaNF;
            }
            set
            {
                if (!object.Equals(this._descricaoParaNF, value))
                {
                    this._descricaoParaNF = value;
                    this.SendPropertyChanged("DescricaoParaNF");
                }
            }
        }

        [Column]
        public string FormaDeRemuneracao
        {
            get
            {
                return this._formaDeRemuneracao;
            }
            set
            {
                if (!object.Equals(this._formaDeRemuneracao, value))
                {
                    this._formaDeRemuneracao = value;
                    this.SendPropertyChanged("FormaDeRemuneracao");
                }
            }
        }

        /// <summary>
        /// ValorTotal and Comissao are plain decimals stored as assigned; nothing here splits the
        /// total into instalments or applies the commission to it.
        /// </summary>
        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// The setter accepts any int, such as 0 or 40, without checking it against the days of a
        /// month.
        /// </summary>
        [Column]
        public int DiaDeVencimento
        {
            get
            {
                return this._diaDeVencimento;
            }
            set
            {
                if (this._diaDeVencimento != value)
                {
                    this._diaDeVencimento = value;
                    this.SendPropertyChanged("DiaDeVencimento");
                }
            }
        }

        /// <summary>
        /// Nullable&lt;DateTime&gt; equality compares ticks only, not Kind. A UTC value and a local
        /// value with the same ticks count as equal, so changing only the Kind raises nothing and
        /// keeps the old Kind.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> VencimentoPrimeiraFatura
        {
            get
            {
                return this._vencimentoPrimeiraFatura;
            }
            set
            {
                if (this._vencimentoPrimeiraFatura != value)
                {
                    this._vencimentoPrimeiraFatura = value;
                    this.SendPropertyChanged("VencimentoPrimeiraFatura");
                }
            }
        }

        [Column]
        public decimal Comissao
        {
            get
            {
                return this._comissao;
            }
            set
            {
                if (this._comissao != value)
                {
                    this._comissao = value;
                    this.SendPropertyChanged("Comissao");
                }
            }
        }

        /// <summary>
        /// IdSacado is a non-nullable int, so an unset payer is saved as 0 rather than NULL.
        /// </summary>
        [Column]
        public int IdSacado
        {
            get
            {
                return this._idSacado;
            }
            set
            {
                if (this._idSacado != value)
                {
                    this._idSacado = value;
                    this.SendPropertyChanged("IdSacado");
                }
            }
        }

        /// <summary>
        /// IdContaDeReceita, like IdSacado, defaults to 0, and nothing here checks that the account
        /// exists.
        /// </summary>
        [Column]
        public int IdContaDeReceita
        {
            get
            {
                return this._idContaDeReceita;
            }
            set
            {
                if (this._idContaDeReceita != value)
                {
                    this._idContaDeReceita = value;
                    this.SendPropertyChanged("IdContaDeReceita");
                }
            }
        }

        /// <summary>
        /// IdUnidadeDeMedida is the only Nullable key in this class, so a service line can be saved
        /// with no unit (NULL).
        /// </summary>
        [Column]
        public System.Nullable<int> IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
                }
            }
        }
    }
}
