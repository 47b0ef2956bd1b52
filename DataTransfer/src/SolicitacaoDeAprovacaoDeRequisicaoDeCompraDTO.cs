/*
 * Asks for approval of one purchase requisition and names the destination user ids. The id list
 * starts out empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class SolicitacaoDeAprovacaoDeRequisicaoDeCompraDTO
    {
        public int IdRequisicao { get; set; }
        public List<int> IdsUsuariosDeDestino { get; set; } = new List<int>();
    }
}
