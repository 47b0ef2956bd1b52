/*
 * Names one service-order record to delete by the pair IdOrdem and IdApontamento.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class ApontamentoDeOrdemDeServicoExcluido
    {
        public int IdApontamento { get; set; }
        public int IdOrdem { get; set; }
    }
}
