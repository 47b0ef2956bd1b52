/*
 * Holds one soil analysis record as a flat set of properties over private backing fields, with
 * change notification through OnPropertyChanged inherited from DTOBase. The properties fall into
 * four groups: integer keys for the record, crop year, company, farm, plot and laboratory; two
 * dates whose Kind is set to Utc on write; decimal lab readings; and display strings such as the
 * formatted year and the company, farm and plot names. Each setter compares the incoming value
 * with the stored one, writes the field, then raises its notification. No setter checks ranges or
 * derives one property from another.
 */
using System.Diagnostics;

namespace DataTransfer.DTO
{

    /// <summary>
    /// One soil macronutrient analysis for a field in a crop year. Every setter returns early when
    /// the new value equals the stored one, so OnPropertyChanged runs only on a real change and always after the
    /// field is written.
    /// </summary>
    public class AnaliseDeSoloMacroDTO : DTOBase
    {
        /// <summary>
        /// Never hides the backing field from the debugger's variable windows, so an instance shows
        /// each value once, through its public property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idFazenda;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idTalhao;

        /// <summary>
        /// Unlike the other backing fields, this one and dataDoLaudo have no DebuggerBrowsable
        /// attribute, so the debugger lists them next to their properties.
        /// </summary>
        private System.DateTime dataDaAmostragem;

        private System.DateTime dataDoLaudo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int idLaboratorio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string numeroDaAmostra;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int profundidade;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int numeroDoLaboratorio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal phCaCl2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal phSmp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal hal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal al;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal c;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal n;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal mo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal pMehlich;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal pResina;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal k;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal ca;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal mg;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal s;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal ctc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private decimal v;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string anoFormatado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDaEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDaFazenda;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string codigoDoTalhao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string nomeDoTalhao;


		public int Id
		{
			get => this.id;
			set
			{
				// The equality check comes before the assignment, so setting the current value
				// again, including zero on a new instance, never calls OnPropertyChanged.
				if (this.id == value) return;
				this.id = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Id);
			}
		}

