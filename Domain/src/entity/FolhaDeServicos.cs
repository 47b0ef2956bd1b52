/*
 * A LINQ to SQL mapped entity. Properties marked [Column] are read from and written to the table
 * named after the class. The rest (names, totals, due-date data and the child list) live only on
 * the object and stay at their defaults unless other code fills them. Every setter stores a value
 * only when it differs from the current one, and then calls NotifyPropertyChanged from
 * BasicEntity, so assigning an equal value raises nothing. Date setters relabel their value as
 * UTC. Clone copies the whole object including its ItemDeFolhaDeServicos children, and
 * CalculaVencimento turns DiaDeVencimento plus a reference date into a due date.
 */
namespace Domain.entity
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using Infra.TypeExtension;

    /// <summary>
    /// [Table()] with no Name maps the class to a table of the same name under LINQ to SQL's
    /// default naming.
    /// </summary>
    [Table()]
    public class FolhaDeServicos : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        /// <summary>
        /// IsDbGenerated means the database assigns this key on insert, so a new instance keeps 0
        /// until it has been submitted.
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
        /// IsVersion makes LINQ to SQL treat this as the row version it compares on update and
        /// delete to detect concurrent changes.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get { return this.timeStamp; }
            set
            {
                // object.Equals on two byte arrays compares references, not contents, so assigning
                // a new array holding the same bytes still counts as a change and notifies.
                if (!object.Equals(this.timeStamp, value))
                {
                    this.timeStamp = value;
                    this.NotifyPropertyChanged(e => e.TimeStamp);
                }
            }
        }

        /// <summary>
        /// Until set this holds DateTime.MinValue with Kind Unspecified, since only the setter
        /// applies the UTC label.
        /// </summary>
        private DateTime dataDeAbertura;

        [Column()]
        public DateTime DataDeAbertura
        {
            get { return this.dataDeAbertura; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value that differs only
                // in Kind is treated as unchanged and the stored Kind stays as it was.
                if (!object.Equals(this.dataDeAbertura, value))
                {
                    // SpecifyKind only relabels the value as UTC without shifting the clock: a
                    // local 09:00 is stored as 09:00 UTC, not converted.
                    this.dataDeAbertura = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.NotifyPropertyChanged(e => e.DataDeAbertura);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        [Column()]
        public int IdEmpresa
        {
            get { return this.idEmpresa; }
            set
            {
                if (this.idEmpresa != value)
                {
                    this.idEmpresa = value;
                    this.NotifyPropertyChanged(e => e.IdEmpresa);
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
                // object.Equals treats null and null as equal, so clearing an already empty
                // IdCliente raises no notification.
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
        private string profissional;

        [Column()]
        public string Profissional
        {
            get { return this.profissional; }
            set
            {
                // Ordinal comparison is case-sensitive and treats null and the empty string as
                // different, so changing "abc" to "ABC" or null to "" notifies.
                if (!string.Equals(this.profissional, value, StringComparison.Ordinal))
                {
                    this.profissional = value;
                    this.NotifyPropertyChanged(e => e.Profissional);
                }
            }
        }

        private DateTime? dataDeReferenciaInicial;

        [Column()]
        public DateTime? DataDeReferenciaInicial
        {
            get { return this.dataDeReferenciaInicial; }
            set
            {
                if (!object.Equals(this.dataDeReferenciaInicial, value))
                {
                    // Null passes through unchanged; a present value is relabelled as UTC the same
                    // way as DataDeAbertura.
                    this.dataDeReferenciaInicial = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    this.NotifyPropertyChanged(e => e.DataDeReferenciaInicial);
                }
            }
        }

        private DateTime? dataDeReferenciaFinal;

        [Column()]
        public DateTime? DataDeReferenciaFinal
        {
            get { return this.dataDeReferenciaFinal; }
            set
            {
                if (!object.Equals(this.dataDeReferenciaFinal, value))
                {
                    // CalculaVencimento uses this value, when present, as the reference its due
                    // date is measured against.
                    this.dataDeReferenciaFinal = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    this.NotifyPropertyChanged(e => e.DataDeReferenciaFinal);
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
                if (!string.Equals(this.descricaoDosServicos, value, StringComparison.Ordinal))
                {
                    this.descricaoDosServicos = value;
                    this.NotifyPropertyChanged(e => e.DescricaoDosServicos);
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
                // Decimal equality ignores scale, so setting 10.00 over a stored 10.0 is seen as
                // no change and the stored value keeps its single decimal place.
                if (!object.Equals(this.valorUnitario, value))
                {
                    this.valorUnitario = value;
                    this.NotifyPropertyChanged(e => e.ValorUnitario);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string situacao;

        /// <summary>
        /// The properties from here to the end carry no [Column], so LINQ to SQL neither loads nor
        /// saves them; they stay null or default unless other code fills them.
        /// </summary>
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

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaEmpresa;

        public string NomeDaEmpresa
        {
            get { return this.nomeDaEmpresa; }
            set
            {
                if (!string.Equals(this.nomeDaEmpresa, value, StringComparison.Ordinal))
                {
                    this.nomeDaEmpresa = value;
                    this.NotifyPropertyChanged(e => e.NomeDaEmpresa);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDoCliente;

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
        private decimal valorTotal;

        /// <summary>
        /// A plain stored value: nothing in this class sums the items' values into it, and Clone
        /// copies it as it is.
        /// </summary>
        public decimal ValorTotal
        {
            get { return this.valorTotal; }
            set
            {
                if (!object.Equals(this.valorTotal, value))
                {
                    this.valorTotal = value;
                    this.NotifyPropertyChanged(e => e.ValorTotal);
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

        private DateTime? dataDeVencimento;

        public DateTime? DataDeVencimento
        {
            get { return this.dataDeVencimento; }
            set
            {
                if (!object.Equals(this.dataDeVencimento, value))
                {
                    // This date is kept apart from CalculaVencimento, which returns its result
                    // without writing it here.
                    this.dataDeVencimento = value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : null;
                    this.NotifyPropertyChanged(e => e.DataDeVencimento);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diaDeVencimento;

        /// <summary>
        /// The day of the month CalculaVencimento aims for; it starts at 0 until assigned.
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
        private BindingList<ItemDeFolhaDeServicos> itens;

        public BindingList<ItemDeFolhaDeServicos> Itens
        {
            get { return this.itens; }
            set
            {
                // Reference comparison: only swapping in another list instance notifies here,
                // while adding or removing items goes through the BindingList's own ListChanged
                // event instead.
                if (!object.Equals(this.itens, value))
                {
                    this.itens = value;
                    this.NotifyPropertyChanged(e => e.Itens);
                }
            }
        }

        /// <summary>
        /// Builds a fresh instance and copies every property declared here plus State through the
        /// setters, so each non-default value raises a notification on the copy. The child items
        /// are cloned one by one into a new list, so edits to the copy's items leave the originals
        /// alone, but the TimeStamp array is shared by reference. Itens must not be null here,
        /// since foreach over a null list throws NullReferenceException.
        /// </summary>
        public FolhaDeServicos Clone()
        {
            var response = new FolhaDeServicos();
            response.Id = this.Id;
            response.TimeStamp = this.TimeStamp;
            response.DiaDeVencimento = this.DiaDeVencimento;
            response.State = this.State;
            response.DataDeAbertura = this.DataDeAbertura;
            response.IdEmpresa = this.IdEmpresa;
            response.IdCliente = this.IdCliente;
            response.IdSacado = this.IdSacado;
            response.IdItemDeContrato = this.IdItemDeContrato;
            response.IdUnidade = this.IdUnidade;
            response.Profissional = this.Profissional;
            response.DataDeReferenciaInicial = this.DataDeReferenciaInicial;
            response.DataDeReferenciaFinal = this.DataDeReferenciaFinal;
            response.DescricaoDosServicos = this.DescricaoDosServicos;
            response.ValorUnitario = this.ValorUnitario;
            response.Situacao = this.Situacao;
            response.NomeDaEmpresa = this.NomeDaEmpresa;
            response.NomeDoCliente = this.NomeDoCliente;
            response.CaptionDoContrato = this.CaptionDoContrato;
            response.NomeDaUnidade = this.NomeDaUnidade;
            response.DescricaoParaNF = this.DescricaoParaNF;
            response.DataDeVencimento = this.DataDeVencimento;
            response.Itens = new BindingList<ItemDeFolhaDeServicos>();
            foreach (var iten in this.Itens)
            {
                response.Itens.Add(iten.Clone());
            }
            response.ValorTotal = this.ValorTotal;
            return response;
        }

        /// <summary>
        /// Picks a reference date and asks MyDate.GetNewDate for a date on DiaDeVencimento in the
        /// reference's month and year. It then moves that date one month ahead if it falls before
        /// the reference.
        /// </summary>
        public DateTime CalculaVencimento()
        {
            // Without DataDeReferenciaFinal the reference is what MyDate.UltimoDiaDoMes returns
            // for DataDeAbertura's month and year; the comparison below ignores DateTime Kind, so
            // UTC-labelled stored dates compare by clock value alone.
            var referencia = this.DataDeReferenciaFinal ?? MyDate.UltimoDiaDoMes(this.DataDeAbertura.Month, this.DataDeAbertura.Year);
            var response = MyDate.GetNewDate(this.DiaDeVencimento, referencia.Month, referencia.Year);
            // Only a single month is added, and AddMonths clamps the day to the length of the
            // following month.
            if (response < referencia)
                response = response.AddMonths(1);
            return response;
        }
    }
}
