/*
 * Wraps one editable talhao record, which is null until set. UnidadeDeArea is a separate string
 * kept on the wrapper, outside the record. TeorDeArgila is the record's only nullable number.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EditaTalhaoDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class TalhaoDTO
        {
            public decimal AreaUtil { get; set; }
            public string Codigo { get; set; }
            public int IdAnoAgricola { get; set; }
            public int IdFazenda { get; set; }
            public int IdTalhao { get; set; }
            public string Nome { get; set; }
            public int? TeorDeArgila { get; set; }
        }

        public TalhaoDTO Talhao { get; set; }
        public string UnidadeDeArea { get; set; }
    }
}
