/*
 * Names an input application to delete by its Guid UidAplicacao alone.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.Events
{
    [AddINotifyPropertyChangedInterface]
    public class AplicacaoDeInsumoExcluida
    {
        public Guid UidAplicacao { get; set; }
    }
}
