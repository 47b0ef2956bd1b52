using System;
using System.Collections.Generic;
using PropertyChanged;

namespace MobileDataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AplicacoesDeInsumosMDTO
    {
    }
}
