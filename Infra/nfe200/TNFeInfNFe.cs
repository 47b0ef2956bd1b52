using System.Xml.Serialization;
using Infra.NFe;

namespace nfe200
{
    /// <summary>
    /// The infNFe element of an NF-e in layout 2.00, as NFeDeserializer reads it.
    /// </summary>
    [XmlType(Namespace = NFeDeserializer.Namespace)]
    [XmlRoot("infNFe", Namespace = NFeDeserializer.Namespace)]
    public class TNFeInfNFe : InformacoesDaNFe
    {
        public Ide ide { get; set; }

        [XmlType("TNFeInfNFeIde", Namespace = NFeDeserializer.Namespace)]
        public class Ide
        {
            public string natOp { get; set; }
            public string serie { get; set; }
            public string nNF { get; set; }
            /// <summary>
            /// Issue date as yyyy-MM-dd (layout 2.00 has no time).
            /// </summary>
            public string dEmi { get; set; }
            public TNFeInfNFeIdeTpNF tpNF { get; set; }
            public TAmb tpAmb { get; set; }
        }
    }
}
