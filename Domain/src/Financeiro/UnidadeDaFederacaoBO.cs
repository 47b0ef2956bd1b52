using System;
using System.Diagnostics;
using System.Dynamic;
using Constants.Enums;

namespace Domain.Financeiro
{
    /// <summary>
    /// Each setter stores the new value before calling OnPropertyChanged, so any handler reading the property sees
    /// the updated value.
    /// </summary>
    public class UnidadeDaFederacaoBO : BasicBO
    {
        public string Sigla
        {
            get => _sigla;
            set
            {
                // Ordinal comparison means a change only in letter case still counts as a change
                // and raises the notification; an equal value, including null to null, returns
                // without notifying.
                if (string.Equals(_sigla, value, StringComparison.Ordinal)) return;
                _sigla = value;
                OnPropertyChanged(JsonLabels.Sigla);
            }
        }

        public string Nome
        {
            get => _nome;
            set
            {
                if (string.Equals(_nome, value, StringComparison.Ordinal)) return;
                _nome = value;
                OnPropertyChanged(JsonLabels.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _sigla;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nome;
    }
}
