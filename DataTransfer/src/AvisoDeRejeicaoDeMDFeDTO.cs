/*
 * Serializable, change-notifying record of a rejected MDFe, holding its identifier and reason.
 */
using System;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    [Serializable]
    public class AvisoDeRejeicaoDeMDFeDTO
    {
        public int IdMDFe { get; set; }
        
        public string Motivo { get; set; }
    }
}
