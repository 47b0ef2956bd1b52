using System.Xml.Serialization;

namespace Infra.NFe
{
    /// <summary>
    /// An item's amounts as the XML writes them (dot as decimal separator); the optional ones are
    /// null when absent.
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class ProdutoDaNFe
    {
        public string vProd { get; set; }
        public string vFrete { get; set; }
        public string vSeg { get; set; }
        public string vDesc { get; set; }
        public string vOutro { get; set; }
    }
}
