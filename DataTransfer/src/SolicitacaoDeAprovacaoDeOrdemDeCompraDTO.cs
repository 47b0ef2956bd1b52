/*
 * Asks for approval of one purchase order and lists the user ids to notify. The list starts out
 * empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SolicitacaoDeAprovacaoDeOrdemDeCompraDTO
    {
        public int IdOrdem { get; set; }
        public List<int> IdsUsuariosDeDestino { get; set; } = new List<int>();
    }
}
