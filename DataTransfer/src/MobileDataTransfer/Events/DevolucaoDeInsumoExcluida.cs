/*
 * Names one input-return movement to delete by IdMovimento within the order IdOrdem.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class DevolucaoDeInsumoExcluida
    {
        public int IdMovimento { get; set; }
        public int IdOrdem { get; set; }
    }
}
