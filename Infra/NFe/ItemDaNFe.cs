/*
 * Maps one det item of an NF-e to its prod amounts.
 */
using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class ItemDaNFe
    {
        public ProdutoDaNFe prod { get; set; }
    }
}
