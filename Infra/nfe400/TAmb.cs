using System.Xml.Serialization;
using Infra.NFe;

namespace nfe400
{
    /// <summary>
    /// The environment an NF-e was issued in: 1 production, 2 homologation (test).
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public enum TAmb
    {
        [XmlEnum("1")] _1,
        [XmlEnum("2")] _2
    }
}
