/*
 * Serializable, change-notifying carrier for an MDFe authorization notice; its only logic is the
 * date setter.
 */
using System;

using Infra.TypeExtension;

using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    [Serializable]
    public class AvisoDeAutorizacaoDeUsoDeMDFeDTO
    {
        private DateTime dataDeEmissao;

        public int IdMDFe { get; set; }

        public DateTime DataDeEmissao
        {
            get { return dataDeEmissao; }
            // Every assigned date passes through ToUtc before it is stored, so reads return the
            // converted value.
            set { dataDeEmissao = value.ToUtc(); }
        }

        public string NumeroProtocoloAutorizacao { get; set; }

        public string ChaveDeAcesso { get; set; }

        public string ArquivoXml { get; set; }
    }
}
