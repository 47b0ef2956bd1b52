/*
 * Gives LINQ to SQL a typed row of the TaxaDeAdministracaoFrotas table: a generated key and
 * version stamp overriding inherited members, plus a customer reference, five descriptive strings,
 * a reference month stored as text, a billing date, two vehicle counts, a decimal total and two
 * sequence integers. Each property writes only its own backing field, so nothing here derives one
 * value from another: ValorTotal is not computed from the vehicle counts, and Sequencia and
 * SequenciaRegistro are set independently. The string setters compare with object.Equals, which
 * for two strings compares contents just as != does and treats two nulls as equal.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TaxaDeAdministracaoFrotas table: a fleet administration fee read from a customer's fleet system, to be billed.
    /// </summary>
    [Table(Name = "TaxaDeAdministracaoFrotas")]
    public class TaxaDeAdministracaoFrotasEntity : BasicEntity
    {
        /// <summary>
        /// The debugger hides these backing fields, so inspecting a fee shows only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjDoOrgaoDoEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoCentroDeCustos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaNotaDeEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaDotacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _mesDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeVeiculosAtivos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeVeiculosEmManutencao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequenciaRegistro;

        /// <summary>
        /// LINQ to SQL leaves Id out of the INSERT and reads the database-generated key back after
        /// SubmitChanges.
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
        /// With IsVersion set, updates and deletes of a fee match on the stored stamp, so saving a
        /// copy read before someone else's change fails with a conflict instead of overwriting that
        /// change.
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

        /// <summary>
        /// No Storage is named in the Column attribute, so LINQ to SQL loads values through the
        /// public setter, and materializing a row also runs these comparisons and
        /// SendPropertyChanged calls.
        /// </summary>
        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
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

        /// <summary>
        /// The setter keeps the text exactly as given and checks no format or length, so a CNPJ
        /// with or without punctuation, or null, is stored as assigned.
        /// </summary>
        [Column]
        public string CnpjDoCliente
        {
            get
            {
                return this._cnpjDoCliente;
            }
            set
            {
                if (!object.Equals(this._cnpjDoCliente, value))
                {
                    this._cnpjDoCliente = value;
                    this.SendPropertyChanged("CnpjDoCliente");
                }
            }
        }

        [Column]
        public string CnpjDoOrgaoDoEmpenho
        {
            get
            {
                return this._cnpjDoOrgaoDoEmpenho;
            }
            set
            {
                if (!object.Equals(this._cnpjDoOrgaoDoEmpenho, value))
                {
                    this._cnpjDoOrgaoDoEmpenho = value;
                    this.SendPropertyChanged("CnpjDoOrgaoDoEmpenho");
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
                if (!object.Equals(this._nomeDoCentroDeCustos, value))
                {
                    this._nomeDoCentroDeCustos = value;
                    this.SendPropertyChanged("NomeDoCentroDeCustos");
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
                if (!object.Equals(this._numeroDaNotaDeEmpenho, value))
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
                if (!object.Equals(this._numeroDaDotacao, value))
                {
                    this._numeroDaDotacao = value;
                    this.SendPropertyChanged("NumeroDaDotacao");
                }
            }
        }

        /// <summary>
        /// MesDeReferencia is text, not a date, so the setter compares strings: "3" and "03" count
        /// as different values, and no month range is checked here.
        /// </summary>
        [Column]
        public string MesDeReferencia
        {
            get
            {
                return this._mesDeReferencia;
            }
            set
            {
                if (!object.Equals(this._mesDeReferencia, value))
                {
                    this._mesDeReferencia = value;
                    this.SendPropertyChanged("MesDeReferencia");
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only, so assigning the same tick count with a different Kind
        /// is not a change, and the stored Kind stays as it was.
        /// </summary>
        [Column]
        public System.DateTime DataDeFaturamento
        {
            get
            {
                return this._dataDeFaturamento;
            }
            set
            {
                if (this._dataDeFaturamento != value)
                {
                    this._dataDeFaturamento = value;
                    this.SendPropertyChanged("DataDeFaturamento");
                }
            }
        }

        /// <summary>
        /// Neither vehicle count is checked for sign or range; a negative value is stored and
        /// raised like any other.
        /// </summary>
        [Column]
        public int NumeroDeVeiculosAtivos
        {
            get
            {
                return this._numeroDeVeiculosAtivos;
            }
            set
            {
                if (this._numeroDeVeiculosAtivos != value)
                {
                    this._numeroDeVeiculosAtivos = value;
                    this.SendPropertyChanged("NumeroDeVeiculosAtivos");
                }
            }
        }

        [Column]
        public int NumeroDeVeiculosEmManutencao
        {
            get
            {
                return this._numeroDeVeiculosEmManutencao;
            }
            set
            {
                if (this._numeroDeVeiculosEmManutencao != value)
                {
                    this._numeroDeVeiculosEmManutencao = value;
                    this.SendPropertyChanged("NumeroDeVeiculosEmManutencao");
                }
            }
        }

        /// <summary>
        /// Decimal != compares numeric value, not scale, so setting 10.50m over 10.5m raises
        /// nothing and the field keeps 10.5m, whose scale then decides how the total prints.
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
        /// As with Sequencia, a default 0 looks the same here as an assigned 0, so setting 0 on a
        /// new instance raises nothing.
        /// </summary>
        [Column]
        public int SequenciaRegistro
        {
            get
            {
                return this._sequenciaRegistro;
            }
            set
            {
                if (this._sequenciaRegistro != value)
                {
                    this._sequenciaRegistro = value;
                    this.SendPropertyChanged("SequenciaRegistro");
                }
            }
        }
    }
}
