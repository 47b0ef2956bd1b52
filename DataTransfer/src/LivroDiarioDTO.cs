/*
 * Groups a period's journal entries, as DiarioContabilDTO.Lancamento rows, with the companies'
 * names in one string.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class LivroDiarioDTO
    {
        public string Periodo { get; set; }
        public string NomesDasEmpresas { get; set; }
        public List<DiarioContabilDTO.Lancamento> Lancamentos { get; set; }
    }
}
