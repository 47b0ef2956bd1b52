using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class EmitenteDaNFe
    {
        public string CNPJ { get; set; }
        public string CPF { get; set; }

        /// <summary>
        /// The issuer's CNPJ, or its CPF when it has none.
        /// </summary>
        [XmlIgnore]
        public string Item => CNPJ ?? CPF;

        public string xNome { get; set; }
        public string xFant { get; set; }
        public EnderecoDaNFe enderEmit { get; set; }
        public string IE { get; set; }
        public string IM { get; set; }
    }
}
