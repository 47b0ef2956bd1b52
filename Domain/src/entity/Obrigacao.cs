/*
 * Describes an obligation record, either recurring or one-off, mapped by LINQ to SQL: name,
 * periodicity text, due day, starting month and year, working-day and weekend flags, warning days
 * and notification switches. Boolean columns are declared as smallint in the database. Read-only
 * Caption properties turn flags and numbers into display text, and each setter that feeds a
 * caption raises that caption's notification before its own. The ClienteObrigacoes list is not a
 * mapped column; the constructor creates it empty.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;

using System.ComponentModel;

namespace Domain.entity
{
    /// <summary>
    /// Properties without [Column], such as the captions and ClienteObrigacoes, are ignored by the
    /// mapping; the table is named after the class.
    /// </summary>
    [Table]
    public class Obrigacao : BasicEntity
    {
        /// <summary>
        /// Left at 0 on new instances until an insert is submitted and the database-generated value
        /// is read back.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if ((this.id != value))
                {
                    this.id = value;
                    OnPropertyChanged(PropertyNames.Id);
                }

            }
        }

        /// <summary>
        /// Concurrency version column; because byte arrays are compared by reference, a new array
        /// with the same bytes still raises the notification.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                if ((object.Equals(this.timeStamp, value) == false))
                {
                    this.timeStamp = value;
                    OnPropertyChanged(PropertyNames.TimeStamp);
                }

            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this.nome;
            }
            set
            {
                // Ordinal, case-sensitive comparison: changing only letter case counts as a
                // change, and null differs from the empty string.
                if ((string.Equals(this.nome, value, StringComparison.Ordinal) == false))
                {
                    this.nome = value;
                    OnPropertyChanged(PropertyNames.Nome);
                }

            }
        }

        /// <summary>
        /// The smallint DbType keeps this flag as a small integer column, and the mapping converts
        /// between that integer and bool on load and save.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool Recorrente
        {
            get
            {
                return this.recorrente;
            }
            set
            {
                if ((this.recorrente != value))
                {
                    this.recorrente = value;
                    // CaptionRecorrente is computed from this flag and has no setter, so this is
                    // the only place its change gets announced.
                    OnPropertyChanged(PropertyNames.CaptionRecorrente);
                    OnPropertyChanged(PropertyNames.Recorrente);
                }

            }
        }

        [Column]
        public string Periodicidade
        {
            get
            {
                return this.periodicidade;
            }
            set
            {
                if ((string.Equals(this.periodicidade, value, StringComparison.Ordinal) == false))
                {
                    this.periodicidade = value;
                    OnPropertyChanged(PropertyNames.Periodicidade);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool DiaUtil
        {
            get
            {
                return this.diaUtil;
            }
            set
            {
                if ((this.diaUtil != value))
                {
                    this.diaUtil = value;
                    OnPropertyChanged(PropertyNames.CaptionDiaUtil);
                    OnPropertyChanged(PropertyNames.DiaUtil);
                }

            }
        }

        [Column]
        public int Dia
        {
            get
            {
                return this.dia;
            }
            set
            {
                // Any int is accepted, with no check against month length or range. CaptionDia
                // formats it with "##", so 0 shows as empty text.
                if ((this.dia != value))
                {
                    this.dia = value;
                    OnPropertyChanged(PropertyNames.CaptionDia);
                    OnPropertyChanged(PropertyNames.Dia);
                }

            }
        }

        [Column]
        public int MesInicial
        {
            get
            {
                return this.mesInicial;
            }
            set
            {
                // No 1–12 range check is made here; CaptionMesInicial shows the value unpadded
                // together with AnoInicial.
                if ((this.mesInicial != value))
                {
                    this.mesInicial = value;
                    OnPropertyChanged(PropertyNames.CaptionMesInicial);
                    OnPropertyChanged(PropertyNames.MesInicial);
                }

            }
        }

        [Column]
        public int AnoInicial
        {
            get
            {
                return this.anoInicial;
            }
            set
            {
                if ((this.anoInicial != value))
                {
                    this.anoInicial = value;
                    // The year is half of the CaptionMesInicial text, so changing only the year
                    // must also refresh that caption, even though the caption's name mentions only
                    // the month.
                    OnPropertyChanged(PropertyNames.CaptionMesInicial);
                    OnPropertyChanged(PropertyNames.AnoInicial);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool AnteciparDiasNaoUteis
        {
            get
            {
                return this.anteciparDiasNaoUteis;
            }
            set
            {
                if ((this.anteciparDiasNaoUteis != value))
                {
                    this.anteciparDiasNaoUteis = value;
                    // Both display choices come from the bool, so the caption changes every time
                    // this flag does.
                    OnPropertyChanged(PropertyNames.CaptionAnteciparDiasNaoUteis);
                    OnPropertyChanged(PropertyNames.AnteciparDiasNaoUteis);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool DocumentoObrigatorio
        {
            get
            {
                return this.documentoObrigatorio;
            }
            set
            {
                if ((this.documentoObrigatorio != value))
                {
                    this.documentoObrigatorio = value;
                    OnPropertyChanged(PropertyNames.CaptionDocumentoObrigatorio);
                    OnPropertyChanged(PropertyNames.DocumentoObrigatorio);
                }

            }
        }

        [Column]
        public string Observacao
        {
            get
            {
                return this.observacao;
            }
            set
            {
                if ((string.Equals(this.observacao, value, StringComparison.Ordinal) == false))
                {
                    this.observacao = value;
                    OnPropertyChanged(PropertyNames.Observacao);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool Ativo
        {
            get
            {
                return this.ativo;
            }
            set
            {
                if ((this.ativo != value))
                {
                    this.ativo = value;
                    OnPropertyChanged(PropertyNames.CaptionAtivo);
                    OnPropertyChanged(PropertyNames.Ativo);
                }

            }
        }

        [Column]
        public string Tipo
        {
            get
            {
                return this.tipo;
            }
            set
            {
                if ((string.Equals(this.tipo, value, StringComparison.Ordinal) == false))
                {
                    this.tipo = value;
                    OnPropertyChanged(PropertyNames.Tipo);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool PrazoPorCliente
        {
            get
            {
                return this.prazoPorCliente;
            }
            set
            {
                if ((this.prazoPorCliente != value))
                {
                    this.prazoPorCliente = value;
                    // Both CaptionDia and CaptionMesInicial switch to fixed text when this flag is
                    // true and back to the day and month/year when false. That is why both are
                    // notified here: otherwise bound displays would keep the stale form.
                    OnPropertyChanged(PropertyNames.CaptionDia);
                    OnPropertyChanged(PropertyNames.CaptionMesInicial);
                    OnPropertyChanged(PropertyNames.PrazoPorCliente);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool AvisarCliente
        {
            get
            {
                return this.avisarCliente;
            }
            set
            {
                // No caption reads this flag, so only its own notification is raised; the same
                // holds for the other warning switches and the weekend flags below.
                if ((this.avisarCliente != value))
                {
                    this.avisarCliente = value;
                    OnPropertyChanged(PropertyNames.AvisarCliente);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool AvisarUsuario
        {
            get
            {
                return this.avisarUsuario;
            }
            set
            {
                if ((this.avisarUsuario != value))
                {
                    this.avisarUsuario = value;
                    OnPropertyChanged(PropertyNames.AvisarUsuario);
                }

            }
        }

        [Column]
        public int DiasPrimeiroAviso
        {
            get
            {
                return this.diasPrimeiroAviso;
            }
            set
            {
                // No relation to DiasSegundoAviso is enforced, and any int, including zero or a
                // negative number, is stored as given.
                if ((this.diasPrimeiroAviso != value))
                {
                    this.diasPrimeiroAviso = value;
                    OnPropertyChanged(PropertyNames.DiasPrimeiroAviso);
                }

            }
        }

        [Column]
        public int DiasSegundoAviso
        {
            get
            {
                return this.diasSegundoAviso;
            }
            set
            {
                if ((this.diasSegundoAviso != value))
                {
                    this.diasSegundoAviso = value;
                    OnPropertyChanged(PropertyNames.DiasSegundoAviso);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool AvisarClienteAposVencimento
        {
            get
            {
                return this.avisarClienteAposVencimento;
            }
            set
            {
                if ((this.avisarClienteAposVencimento != value))
                {
                    this.avisarClienteAposVencimento = value;
                    OnPropertyChanged(PropertyNames.AvisarClienteAposVencimento);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool AvisarUsuarioAposVencimento
        {
            get
            {
                return this.avisarUsuarioAposVencimento;
            }
            set
            {
                if ((this.avisarUsuarioAposVencimento != value))
                {
                    this.avisarUsuarioAposVencimento = value;
                    OnPropertyChanged(PropertyNames.AvisarUsuarioAposVencimento);
                }

            }
        }

        /// <summary>
        /// These weekend flags are stored independently; nothing in this class combines them with
        /// DiaUtil or the due day.
        /// </summary>
        [Column(DbType = "smallint")]
        public bool IsIncluirSabados
        {
            get
            {
                return this.isIncluirSabados;
            }
            set
            {
                if ((this.isIncluirSabados != value))
                {
                    this.isIncluirSabados = value;
                    OnPropertyChanged(PropertyNames.IsIncluirSabados);
                }

            }
        }

        [Column(DbType = "smallint")]
        public bool IsIncluirDomingos
        {
            get
            {
                return this.isIncluirDomingos;
            }
            set
            {
                if ((this.isIncluirDomingos != value))
                {
                    this.isIncluirDomingos = value;
                    OnPropertyChanged(PropertyNames.IsIncluirDomingos);
                }

            }
        }

        /// <summary>
        /// Not mapped, so the mapping neither loads nor saves it. Only replacing the whole list
        /// passes the reference check in the setter, and item changes surface through BindingList's
        /// own ListChanged event instead.
        /// </summary>
        public BindingList<ClienteObrigacao> ClienteObrigacoes
        {
            get
            {
                return this.clienteObrigacoes;
            }
            set
            {
                if ((object.Equals(this.clienteObrigacoes, value) == false))
                {
                    this.clienteObrigacoes = value;
                    OnPropertyChanged(PropertyNames.ClienteObrigacoes);
                }

            }
        }

        public string CaptionRecorrente
        {
            get
            {
                // No setter; the value follows Recorrente, whose setter announces the change.
                return this.Recorrente ? "Recorrente" : "Simples";
            }
        }

        public string CaptionAtivo
        {
            get
            {
                return this.Ativo ? "Ativo" : "Inativo";
            }
        }

        public string CaptionDiaUtil
        {
            get
            {
                return this.DiaUtil ? "Dia útil" : "Dia fixo";
            }
        }

        public string CaptionAnteciparDiasNaoUteis
        {
            get
            {
                return this.AnteciparDiasNaoUteis ? "Antecipar" : "Adiar";
            }
        }

        public string CaptionDocumentoObrigatorio
        {
            get
            {
                return this.DocumentoObrigatorio ? "Obrigatório" : "Não obrigatório";
            }
        }

        public string CaptionDia
        {
            get
            {
                // PrazoPorCliente takes precedence over Dia. The "##" format drops a zero
                // entirely: Dia 5 gives "5", Dia 15 gives "15" and Dia 0 gives an empty string.
                return this.PrazoPorCliente ? "Ver cliente" : this.Dia.ToString("##");
            }
        }

        public string CaptionMesInicial
        {
            get
            {
                // Month and year are joined without padding: MesInicial 3 and AnoInicial 2024 give
                // "3/2024", and the defaults give "0/0".
                return this.PrazoPorCliente ? "Ver cliente" : this.MesInicial.ToString() + "/" + this.AnoInicial.ToString();
            }
        }

        /// <summary>
        /// The list is assigned through the property, so a ClienteObrigacoes notification is raised
        /// during construction. After that the list is non-null unless a caller assigns null.
        /// </summary>
        public Obrigacao()
        {
            this.ClienteObrigacoes = new BindingList<ClienteObrigacao>();
        }

        /// <summary>
        /// Backing fields are hidden from debugger variable windows so that only the public
        /// properties appear there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool recorrente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string periodicidade;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool diaUtil;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int dia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mesInicial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int anoInicial;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool anteciparDiasNaoUteis;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool documentoObrigatorio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool ativo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tipo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool prazoPorCliente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool avisarCliente;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool avisarUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diasPrimeiroAviso;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int diasSegundoAviso;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool avisarClienteAposVencimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool avisarUsuarioAposVencimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isIncluirSabados;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isIncluirDomingos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BindingList<ClienteObrigacao> clienteObrigacoes;
    }
}