		public byte[] TimeStamp
		{
			get => this.timeStamp;
			set
			{
				// object.Equals on arrays compares references. A new array with the same bytes
				// counts as a change and calls OnPropertyChanged, while the same array instance does not.
				if (object.Equals(this.timeStamp, value)) return;
				this.timeStamp = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.TimeStamp);
			}
		}

		public int IdAnoAgricola
		{
			get => this.idAnoAgricola;
			set
			{
				// There is no range check here or on the other integer keys, so zero and negative
				// values are stored as given.
				if (this.idAnoAgricola == value) return;
				this.idAnoAgricola = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola);
			}
		}

		public int IdEmpresa
		{
			get => this.idEmpresa;
			set
			{
				if (this.idEmpresa == value) return;
				this.idEmpresa = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
			}
		}

		public int IdFazenda
		{
			get => this.idFazenda;
			set
			{
				if (this.idFazenda == value) return;
				this.idFazenda = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFazenda);
			}
		}

		public int IdTalhao
		{
			get => this.idTalhao;
			set
			{
				if (this.idTalhao == value) return;
				this.idTalhao = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdTalhao);
			}
		}

		public System.DateTime DataDaAmostragem
		{
			get => this.dataDaAmostragem;
			set
			{
				// DateTime.Equals compares only ticks and ignores Kind, so a Local 08:00 arriving
				// when a Utc 08:00 is stored returns early. A never-set field keeps
				// default(DateTime) with Unspecified kind, because setting that same value also
				// returns early.
				if (System.DateTime.Equals(this.dataDaAmostragem, value)) return;
				// SpecifyKind relabels without converting: a Local value of 08:00 is stored as
				// 08:00 marked Utc, not shifted by the time zone offset. The getter therefore
				// returns the Utc label after every set that changes the ticks.
				this.dataDaAmostragem = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDaAmostragem);
			}
		}

		public System.DateTime DataDoLaudo
		{
			get => this.dataDoLaudo;
			set
			{
				// This follows the same rule as DataDaAmostragem: ticks decide the early return,
				// and the stored copy is relabelled Utc without any clock conversion.
				if (System.DateTime.Equals(this.dataDoLaudo, value)) return;
				this.dataDoLaudo = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
				this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDoLaudo);
			}
		}

		public int IdLaboratorio
		{
			get => this.idLaboratorio;
			set
			{
				if (this.idLaboratorio == value) return;
				this.idLaboratorio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.IdLaboratorio);
			}
		}

		public string NumeroDaAmostra
		{
			get => this.numeroDaAmostra;
			set
			{
				// Ordinal comparison is case sensitive, so "a1" and "A1" differ. Two nulls are
				// equal, but null and an empty string are not, so replacing null with "" calls
				// OnPropertyChanged.
				if (string.Equals(this.numeroDaAmostra, value, System.StringComparison.Ordinal)) return;
				this.numeroDaAmostra = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaAmostra);
			}
		}

		public int Profundidade
		{
			get => this.profundidade;
			set
			{
				// Any int is accepted, including zero and negatives. Only a different value raises
				// the notification.
				if (this.profundidade == value) return;
				this.profundidade = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Profundidade);
			}
		}

		public int NumeroDoLaboratorio
		{
			get => this.numeroDoLaboratorio;
			set
			{
				if (this.numeroDoLaboratorio == value) return;
				this.numeroDoLaboratorio = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoLaboratorio);
			}
		}

		public decimal PhCaCl2
		{
			get => this.phCaCl2;
			set
			{
				// decimal.Equals compares numeric value and ignores scale, so 6.00 arriving when
				// 6.0 is stored returns early. The field keeps 6.0 with one decimal place, which
				// shows when the value is formatted. The other decimal setters follow the same
				// rule.
				if (decimal.Equals(this.phCaCl2, value)) return;
				this.phCaCl2 = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.PhCaCl2);
			}
		}

		public decimal PhSmp
		{
			get => this.phSmp;
			set
			{
				if (decimal.Equals(this.phSmp, value)) return;
				this.phSmp = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.PhSmp);
			}
		}

		public decimal Hal
		{
			get => this.hal;
			set
			{
				if (decimal.Equals(this.hal, value)) return;
				this.hal = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Hal);
			}
		}

		public decimal Al
		{
			get => this.al;
			set
			{
				if (decimal.Equals(this.al, value)) return;
				this.al = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Al);
			}
		}

		public decimal C
		{
			get => this.c;
			set
			{
				if (decimal.Equals(this.c, value)) return;
				this.c = value;
				// Unlike most setters in this class, this one and the setters of N, K, S and V
				// pass a PropertyNames entry to OnPropertyChanged instead of a
				// PropertyChangedEventArgsCache entry.
				this.OnPropertyChanged(PropertyNames.C);
			}
		}

		public decimal N
		{
			get => this.n;
			set
			{
				if (decimal.Equals(this.n, value)) return;
				this.n = value;
				this.OnPropertyChanged(PropertyNames.N);
			}
		}

		public decimal Mo
		{
			get => this.mo;
			set
			{
				if (decimal.Equals(this.mo, value)) return;
				this.mo = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Mo);
			}
		}

		public decimal PMehlich
		{
			get => this.pMehlich;
			set
			{
				if (decimal.Equals(this.pMehlich, value)) return;
				this.pMehlich = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.PMehlich);
			}
		}

		public decimal PResina
		{
			get => this.pResina;
			set
			{
				if (decimal.Equals(this.pResina, value)) return;
				this.pResina = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.PResina);
			}
		}

		public decimal K
		{
			get => this.k;
			set
			{
				// As with C, a change here is reported with PropertyNames.K. Equal values at a
				// different scale, such as 0.30 and 0.3, raise nothing.
				if (decimal.Equals(this.k, value)) return;
				this.k = value;
				this.OnPropertyChanged(PropertyNames.K);
			}
		}

		public decimal Ca
		{
			get => this.ca;
			set
			{
				if (decimal.Equals(this.ca, value)) return;
				this.ca = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Ca);
			}
		}

		public decimal Mg
		{
			get => this.mg;
			set
			{
				if (decimal.Equals(this.mg, value)) return;
				this.mg = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Mg);
			}
		}

		public decimal S
		{
			get => this.s;
			set
			{
				if (decimal.Equals(this.s, value)) return;
				this.s = value;
				this.OnPropertyChanged(PropertyNames.S);
			}
		}

		public decimal Ctc
		{
			get => this.ctc;
			set
			{
				// Ctc is stored exactly as supplied. Nothing in this class computes it from Ca,
				// Mg, K or Hal, or checks it against them.
				if (decimal.Equals(this.ctc, value)) return;
				this.ctc = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.Ctc);
			}
		}

		public decimal V
		{
			get => this.v;
			set
			{
				// V is also stored exactly as supplied, with no bound check. A value above 100 or
				// below zero is kept and reported like any other change.
				if (decimal.Equals(this.v, value)) return;
				this.v = value;
				this.OnPropertyChanged(PropertyNames.V);
			}
		}

		public string AnoFormatado
		{
			get => this.anoFormatado;
			set
			{
				// The ordinal rule from NumeroDaAmostra applies to every string property in this
				// class: case differences count as changes, and so does moving between null and an
				// empty string.
				if (string.Equals(this.anoFormatado, value, System.StringComparison.Ordinal)) return;
				this.anoFormatado = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.AnoFormatado);
			}
		}

		public string NomeDaEmpresa
		{
			get => this.nomeDaEmpresa;
			set
			{
				if (string.Equals(this.nomeDaEmpresa, value, System.StringComparison.Ordinal)) return;
				this.nomeDaEmpresa = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
			}
		}

		public string NomeDaFazenda
		{
			get => this.nomeDaFazenda;
			set
			{
				// Strings are neither trimmed nor normalized, so a name with a trailing space
				// differs from the same name without it and raises a notification.
				if (string.Equals(this.nomeDaFazenda, value, System.StringComparison.Ordinal)) return;
				this.nomeDaFazenda = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDaFazenda);
			}
		}

		public string CodigoDoTalhao
		{
			get => this.codigoDoTalhao;
			set
			{
				if (string.Equals(this.codigoDoTalhao, value, System.StringComparison.Ordinal)) return;
				this.codigoDoTalhao = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.CodigoDoTalhao);
			}
		}

		public string NomeDoTalhao
		{
			get => this.nomeDoTalhao;
			set
			{
				// As the last setter it follows the same order as the others: compare, write, then
				// notify. Handlers therefore read the new value when they query the property.
				if (string.Equals(this.nomeDoTalhao, value, System.StringComparison.Ordinal)) return;
				this.nomeDoTalhao = value;
				this.OnPropertyChanged(PropertyChangedEventArgsCache.NomeDoTalhao);
			}
		}


    }
}
