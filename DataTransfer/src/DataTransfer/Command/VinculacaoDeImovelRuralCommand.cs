using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.Command
{
    /// <summary>
    /// Links the lines of the given IRPF entries to a rural property; a null property unlinks them.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class VinculacaoDeImovelRuralCommand
    {
        public List<int> IdsLancamentos { get; set; }
        public int? IdImovelRural { get; set; }
    }
}
