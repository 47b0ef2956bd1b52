/*
 * Serializable, change-notifying record of a rejected MDFe event: identifier, event and reason.
 */
using System;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    [Serializable]
    public class AvisoDeRejeicaoDeEventoDeMDFeDTO
    {
        public int IdMDFe { get; set; }

        public string Evento { get; set; }

        public string Motivo { get; set; }
    }
}
