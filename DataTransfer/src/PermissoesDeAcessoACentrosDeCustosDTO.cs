/*
 * Carries one user's cost-centre access list, where each nested entry pairs a cost centre and its
 * business-unit name with an allowed flag and an optional permission id. The outer object and
 * every entry raise PropertyChanged independently. Toggling an entry's flag notifies listeners of
 * that entry only, not listeners of the outer object.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
namespace DataTransfer.DTO
{
    public class PermissoesDeAcessoACentrosDeCustosDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idUsuario;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<PermissoesDeAcessoACentrosDeCustosDTO.CentroDeCustos> centrosDeCustos;

        public event PropertyChangedEventHandler PropertyChanged;

        public int IdUsuario
        {
            get => this.idUsuario;
            set
            {
                // Plain integer comparison; setting the current id again raises no event.
                if (this.idUsuario == value)
                    return;
                this.idUsuario = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdUsuario)));
            }
        }

        public List<PermissoesDeAcessoACentrosDeCustosDTO.CentroDeCustos> CentrosDeCustos
        {
            get => this.centrosDeCustos;
            set
            {
                // List<T> does not override Equals, so this compares references. Adding or
                // removing items in the current list raises nothing here, while assigning a new
                // list with identical contents does raise the event.
                if (object.Equals(this.centrosDeCustos, value))
                    return;
                this.centrosDeCustos = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(CentrosDeCustos)));
            }
        }

        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            this.PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// One row of the access list; its own event lets a bound view react to per-row edits
        /// without involving the outer object.
        /// </summary>
        public class CentroDeCustos : INotifyPropertyChanged
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isAcessoPermitido;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int? idPermissao;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idCentroDeCustos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDoCentroDeCustos;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeDaUnidadeDeNegocio;

            public event PropertyChangedEventHandler PropertyChanged;

            public bool IsAcessoPermitido
            {
                get => this.isAcessoPermitido;
                set
                {
                    // Flipping false to true or back raises the event; reassigning the same flag
                    // does not.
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
                    // Nullable Equals treats two nulls as equal and null as different from 0, so
                    // moving from null to 0 raises the event.
                    if (this.idPermissao.Equals(value))
                        return;
                    this.idPermissao = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdPermissao)));
                }
            }

            public int IdCentroDeCustos
            {
                get => this.idCentroDeCustos;
                set
                {
                    if (this.idCentroDeCustos == value)
                        return;
                    this.idCentroDeCustos = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCentroDeCustos)));
                }
            }

            public string NomeDoCentroDeCustos
            {
                get => this.nomeDoCentroDeCustos;
                set
                {
                    // Ordinal comparison is case-sensitive and culture-free: "Sede" to "SEDE"
                    // raises the event, and null and empty string count as different values.
                    if (string.Equals(this.nomeDoCentroDeCustos, value, System.StringComparison.Ordinal))
                        return;
                    this.nomeDoCentroDeCustos = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoCentroDeCustos)));
                }
            }

            public string NomeDaUnidadeDeNegocio
            {
                get => this.nomeDaUnidadeDeNegocio;
                set
                {
                    if (string.Equals(this.nomeDaUnidadeDeNegocio, value, System.StringComparison.Ordinal))
                        return;
                    this.nomeDaUnidadeDeNegocio = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDaUnidadeDeNegocio)));
                }
            }

            /// <summary>
            /// Each instance has its own handler list; subscribing to the outer object does not
            /// subscribe to its entries.
            /// </summary>
            [DebuggerNonUserCode]
            protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            {
                this.PropertyChanged?.Invoke(this, eventArgs);
            }
        }
    }
}
