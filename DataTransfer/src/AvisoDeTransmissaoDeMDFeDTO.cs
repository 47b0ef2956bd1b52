/*
 * Serializable, change-notifying record of a transmitted MDFe, pairing its identifier with a
 * receipt number.
 */
using PropertyChanged;
using System;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    [Serializable]
    public class AvisoDeTransmissaoDeMDFeDTO
    {
        public int IdMDFe { get; set; }
        
        public string NumeroReciboSefaz { get; set; }
    }
}
