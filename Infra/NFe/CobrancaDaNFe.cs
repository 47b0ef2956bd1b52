/*
 * Maps the NF-e cobr element to its dup entries and their due dates.
 */
using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class CobrancaDaNFe
    {
        [XmlElement("dup")]
        public DuplicataDaNFe[] dup { get; set; }
    }
}
