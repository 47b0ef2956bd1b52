/*
 * An adjustment value for one billable item, with its justification and the row version.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AjusteDeValorDeFaturavelDTO
    {
        public int IdFaturavel { get; set; }
        public string Justificativa { get; set; }
        public byte[] TimeStamp { get; set; }
        public decimal ValorAjuste { get; set; }
    }
}
