/*
 * Reports a new input application. Its fields match AplicacaoDeInsumoAlterada one for one, and its
 * UidAplicacao is the key that the change and delete events also carry.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class AplicacaoDeInsumoIncluida
    {
        public decimal Area { get; set; }
        public DateTime Data { get; set; }
        public decimal Dose { get; set; }
        public int IdItemDeEstoque { get; set; }
        public int IdLavoura { get; set; }
        public int IdLocalDeArmazenagem { get; set; }
        public decimal QuantidadeTotal { get; set; }
        public Guid UidAplicacao { get; set; }
    }
}
