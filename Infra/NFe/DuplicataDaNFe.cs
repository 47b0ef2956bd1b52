using System.Xml.Serialization;

namespace Infra.NFe
{
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public class DuplicataDaNFe
    {
        /// <summary>
        /// Due date as yyyy-MM-dd.
        /// </summary>
        public string dVenc { get; set; }
    }
}
