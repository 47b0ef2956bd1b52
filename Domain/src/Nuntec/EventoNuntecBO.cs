/*
 * Holds one event record (timestamp, origin, data text and exception text) as a bindable business
 * object. Each setter leaves the field alone and raises no notice when the value is unchanged, so
 * listeners only hear about real changes.
 */
using System;
using System.Diagnostics;

namespace Domain.Nuntec
{
    public class EventoNuntecBO : BasicBO
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so only the properties show
        /// there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataEHora;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string origem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dados;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string excecoes;

        #region Propriedades

        public DateTime DataEHora
        {
            get => dataEHora;
            set
            {
                // DateTime equality compares ticks only, so values that differ just in Kind count
                // as unchanged.
                if (dataEHora == value) return;
                dataEHora = value;
                RaisePropertiesChanged(PropertyNames.DataEHora);
            }
        }

        public string Origem
        {
            get => origem;
            set
            {
                // Ordinal comparison is case-sensitive: "abc" to "ABC" raises a notice, null to
                // null does not, and null to an empty string does.
                if (string.Equals(origem, value, StringComparison.Ordinal)) return;
                origem = value;
                RaisePropertiesChanged(PropertyNames.Origem);
            }
        }

        public string Dados
        {
            get => dados;
            set
            {
                if (string.Equals(dados, value, StringComparison.Ordinal)) return;
                dados = value;
                RaisePropertiesChanged(PropertyNames.Dados);
            }
        }

        public string Excecoes
        {
            get => excecoes;
            set
            {
                if (string.Equals(excecoes, value, StringComparison.Ordinal)) return;
                excecoes = value;
                RaisePropertiesChanged(PropertyNames.Excecoes);
            }
        }

        #endregion
    }
}
