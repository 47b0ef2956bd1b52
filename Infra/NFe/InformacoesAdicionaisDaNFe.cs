using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class InformacoesAdicionaisDaNFe
    {
        /// <summary>
        /// The issuer's free text (informações complementares).
        /// </summary>
        public string infCpl { get; set; }
    }
}
