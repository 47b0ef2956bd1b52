using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.Command
{
    [AddINotifyPropertyChangedInterface]
    public class VinculacaoDeImovelRuralCommand
    {
    }
}
