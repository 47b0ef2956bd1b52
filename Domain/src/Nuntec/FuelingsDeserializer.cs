/*
 * Parses the text into an XmlDocument with no resolver, saves it to a memory stream, and reads it
 * back with XmlSerializer. The reader it uses ignores DTDs and resolves nothing external.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Domain.Nuntec
{
    /// <summary>
    /// Deserializador de arquivo fuelings.xml da Nuntec.
    /// </summary>
    public class FuelingsDeserializer
    {
        /// <summary>
        /// Desserializa o arquivo fuelings.xml da Nuntec
        /// </summary>
        public fuelings Deserialize(string xmlString)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xmlString);

            var xmlStream = new MemoryStream();
            doc.Save(xmlStream);
            // Save leaves the stream at its end, so it is rewound before it is read.
            xmlStream.Position = 0;

            var xmlTextReader = new XmlTextReader(xmlStream) { XmlResolver = null, DtdProcessing = DtdProcessing.Ignore };
            var xmlSerializer = new XmlSerializer(typeof(fuelings));
            return (fuelings)xmlSerializer.Deserialize(xmlTextReader);
        }
    }
}
