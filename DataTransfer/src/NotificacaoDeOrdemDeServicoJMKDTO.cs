/*
 * Holds the data of a notification that sends a service order to an email account, identified by
 * account, order id and order number, with send date, URL, address and text. Every property setter
 * follows one pattern: it compares the incoming value with the backing field, returns early when
 * they are equal, and otherwise stores the value and then passes the matching member of
 * PropertyChangedEventArgsCache to the inherited Alterou. Reassigning an unchanged value therefore
 * raises no notification.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Objeto de transferência que representa uma notificação de envio de ordem de serviço para uma empresa DORNEVO.
    /// </summary>
    public class NotificacaoDeOrdemDeServicoJMKDTO : DTOBase
    {
        #region Campos
        /// <summary>
        /// Hides each backing field from debugger variable windows, so only the properties are
        /// listed there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idContaDeEmail;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idOrdemDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 numeroDaOS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDoEnvio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String url;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String texto;
        #endregion

        public Int32 IdContaDeEmail
        {
            get { return idContaDeEmail; }
            set
            {
                // Returning before the assignment means setting 5 when the field already holds 5
                // leaves Alterou uncalled.
                if (idContaDeEmail == value)
                    return;
                idContaDeEmail = value;
                // Alterou runs only after the field is updated, so any handler reading
                // IdContaDeEmail sees the new value.
                Alterou(PropertyChangedEventArgsCache.IdContaDeEmail);
            }
        }
        
        public Int32 IdOrdemDeServico
        {
            get { return idOrdemDeServico; }
            set
            {
                if (idOrdemDeServico == value)
                    return;
                idOrdemDeServico = value;
                Alterou(PropertyChangedEventArgsCache.IdOrdemDeServico);
            }
        }

        public Int32 NumeroDaOS
        {
            get { return numeroDaOS; }
            set
            {
                if (numeroDaOS == value)
                    return;
                numeroDaOS = value;
                Alterou(PropertyChangedEventArgsCache.NumeroDaOS);
            }
        }

        public DateTime DataDoEnvio
        {
            get { return dataDoEnvio; }
            set
            {
                // DateTime equality compares ticks only, so a UTC value and a Local value with the
                // same ticks count as equal and raise no notification.
                if (dataDoEnvio == value)
                    return;
                dataDoEnvio = value;
                Alterou(PropertyChangedEventArgsCache.DataDoEnvio);
            }
        }
        
        public String Url
        {
            get { return url; }
            set
            {
                // Ordinal comparison is case-sensitive, so "A" replacing "a" notifies, and null
                // replacing an empty string also notifies because the two are not equal.
                if (String.Equals(url, value, StringComparison.Ordinal))
                    return;
                url = value;
                Alterou(PropertyChangedEventArgsCache.Url);
            }
        }

        public String Email
        {
            get { return email; }
            set
            {
                if (String.Equals(email, value, StringComparison.Ordinal))
                    return;
                email = value;
                Alterou(PropertyChangedEventArgsCache.Email);
            }
        }

        public String Texto
        {
            get { return texto; }
            set
            {
                if (String.Equals(texto, value, StringComparison.Ordinal))
                    return;
                texto = value;
                Alterou(PropertyChangedEventArgsCache.Texto);
            }
        }
    }
}
