using System.Xml.Serialization;

namespace Infra.NFe
{
    /// <summary>
    /// The parts of an NF-e's infNFe element that every layout version shares and that the
    /// program reads: key, issuer, addressee, items, billing and additional information. Each
    /// layout (nfe200, nfe310, nfe400) adds its own ide.
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    public abstract class InformacoesDaNFe
    {
        /// <summary>
        /// "NFe" followed by the 44-digit access key.
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        public EmitenteDaNFe emit { get; set; }

        public DestinatarioDaNFe dest { get; set; }

        [XmlElement("det")]
        public ItemDaNFe[] det { get; set; }

        public CobrancaDaNFe cobr { get; set; }

        public InformacoesAdicionaisDaNFe infAdic { get; set; }
    }
}
