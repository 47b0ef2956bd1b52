/*
 * Wraps a single editable farm record in Fazenda, which starts null. The wrapper and the nested
 * class each get Fody's PropertyChanged, so both replacing Fazenda and editing its fields notify.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EditaFazendaDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class FazendaDTO
        {
            public int IdEmpresa { get; set; }
            public int IdFazenda { get; set; }
            public int IdUnidade { get; set; }
            public string InscricaoEstadual { get; set; }
            public bool IsAtiva { get; set; }
            public string Nome { get; set; }
        }

        public FazendaDTO Fazenda { get; set; }
    }
}
