/*
 * A LINQ to SQL mapped child row that holds its parent's key in IdFolhaDeServicos, together with
 * execution dates, quantity and values. As in FolhaDeServicos, every setter stores a value only
 * when it differs and then calls NotifyPropertyChanged, and date setters relabel values as UTC.
 * Only the [Column] properties are persisted; the rest carry display and billing data that stays
 * default unless other code fills it. Clone is what FolhaDeServicos.Clone calls for each item.
 * CalculaVencimento takes the parent's reference and opening dates as arguments rather than
 * reading them from a parent object.
 */
namespace Domain.entity
{
    using System;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using Infra.TypeExtension;

    [Table()]
    public class ItemDeFolhaDeServicos : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        /// <summary>
        /// Database-generated key: a new instance keeps 0 until it has been inserted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.NotifyPropertyChanged(e => e.Id);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        /// <summary>
        /// Row-version column; because byte arrays compare by reference below, a new array with
        /// identical bytes still notifies.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get { return this.timeStamp; }
            set
            {
                if (!object.Equals(this.timeStamp, value))
                {
                    this.timeStamp = value;
                    this.NotifyPropertyChanged(e => e.TimeStamp);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFolhaDeServicos;

        /// <summary>
        /// Holds the parent's Id as a plain int; this class never sets it from a parent object, and
        /// Clone copies it unchanged.
        /// </summary>
        [Column()]
        public int IdFolhaDeServicos
        {
            get { return this.idFolhaDeServicos; }
            set
            {
                if (this.idFolhaDeServicos != value)
                {
                    this.idFolhaDeServicos = value;
                    this.NotifyPropertyChanged(e => e.IdFolhaDeServicos);
                }
            }
        }

        private DateTime dataDeExecucao;

        [Column()]
        public DateTime DataDeExecucao
        {
            get { return this.dataDeExecucao; }
            set
            {
                // Equality ignores Kind, and SpecifyKind relabels without converting, so a local
                // 14:00 is stored as 14:00 UTC.
                if (!object.Equals(this.dataDeExecucao, value))
                {
                    this.dataDeExecucao = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.NotifyPropertyChanged(e => e.DataDeExecucao);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCliente;

        [Column()]
        public int? IdCliente
        {
            get { return this.idCliente; }
            set
            {
                if (!object.Equals(this.idCliente, value))
                {
                    this.idCliente = value;
                    this.NotifyPropertyChanged(e => e.IdCliente);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idItemDeContrato;

        [Column()]
        public int? IdItemDeContrato
        {
            get { return this.idItemDeContrato; }
            set
            {
                if (!object.Equals(this.idItemDeContrato, value))
                {
                    this.idItemDeContrato = value;
                    this.NotifyPropertyChanged(e => e.IdItemDeContrato);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricaoDosServicos;

        [Column()]
        public string DescricaoDosServicos
        {
            get { return this.descricaoDosServicos; }
            set
            {
                // Case-sensitive ordinal comparison: null and the empty string count as different
                // values and notify.
                if (!string.Equals(this.descricaoDosServicos, value, StringComparison.Ordinal))
                {
                    this.descricaoDosServicos = value;
                    this.NotifyPropertyChanged(e => e.DescricaoDosServicos);
                }
            }
        }

        private DateTime? dataHoraDeExecucaoInicial;

        [Column()]
        public DateTime? DataHoraDeExecucaoInicial
        {
            get { return this.dataHoraDeExecucaoInicial; }
            set
            {
                if (!object.Equals(this.dataHoraDeExecucaoInicial, value))
                {
                    // Null stays null; a present value keeps its clock time and only gains the UTC
                    // kind.
                    this.dataHoraDeExecucaoInicial = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    this.NotifyPropertyChanged(e => e.DataHoraDeExecucaoInicial);
                }
            }
        }

        private DateTime? dataHoraDeExecucaoFinal;

        [Column()]
        public DateTime? DataHoraDeExecucaoFinal
        {
            get { return this.dataHoraDeExecucaoFinal; }
            set
            {
                if (!object.Equals(this.dataHoraDeExecucaoFinal, value))
                {
                    this.dataHoraDeExecucaoFinal = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    this.NotifyPropertyChanged(e => e.DataHoraDeExecucaoFinal);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal quantidade;

        [Column()]
        public decimal Quantidade
        {
            get { return this.quantidade; }
            set
            {
                // Decimal equality ignores trailing zeros, so 2.50 assigned over a stored 2.5
                // counts as unchanged.
                if (!object.Equals(this.quantidade, value))
                {
                    this.quantidade = value;
                    this.NotifyPropertyChanged(e => e.Quantidade);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidade;

        [Column()]
        public int? IdUnidade
        {
            get { return this.idUnidade; }
            set
            {
                if (!object.Equals(this.idUnidade, value))
                {
                    this.idUnidade = value;
                    this.NotifyPropertyChanged(e => e.IdUnidade);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorUnitario;

        [Column()]
        public decimal ValorUnitario
        {
            get { return this.valorUnitario; }
            set
            {
                if (!object.Equals(this.valorUnitario, value))
                {
                    this.valorUnitario = value;
                    this.NotifyPropertyChanged(e => e.ValorUnitario);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;

        [Column()]
        public decimal Valor
        {
            get { return this.valor; }
            set
            {
                // Valor is stored independently: nothing in this class computes it from Quantidade
                // and ValorUnitario.
                if (!object.Equals(this.valor, value))
                {
                    this.valor = value;
                    this.NotifyPropertyChanged(e => e.Valor);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoCliente;

        /// <summary>
        /// From here to the end no property has [Column], so these values are neither loaded nor
        /// saved by LINQ to SQL.
        /// </summary>
        public string NomeDoCliente
        {
            get { return this.nomeDoCliente; }
            set
            {
                if (!string.Equals(this.nomeDoCliente, value, StringComparison.Ordinal))
                {
                    this.nomeDoCliente = value;
                    this.NotifyPropertyChanged(e => e.NomeDoCliente);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idSacado;

        public int? IdSacado
        {
            get { return this.idSacado; }
            set
            {
                if (!object.Equals(this.idSacado, value))
                {
                    this.idSacado = value;
                    this.NotifyPropertyChanged(e => e.IdSacado);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string captionDoContrato;

        public string CaptionDoContrato
        {
            get { return this.captionDoContrato; }
            set
            {
                if (!string.Equals(this.captionDoContrato, value, StringComparison.Ordinal))
                {
                    this.captionDoContrato = value;
                    this.NotifyPropertyChanged(e => e.CaptionDoContrato);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaUnidade;

        public string NomeDaUnidade
        {
            get { return this.nomeDaUnidade; }
            set
            {
                if (!string.Equals(this.nomeDaUnidade, value, StringComparison.Ordinal))
                {
                    this.nomeDaUnidade = value;
                    this.NotifyPropertyChanged(e => e.NomeDaUnidade);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string numeroDaNotaOuRPS;

        public string NumeroDaNotaOuRPS
        {
            get { return this.numeroDaNotaOuRPS; }
            set
            {
                if (!string.Equals(this.numeroDaNotaOuRPS, value, StringComparison.Ordinal))
                {
                    this.numeroDaNotaOuRPS = value;
                    this.NotifyPropertyChanged(e => e.NumeroDaNotaOuRPS);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricaoParaNF;

        public string DescricaoParaNF
        {
            get { return this.descricaoParaNF; }
            set
            {
                if (!string.Equals(this.descricaoParaNF, value, StringComparison.Ordinal))
                {
                    this.descricaoParaNF = value;
                    this.NotifyPropertyChanged(e => e.DescricaoParaNF);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diaDeVencimento;

        /// <summary>
        /// It starts at 0 and Clone does not copy it, so it must be set to at least 1 before
        /// CalculaVencimento runs, or the DateTime constructor there throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int DiaDeVencimento
        {
            get { return this.diaDeVencimento; }
            set
            {
                if (this.diaDeVencimento != value)
                {
                    this.diaDeVencimento = value;
                    this.NotifyPropertyChanged(e => e.DiaDeVencimento);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isTotal;

        /// <summary>
        /// A plain flag: nothing in this class reads it, and Clone does not copy it, so a clone
        /// always reports false.
        /// </summary>
        public bool IsTotal
        {
            get { return this.isTotal; }
            set
            {
                if (this.isTotal != value)
                {
                    this.isTotal = value;
                    this.NotifyPropertyChanged(e => e.IsTotal);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;

        public string Situacao
        {
            get { return this.situacao; }
            set
            {
                if (!string.Equals(this.situacao, value, StringComparison.Ordinal))
                {
                    this.situacao = value;
                    this.NotifyPropertyChanged(e => e.Situacao);
                }
            }
        }

        /// <summary>
        /// Copies every mapped column plus IdSacado, NomeDoCliente, CaptionDoContrato,
        /// NomeDaUnidade and NumeroDaNotaOuRPS through the setters. DescricaoParaNF,
        /// DiaDeVencimento, IsTotal, Situacao and State are not copied and keep whatever a new
        /// instance starts with. The TimeStamp array is shared with the source rather than
        /// duplicated.
        /// </summary>
        public ItemDeFolhaDeServicos Clone()
        {
            var response = new ItemDeFolhaDeServicos();
            response.Id = this.Id;
            response.TimeStamp = this.TimeStamp;
            response.IdItemDeContrato = this.IdItemDeContrato;
            response.CaptionDoContrato = this.CaptionDoContrato;
            response.IdFolhaDeServicos = this.IdFolhaDeServicos;
            response.DataDeExecucao = this.DataDeExecucao;
            response.IdCliente = this.IdCliente;
            response.IdSacado = this.IdSacado;
            response.NomeDoCliente = this.NomeDoCliente;
            response.DescricaoDosServicos = this.DescricaoDosServicos;
            response.DataHoraDeExecucaoInicial = this.DataHoraDeExecucaoInicial;
            response.DataHoraDeExecucaoFinal = this.DataHoraDeExecucaoFinal;
            response.Quantidade = this.Quantidade;
            response.IdUnidade = this.IdUnidade;
            response.NomeDaUnidade = this.NomeDaUnidade;
            response.ValorUnitario = this.ValorUnitario;
            response.Valor = this.Valor;
            response.NumeroDaNotaOuRPS = this.NumeroDaNotaOuRPS;
            return response;
        }

        /// <summary>
        /// Follows the same steps as FolhaDeServicos.CalculaVencimento, but builds the day-of-month
        /// date itself instead of calling MyDate.GetNewDate.
        /// </summary>
        public DateTime CalculaVencimento(DateTime? dataDeReferenciaFinal, DateTime dataDeAbertura)
        {
            // With no final reference date, the reference is what MyDate.UltimoDiaDoMes returns
            // for the opening month and year.
            var referencia = dataDeReferenciaFinal ?? MyDate.UltimoDiaDoMes(dataDeAbertura.Month, dataDeAbertura.Year);
            // The day is clamped to the month's length, and the time is midnight with Kind
            // Unspecified. Example: DiaDeVencimento 31 with a reference of day 15 in a 28-day
            // February gives February 28, which is after the reference and is returned.
            // DiaDeVencimento 10 gives February 10, before the reference, so the next step yields
            // March 10.
            var response = new DateTime(referencia.Year, referencia.Month, Math.Min(DiaDeVencimento, DateTime.DaysInMonth(referencia.Year, referencia.Month)));
            // The comparison ignores Kind but includes the time of day. Take DiaDeVencimento 31
            // and a reference of the 31st at 10:00 in a 31-day month: midnight of the 31st is
            // earlier, so AddMonths(1) yields the 30th of a following 30-day month, since
            // AddMonths clamps the day.
            if (response < referencia)
                response = response.AddMonths(1);
            return response;
        }
    }
}
