using Constants.Enums;
using DataTransfer.DTO;
using Infra;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    /// <summary>
    /// One user's visibility choice for a single column on a single screen. The user, screen name
    /// and column name identify the preference, and IsVisivel holds the choice.
    /// </summary>
    public class PreferenciaDeColunaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                PreferenciaDeColunaBO pBO = this;
                if (idUsuario == value) return;
                idUsuario = value;
                pBO.OnPropertyChanged(JsonLabels.IdUsuario);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaTela;
        public string NomeDaTela
        {
            get => nomeDaTela;
            set
            {
                PreferenciaDeColunaBO pBO = this;
                // Ordinal comparison, so screen names that differ only in case count as different
                // values.
                if (String.Equals(nomeDaTela, value, StringComparison.Ordinal)) return;
                nomeDaTela = value;
                pBO.OnPropertyChanged(JsonLabels.NomeDaTela);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaColuna;
        public string NomeDaColuna
        {
            get => nomeDaColuna;
            set
            {
                PreferenciaDeColunaBO pBO = this;
                // Column names are also compared ordinally, so a difference only in case is a
                // change.
                if (String.Equals(nomeDaColuna, value, StringComparison.Ordinal)) return;
                nomeDaColuna = value;
                pBO.OnPropertyChanged(JsonLabels.NomeDaColuna);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isVisivel;
        public bool IsVisivel
        {
            get => isVisivel;
            set
            {
                PreferenciaDeColunaBO pBO = this;
                if (isVisivel == value) return;
                isVisivel = value;
                pBO.OnPropertyChanged(JsonLabels.IsVisivel);
            }
        }
    }
}
