/*
 * Keeps the Codigo and Nome text values. Each setter calls OnPropertyChanged with its JsonLabels
 * key only when the new text differs from the stored one.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;
using Infra;

namespace Domain.Financeiro

{
    public class BancoBO : BasicBO
    {
       
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigo;
        public string Codigo
        {
            get => this.codigo;
            set
            {
                // The ordinal comparison is case-sensitive, so "abc" to "ABC" raises a
                // notification, while null to null returns early without one.
                int semAlteracao = string.Equals(this.codigo, value, StringComparison.Ordinal) ? 1 : 0;
                if (semAlteracao != 0)
                    return;
                this.codigo = value;
                this.OnPropertyChanged(JsonLabels.Codigo);
            }
        }

        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get => this.nome;
            set
            {
                int semAlteracao = string.Equals(this.nome, value, StringComparison.Ordinal) ? 1 : 0;
                if (semAlteracao != 0)
                    return;
                this.nome = value;
                this.OnPropertyChanged(JsonLabels.Nome);
            }
        }
    }
}
