using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class DestinatarioDaNFe
    {
        public string CNPJ { get; set; }
        public string CPF { get; set; }
        public string idEstrangeiro { get; set; }

        /// <summary>
        /// The addressee's CNPJ, CPF or foreign id, whichever the invoice carries.
        /// </summary>
        [XmlIgnore]
        public string Item => CNPJ ?? CPF ?? idEstrangeiro;

        public string xNome { get; set; }
        public EnderecoDaNFe enderDest { get; set; }
        public string IE { get; set; }
    }
}
