/*
 * Carries one user's business-unit access list with the same shape as the cost-centre version. An
 * outer object holds a user id and a list; each nested entry holds an allowed flag, an optional
 * permission id, a unit id and a unit name. Each setter stores the value and raises
 * PropertyChanged only when it differs from the current one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoAUnidadesDeNegociosDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PermissoesDeAcessoAUnidadesDeNegociosDTO.Unidade> unidades;

        public event PropertyChangedEventHandler PropertyChanged;

        public int IdUsuario
        {
            get => this.idUsuario;
            set
            {
                if (this.idUsuario == value)
                    return;
                this.idUsuario = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUsuario)));
            }
        }

        public List<PermissoesDeAcessoAUnidadesDeNegociosDTO.Unidade> Unidades
        {
            get => this.unidades;
            set
            {
                // Reference comparison for the list: in-place edits go unnoticed by this event,
                // and only assigning a different list instance notifies.
                if (object.Equals(this.unidades, value))
                    return;
                this.unidades = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Unidades)));
            }
        }

        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            this.PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Notifications from an entry reach only that entry's subscribers; the outer object does
        /// not forward them.
        /// </summary>
        public class Unidade : INotifyPropertyChanged
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isAcessoPermitido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idPermissao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idUnidadeDeNegocio;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidade;

            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsAcessoPermitido
            {
                get => this.isAcessoPermitido;
                set
                {
                    // Bool equality means only a real flip between true and false notifies.
                    if (this.isAcessoPermitido == value)
                        return;
                    this.isAcessoPermitido = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAcessoPermitido)));
                }
            }

            public int? IdPermissao
            {
                get => this.idPermissao;
                set
                {
                    // A null permission id and 0 are distinct, so clearing an id of 0 back to null
                    // raises the event; null to null does not.
                    if (this.idPermissao.Equals(value))
                        return;
                    this.idPermissao = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdPermissao)));
                }
            }

            public int IdUnidadeDeNegocio
            {
                get => this.idUnidadeDeNegocio;
                set
                {
                    // A zero or negative id is stored like any other; no range is checked.
                    if (this.idUnidadeDeNegocio == value)
                        return;
                    this.idUnidadeDeNegocio = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUnidadeDeNegocio)));
                }
            }

            public string NomeDaUnidade
            {
                get => this.nomeDaUnidade;
                set
                {
                    // Case-sensitive ordinal compare: changing only letter case notifies, and
                    // replacing null with an empty name also notifies.
                    if (string.Equals(this.nomeDaUnidade, value, System.StringComparison.Ordinal))
                        return;
                    this.nomeDaUnidade = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaUnidade)));
                }
            }

            [DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                // With no subscriber this does nothing; subscribers run after the field already
                // holds the new value.
                this.PropertyChanged?.Invoke(this, eventArgs);
            }
        }
    }
}
