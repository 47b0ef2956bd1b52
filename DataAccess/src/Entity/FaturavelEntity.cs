/*
 * Represents one billable item for LINQ to SQL. Thirty-two private fields back thirty-two mapped
 * properties. Every setter compares the new value with the stored one and calls
 * SendPropertyChanged with the property name only when they differ. The item points back to its
 * source through the Origem text plus the IdOrigem number, and optionally to a tax-note item or
 * receipt item through two nullable keys. Quantities and amounts are stored as given, with no
 * arithmetic between them. Id and TimeStamp override BasicEntity members for the key and the
 * concurrency version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Faturavel table (the billing queue: items awaiting invoicing, each naming its origin by Origem and IdOrigem). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Faturavel")]
    public class FaturavelEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from debugger views, so watch windows show the mapped properties rather than
        /// duplicate raw fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Plain int links read 0 until assigned. These are _idEmpresa, _idCliente, _idSacado,
        /// _idServico, _idUnidadeDeNegocio and _idContaDeReceita. Only the keys declared Nullable
        /// can hold no value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        /// <summary>
        /// Together with _idOrigem, this names the source of the item. The pair is plain data; no
        /// mapped association in this class checks that the source exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        /// <summary>
        /// Either item key may stay null; nothing in this class requires one, both or neither to be
        /// set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeNotaFiscal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeRecibo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaDeReceita;
        /// <summary>
        /// The setter stores whatever string arrives in _situacao, with no list of allowed states.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _saldoFaturamentoAntecipado;
        /// <summary>
        /// Unlike the other decimals, these nullable amounts can tell never set (null) apart from
        /// 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorMateriais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorServicos;
        /// <summary>
        /// These descriptive strings default to null, and the setters apply no length or format
        /// check.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaNotaDeEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaDotacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoDepartamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDaUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoCentroDeCustos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaOuIdentificacao;
        /// <summary>
        /// This is the only nullable date here; _dataDeVencimento is a plain DateTime and reads
        /// default(DateTime) if never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeCriacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAjuste;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// The database assigns this on insert. LINQ to SQL leaves it out of the INSERT and writes
        /// the generated key back here after SubmitChanges, so new items show 0 before that.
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
        /// As the version column, it goes into the WHERE clause of updates and deletes. If another
        /// writer changed the row first, LINQ to SQL raises a change conflict instead of
        /// overwriting.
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
                // Arrays compare by reference, so a new array holding the same bytes still counts
                // as changed.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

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
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                // The string operator compares ordinally and case-sensitively, so changing only
                // the letter case of Origem raises a notification.
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        /// <summary>
        /// IdOrigem is a bare int with no nullable form, so an item always carries some number
        /// here: 0 if the caller never set one.
        /// </summary>
        [Column]
        public int IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        [Column]
        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (this._descricao != value)
                {
                    this._descricao = value;
                    this.SendPropertyChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Quantidade, ValorUnitario and ValorTotal are independent. With Quantidade 3 and
        /// ValorUnitario 2.50, ValorTotal holds whatever was assigned unless the caller sets it to
        /// 7.50.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string UnidadeDeMedida
        {
            get
            {
                return this._unidadeDeMedida;
            }
            set
            {
                if (this._unidadeDeMedida != value)
                {
                    this._unidadeDeMedida = value;
                    this.SendPropertyChanged("UnidadeDeMedida");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so 2.5 followed by 2.50 raises nothing and the field
        /// keeps 2.5.
        /// </summary>
        [Column]
        public decimal ValorUnitario
        {
            get
            {
                return this._valorUnitario;
            }
            set
            {
                if (this._valorUnitario != value)
                {
                    this._valorUnitario = value;
                    this.SendPropertyChanged("ValorUnitario");
                }
            }
        }

        /// <summary>
        /// The setter applies no rounding; the decimal is stored with whatever precision the caller
        /// supplies.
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

        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                // DateTime inequality compares ticks only, so a date equal in time but with
                // another Kind is treated as unchanged.
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeNotaFiscal
        {
            get
            {
                return this._idItemDeNotaFiscal;
            }
            set
            {
                // This is a lifted comparison on int?: null to 12 is a change, 12 to null is a
                // change, and null to null is not.
                if (this._idItemDeNotaFiscal != value)
                {
                    this._idItemDeNotaFiscal = value;
                    this.SendPropertyChanged("IdItemDeNotaFiscal");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeRecibo
        {
            get
            {
                return this._idItemDeRecibo;
            }
            set
            {
                // Set independently of IdItemDeNotaFiscal; assigning one key neither clears nor
                // checks the other.
                if (this._idItemDeRecibo != value)
                {
                    this._idItemDeRecibo = value;
                    this.SendPropertyChanged("IdItemDeRecibo");
                }
            }
        }

        [Column]
        public int IdSacado
        {
            get
            {
                return this._idSacado;
            }
            set
            {
                // IdSacado is a separate column from IdCliente; setting one never updates the
                // other.
                if (this._idSacado != value)
                {
                    this._idSacado = value;
                    this.SendPropertyChanged("IdSacado");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                // Null here stores no contract key, and assigning null when the field is already
                // null sends nothing.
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

        [Column]
        public int IdUnidadeDeNegocio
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

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                // The comparison is ordinal, so "A" and "a" are different states to this setter
                // and the change is reported.
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// SaldoFaturamentoAntecipado is non-nullable, so a balance that was never set reads as 0
        /// rather than null.
        /// </summary>
        [Column]
        public decimal SaldoFaturamentoAntecipado
        {
            get
            {
                return this._saldoFaturamentoAntecipado;
            }
            set
            {
                if (this._saldoFaturamentoAntecipado != value)
                {
                    this._saldoFaturamentoAntecipado = value;
                    this.SendPropertyChanged("SaldoFaturamentoAntecipado");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorMateriais
        {
            get
            {
                return this._valorMateriais;
            }
            set
            {
                // Going from null to 0 counts as a change, because a lifted decimal comparison
                // treats null and 0 as different.
                if (this._valorMateriais != value)
                {
                    this._valorMateriais = value;
                    this.SendPropertyChanged("ValorMateriais");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorServicos
        {
            get
            {
                return this._valorServicos;
            }
            set
            {
                // This class does not sum ValorMateriais and ValorServicos into ValorTotal; each
                // is stored on its own.
                if (this._valorServicos != value)
                {
                    this._valorServicos = value;
                    this.SendPropertyChanged("ValorServicos");
                }
            }
        }

        [Column]
        public string NumeroDaNotaDeEmpenho
        {
            get
            {
                return this._numeroDaNotaDeEmpenho;
            }
            set
            {
                if (this._numeroDaNotaDeEmpenho != value)
                {
                    this._numeroDaNotaDeEmpenho = value;
                    this.SendPropertyChanged("NumeroDaNotaDeEmpenho");
                }
            }
        }

        [Column]
        public string NumeroDaDotacao
        {
            get
            {
                return this._numeroDaDotacao;
            }
            set
            {
                if (this._numeroDaDotacao != value)
                {
                    this._numeroDaDotacao = value;
                    this.SendPropertyChanged("NumeroDaDotacao");
                }
            }
        }

        /// <summary>
        /// This column holds text, not a key; nothing in this class links it to another table.
        /// </summary>
        [Column]
        public string NomeDoDepartamento
        {
            get
            {
                return this._nomeDoDepartamento;
            }
            set
            {
                if (this._nomeDoDepartamento != value)
                {
                    this._nomeDoDepartamento = value;
                    this.SendPropertyChanged("NomeDoDepartamento");
                }
            }
        }

        [Column]
        public string NomeDaUnidade
        {
            get
            {
                return this._nomeDaUnidade;
            }
            set
            {
                if (this._nomeDaUnidade != value)
                {
                    this._nomeDaUnidade = value;
                    this.SendPropertyChanged("NomeDaUnidade");
                }
            }
        }

        [Column]
        public string NomeDoCentroDeCustos
        {
            get
            {
                return this._nomeDoCentroDeCustos;
            }
            set
            {
                if (this._nomeDoCentroDeCustos != value)
                {
                    this._nomeDoCentroDeCustos = value;
                    this.SendPropertyChanged("NomeDoCentroDeCustos");
                }
            }
        }

        [Column]
        public string PlacaOuIdentificacao
        {
            get
            {
                return this._placaOuIdentificacao;
            }
            set
            {
                if (this._placaOuIdentificacao != value)
                {
                    this._placaOuIdentificacao = value;
                    this.SendPropertyChanged("PlacaOuIdentificacao");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeCriacao
        {
            get
            {
                return this._dataDeCriacao;
            }
            set
            {
                // In a lifted DateTime? comparison, null to a date is a change. Two dates with
                // equal ticks are not, even if their Kind differs.
                if (this._dataDeCriacao != value)
                {
                    this._dataDeCriacao = value;
                    this.SendPropertyChanged("DataDeCriacao");
                }
            }
        }

        /// <summary>
        /// ValorAjuste is stored on its own; applying it to ValorTotal is left to whoever sets the
        /// values.
        /// </summary>
        [Column]
        public decimal ValorAjuste
        {
            get
            {
                return this._valorAjuste;
            }
            set
            {
                if (this._valorAjuste != value)
                {
                    this._valorAjuste = value;
                    this.SendPropertyChanged("ValorAjuste");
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
                if (this._observacoes != value)
                {
                    // The literal must match the property name exactly. The compiler does not
                    // check it, so a rename has to touch both.
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
