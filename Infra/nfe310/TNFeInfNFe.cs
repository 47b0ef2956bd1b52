using System.Xml.Serialization;
using Infra.NFe;

namespace nfe310
{
    /// <summary>
    /// The infNFe element of an NF-e in layout 3.10, as NFeDeserializer reads it.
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
            /// Issue date and time with offset, e.g. 2017-05-10T10:00:00-03:00.
            /// </summary>
            public string dhEmi { get; set; }
            public TNFeInfNFeIdeTpNF tpNF { get; set; }
            public TAmb tpAmb { get; set; }
        }
    }
}
