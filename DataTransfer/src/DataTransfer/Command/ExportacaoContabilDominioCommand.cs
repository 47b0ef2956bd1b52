/*
 * Asks for an accounting export for one company over a date range; nothing here checks that
 * DataInicial is not after DataFinal.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.Command
{
    [AddINotifyPropertyChangedInterface]
    public class ExportacaoContabilDominioCommand
    {
        public DateTime DataFinal { get; set; }
        public DateTime DataInicial { get; set; }
        public int IdEmpresa { get; set; }
    }
}
