/*
 * Reports a withdrawal of Quantidade of one stock item from one storage place for order IdOrdem,
 * at DataReferencia. It has the same shape as DevolucaoDeInsumoIncluida.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class RetiradaDeInsumoIncluida
    {
        public DateTime DataReferencia { get; set; }
        public int IdItemDeEstoque { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        public int IdOrdem { get; set; }
        public decimal Quantidade { get; set; }
    }
}
