using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Infra.NFe
{
    /// <summary>
    /// Reads an NF-e XML (an NFe element, or an nfeProc that wraps one) into the infNFe type of
    /// its layout version.
    /// </summary>
    public class NFeDeserializer
    {
        public const string Namespace = "http://www.portalfiscal.inf.br/nfe";

        /// <summary>
        /// Returns an nfe200, nfe310 or nfe400 TNFeInfNFe according to the infNFe versao
        /// attribute. XML without infNFe, or with another version, throws.
        /// </summary>
        public object Deserialize(Stream xml)
        {
            var documento = XDocument.Load(xml);
            var infNFe = documento.Descendants(XName.Get("infNFe", Namespace)).FirstOrDefault();
            if (infNFe == null) throw new Exception("O arquivo não contém uma NF-e (infNFe não encontrado)");

            var versao = (string)infNFe.Attribute("versao");
            System.Type tipo;
            switch (versao)
            {
                case "2.00": tipo = typeof(nfe200.TNFeInfNFe); break;
                case "3.10": tipo = typeof(nfe310.TNFeInfNFe); break;
                case "4.00": tipo = typeof(nfe400.TNFeInfNFe); break;
                default: throw new Exception(string.Format("Versão {0} da NF-e não suportada", versao));
            }
            using (var leitor = infNFe.CreateReader())
                return new XmlSerializer(tipo).Deserialize(leitor);
        }
    }
}
