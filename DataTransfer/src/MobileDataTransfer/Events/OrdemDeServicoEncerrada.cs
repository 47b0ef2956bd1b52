/*
 * Reports that the service order IdOrdem was closed; it carries nothing else.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class OrdemDeServicoEncerrada
    {
        public int IdOrdem { get; set; }
    }
}
