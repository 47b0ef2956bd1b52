/*
 * Holds one assignment of an obligation to a client: the user who handles it, if any, and the
 * client's own day, month and year of the first due date, which are used for obligations with
 * PrazoPorCliente. Each setter returns early when the value is unchanged; otherwise it stores the
 * value and raises a change notice for that property.
 */
using System.Diagnostics;

namespace Domain.Obrigacoes
{
    public class AtribuicaoDeObrigacaoBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idObrigacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? dia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? mesInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? anoInicial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string email;

        public int IdObrigacao
        {
            get => idObrigacao;
            set
            {
                // The early return keeps a notice from being raised for a value that did not
                // change.
                if (idObrigacao == value) return;
                idObrigacao = value;
                NotifyPropertyChanged(PropertyNames.IdObrigacao);
            }
        }

        public int IdCliente
        {
            get => idCliente;
            set
            {
                if (idCliente == value) return;
                idCliente = value;
                NotifyPropertyChanged(PropertyNames.IdCliente);
            }
        }

        /// <summary>
        /// Assignments with no user are skipped when the schedule is built.
        /// </summary>
        public int? IdUsuario
        {
            get => idUsuario;
            set
            {
                if (idUsuario == value) return;
                idUsuario = value;
                NotifyPropertyChanged(PropertyNames.IdUsuario);
            }
        }

        /// <summary>
        /// Read with .Value only when the obligation's PrazoPorCliente is set. A null then makes
        /// the due-date calculation fail, and the assignment gets no dates.
        /// </summary>
        public int? Dia
        {
            get => dia;
            set
            {
                if (dia == value) return;
                dia = value;
                NotifyPropertyChanged(PropertyNames.Dia);
            }
        }

        public int? MesInicial
        {
            get => mesInicial;
            set
            {
                if (mesInicial == value) return;
                mesInicial = value;
                NotifyPropertyChanged(PropertyNames.MesInicial);
            }
        }

        public int? AnoInicial
        {
            get => anoInicial;
            set
            {
                if (anoInicial == value) return;
                anoInicial = value;
                NotifyPropertyChanged(PropertyNames.AnoInicial);
            }
        }

        public string Email
        {
            get => email;
            set
            {
                if (email == value) return;
                email = value;
                NotifyPropertyChanged(PropertyNames.Email);
            }
        }
    }
}
