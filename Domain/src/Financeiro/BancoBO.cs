using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using Constants.Enums;
using Infra;

namespace Domain.Financeiro

{
    /// <summary>
    /// A bank record with a code and a name.
    /// </summary>
    public class BancoBO : BasicBO
    {
       
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigo;
        public string Codigo
        {
            get => this.codigo;
            set
            {
                BancoBO bancoBo = this;
                // Comparison is ordinal and case-sensitive, so a change in letter case counts as a
                // change. Null equals null, so it raises none.
                int num = string.Equals(this.codigo, value, StringComparison.Ordinal) ? 1 : 0;
                string str = value;
                if (num != 0)
                    return;
                this.codigo = str;
                bancoBo.OnPropertyChanged(JsonLabels.Codigo);
            }
        }

        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get => this.nome;
            set
            {
                BancoBO bancoBo = this;
                // Same rule as Codigo: an exact ordinal match is treated as no change.
                int num = string.Equals(this.nome, value, StringComparison.Ordinal) ? 1 : 0;
                string str = value;
                if (num != 0)
                    return;
                this.nome = str;
                bancoBo.OnPropertyChanged(JsonLabels.Nome);
            }
        }
    }
}
