using System.Xml.Serialization;
using Infra.NFe;

namespace nfe310
{
    /// <summary>
    /// The operation of an NF-e: 0 entrada (incoming), 1 saída (outgoing).
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public enum TNFeInfNFeIdeTpNF
    {
        [XmlEnum("0")] Item0,
        [XmlEnum("1")] Item1
    }
}
