/*
 * Holds a user id, a reason text and two BasicPeriodoDTO periods, one of reference and one of
 * validity, and raises change notifications through the PropertyChanged attribute.
 */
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
        public BasicPeriodoDTO PeriodoDeReferencia { get; set; }
        public BasicPeriodoDTO PeriodoDeVigencia { get; set; }
    }
}
