/*
 * Stores one record of a transaction performed in the application: the user, the client address
 * and machine, the screen, the time and the duration. Each setter stores and notifies only when
 * the value differs. Strings are compared ordinally and nullable values with Object.Equals.
 * TransacaoRealizadaFactory fills these same fields, mostly into the matching DTO.
 */
using DataTransfer.DTO;
using Domain.dto;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class TransacaoRealizadaBO : BasicBO
    {
        #region Campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String ip;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String transacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nomeDoComputador;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String nomeDoUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String tela;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32? idOrigem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String descricao;

        /// <summary>
        /// Duracao is a DateTime rather than a TimeSpan. The factory encodes an elapsed time as the
        /// time of day of a date, so 90 seconds becomes 00:01:30 and DateTime.Today stands for
        /// zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? duracao;


            #endregion

        #region Propriedades

        public String Ip
        {
            get { return ip; }
            set { if (String.Equals(ip, value, StringComparison.Ordinal)) return; ip = value; Notifique("Ip"); }
        }

        public String Transacao
        {
            get { return transacao; }
            // Written as a negated test instead of an early return, with the same effect as the
            // other setters.
            set { if (!String.Equals(transacao, value, StringComparison.Ordinal)) { transacao = value; Notifique("Transacao"); } }
        }

        public String NomeDoComputador
        {
            get { return nomeDoComputador; }
            set { if (String.Equals(nomeDoComputador, value, StringComparison.Ordinal)) return; nomeDoComputador = value; Notifique("NomeDoComputador"); }
        }

        public String NomeDoUsuario
        {
            get { return nomeDoUsuario; }
            set { if (String.Equals(nomeDoUsuario, value, StringComparison.Ordinal)) return; nomeDoUsuario = value; Notifique("NomeDoUsuario"); }
        }

        public DateTime DataEHora
        {
            get { return dataEHora; }
            // DateTime.Equals compares ticks only, so two values with the same ticks but a
            // different Kind count as equal and do not notify.
            set { if (DateTime.Equals(dataEHora, value)) return; dataEHora = value; Notifique("DataEHora"); }
        }

        public String Tela
        {
            get { return tela; }
            set { if (String.Equals(tela, value, StringComparison.Ordinal)) return; tela = value; Notifique("Tela"); }
        }

        public Int32? IdOrigem
        {
            get { return idOrigem; }
            set { if (Object.Equals(idOrigem, value)) return; idOrigem = value; Notifique("IdOrigem"); }
        }

        public String Descricao
        {
            get { return descricao; }
            set { if (String.Equals(descricao, value, StringComparison.Ordinal)) return; descricao = value; Notifique("Descricao"); }
        }

        public DateTime? Duracao
        {
            get { return duracao; }
            set { if (Object.Equals(duracao, value)) return; duracao = value; Notifique("Duracao"); }
        }

        #endregion Propriedades
    }
}
