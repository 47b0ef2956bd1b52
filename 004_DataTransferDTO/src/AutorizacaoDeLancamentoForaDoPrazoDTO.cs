using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class AutorizacaoDeLancamentoForaDoPrazoDTO
    {
        public int IdUsuario { get; set; }
        public string Motivo { get; set; }
        public string PeriodoDeReferencia { get; set; }
        public string PeriodoDeVigencia { get; set; }
    }
}
