/*
 * Holds the choices of a maintenance-schedule filter: an on/off switch for each criterion and,
 * beside each switch, the ids, situation names or period to filter by. The class raises
 * PropertyChanged itself through its own event and NotifyPropertyChanged. Each setter stores and
 * notifies only when the new value differs. The derived IsIncluir properties and the copy methods
 * live in the other part of this partial class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.ComponentModel;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Referências:
    ///BasicPeriodo [DTO]
    /// </summary>
    public partial class FiltroDaAgendaDeManutencoesDTO : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Each IsFiltrar switch only records whether a criterion is on. Nothing here clears or
        /// checks the matching list or period when a switch changes.
        /// </summary>
        bool isFiltrarCategorias;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public bool IsFiltrarCategorias { get { return isFiltrarCategorias; } set { if (isFiltrarCategorias != value) { isFiltrarCategorias = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsFiltrarCategorias); } } }

        bool isFiltrarTiposDeManutencao;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public bool IsFiltrarTiposDeManutencao { get { return isFiltrarTiposDeManutencao; } set { if (isFiltrarTiposDeManutencao != value) { isFiltrarTiposDeManutencao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsFiltrarTiposDeManutencao); } } }

        bool isFiltrarUnidadesDeNegocio;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public bool IsFiltrarUnidadesDeNegocio { get { return isFiltrarUnidadesDeNegocio; } set { if (isFiltrarUnidadesDeNegocio != value) { isFiltrarUnidadesDeNegocio = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsFiltrarUnidadesDeNegocio); } } }

        bool isFiltrarSituacoes;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public bool IsFiltrarSituacoes { get { return isFiltrarSituacoes; } set { if (isFiltrarSituacoes != value) { isFiltrarSituacoes = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsFiltrarSituacoes); } } }

        bool isFiltrarPeriodoRealizacao;
        /// <summary>
        ///O período de realização será filtrado[non-nullable]
        /// </summary>
        public bool IsFiltrarPeriodoRealizacao { get { return isFiltrarPeriodoRealizacao; } set { if (isFiltrarPeriodoRealizacao != value) { isFiltrarPeriodoRealizacao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsFiltrarPeriodoRealizacao); } } }

        /// <summary>
        /// Lists are compared by reference, so assigning a different list notifies even when its
        /// items match, while Add, Remove or Clear on the stored list notify nothing. All list
        /// fields start null until assigned.
        /// </summary>
        System.Collections.Generic.List<int> idsCategorias;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Collections.Generic.List<int> IdsCategorias { get { return idsCategorias; } set { if (idsCategorias != value) { idsCategorias = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdsCategorias); } } }

        System.Collections.Generic.List<int> idsTiposDeManutencao;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Collections.Generic.List<int> IdsTiposDeManutencao { get { return idsTiposDeManutencao; } set { if (idsTiposDeManutencao != value) { idsTiposDeManutencao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdsTiposDeManutencao); } } }

        System.Collections.Generic.List<int> idsUnidadesDeNegocio;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Collections.Generic.List<int> IdsUnidadesDeNegocio { get { return idsUnidadesDeNegocio; } set { if (idsUnidadesDeNegocio != value) { idsUnidadesDeNegocio = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdsUnidadesDeNegocio); } } }

        /// <summary>
        /// Besides Situacoes itself, the setter announces IsIncluirRealizadas and
        /// IsIncluirARealizar, because both are computed from this list and have no setter of their
        /// own. Without this, a bound view would keep showing stale values. Editing the stored list
        /// in place skips all three notifications.
        /// </summary>
        System.Collections.Generic.List<string> situacoes;
        /// <summary>
        ///Lista de situações de manutenção[non-nullable]
        /// </summary>
        public System.Collections.Generic.List<string> Situacoes { get { return situacoes; } set { if (situacoes != value) { situacoes = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsIncluirRealizadas); this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IsIncluirARealizar); this.NotifyPropertyChanged(PropertyChangedEventArgsCache.Situacoes); } } }

        BasicPeriodoDTO periodoRealizacao;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public BasicPeriodoDTO PeriodoRealizacao { get { return periodoRealizacao; } set { if (periodoRealizacao != value) { periodoRealizacao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.PeriodoRealizacao); } } }

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-made delegate field behind the
        /// event, so subscribers are left out when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [DebuggerNonUserCode]
        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the event into a local first means a subscriber that leaves on another
            // thread between the null test and the call cannot leave a null delegate to invoke.
            // With no subscribers, nothing happens.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

    }
}
