/*
 * Stores one column-visibility preference: for a given user id, screen name and column name,
 * whether that column is shown. The four properties use the same compare-then-notify setters as
 * the other business objects, raising a change notice through the inherited OnPropertyChanged only
 * when a value differs.
 */
using Constants.Enums;
using DataTransfer.DTO;
using Infra;
using System;
using System.Diagnostics;

namespace Domain.Administracao
{
    public class PreferenciaDeColunaBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;
        public int IdUsuario
        {
            get => idUsuario;
            set
            {
                // The user id is stored as given; zero is accepted like any other int.
                if (idUsuario == value) return;
                idUsuario = value;
                this.OnPropertyChanged(JsonLabels.IdUsuario);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaTela;
        public string NomeDaTela
        {
            get => nomeDaTela;
            set
            {
                if (String.Equals(nomeDaTela, value, StringComparison.Ordinal)) return;
                nomeDaTela = value;
                this.OnPropertyChanged(JsonLabels.NomeDaTela);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nomeDaColuna;
        public string NomeDaColuna
        {
            get => nomeDaColuna;
            set
            {
                // Column and screen names are compared ordinally, so names that differ only in
                // case are distinct values.
                if (String.Equals(nomeDaColuna, value, StringComparison.Ordinal)) return;
                nomeDaColuna = value;
                this.OnPropertyChanged(JsonLabels.NomeDaColuna);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isVisivel;
        public bool IsVisivel
        {
            get => isVisivel;
            set
            {
                if (isVisivel == value) return;
                isVisivel = value;
                this.OnPropertyChanged(JsonLabels.IsVisivel);
            }
        }
    }
}
