/*
 * Holds three Int32 ids, an optional Int32 id and a Decimal quantity, each behind a property whose
 * setter stores the new value and calls the inherited OnRaisePropertyChanged with the matching
 * PropertyNames entry. The setter does both only when the value really differs, so listeners get
 * one notification per actual change and none for a repeated assignment.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class DestinoDeBateladaDeRacaoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idBateladaOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idItemDePedidoOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idPedidoOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Nullable<Int32> idItemOrdemDeCarregamentoOld;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Decimal quantidadeOld;
        public Int32 IdBatelada
        {
            get { return idBateladaOld; }
            set
            {
                if (idBateladaOld == value)
                    return;
                idBateladaOld = value;
                OnRaisePropertyChanged(PropertyNames.IdBatelada);
            }
        }
        public Int32 IdItemDePedido
        {
            get { return idItemDePedidoOld; }
            set
            {
                if (idItemDePedidoOld == value)
                    return;
                idItemDePedidoOld = value;
                OnRaisePropertyChanged(PropertyNames.IdItemDePedido);
            }
        }
        public Int32 IdPedido
        {
            get { return idPedidoOld; }
            set
            {
                if (idPedidoOld == value)
                    return;
                idPedidoOld = value;
                OnRaisePropertyChanged(PropertyNames.IdPedido);
            }
        }
        public Nullable<Int32> IdItemOrdemDeCarregamento
        {
            get { return idItemOrdemDeCarregamentoOld; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null as different from 0, so
                // clearing an id that is already null raises nothing, while switching between null
                // and 0 does notify.
                if (Nullable.Equals(idItemOrdemDeCarregamentoOld, value))
                    return;
                idItemOrdemDeCarregamentoOld = value;
                OnRaisePropertyChanged(PropertyNames.IdItemOrdemDeCarregamento);
            }
        }
        public Decimal Quantidade
        {
            get { return quantidadeOld; }
            set
            {
                // Decimal equality compares numeric value and ignores scale, so assigning 5.00
                // over 5.0 returns here and keeps the old stored scale without a notification.
                if (Decimal.Equals(quantidadeOld, value))
                    return;
                quantidadeOld = value;
                OnRaisePropertyChanged(PropertyNames.Quantidade);
            }
        }
    }
}
