using System.Xml.Serialization;

namespace Infra.NFe
{
    /// <summary>
    /// An address as enderEmit and enderDest give it; UF is the state's two-letter code.
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class EnderecoDaNFe
    {
        public string xLgr { get; set; }
        public string nro { get; set; }
        public string xCpl { get; set; }
        public string xBairro { get; set; }
        public string cMun { get; set; }
        public string xMun { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string fone { get; set; }
    }
}
