using System.IO;
using System.Linq;
using System.Xml;

namespace Infra.Service
{
    /// <summary>
    /// Tells a file's type from its content, not its name. Null or empty data is no type.
    /// </summary>
    public class FileTypeChecker
    {
        /// <summary>
        /// True when the data is a well-formed XML document.
        /// </summary>
        public bool IsXml(byte[] dados)
        {
            if (dados == null || dados.Length == 0) return false;
            try
            {
                using (var leitor = XmlReader.Create(new MemoryStream(dados), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                    while (leitor.Read()) { }
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when "%PDF-" appears within the first 1024 bytes, as readers accept it.
        /// </summary>
        public bool IsPdf(byte[] dados)
        {
            if (dados == null) return false;
            byte[] assinatura = { 0x25, 0x50, 0x44, 0x46, 0x2D };
            int limite = System.Math.Min(1024, dados.Length - assinatura.Length);
            for (int i = 0; i <= limite; i++)
                if (Comeca(dados, assinatura, i)) return true;
            return false;
        }

        /// <summary>
        /// True for JPEG, PNG, GIF, BMP and TIFF signatures.
        /// </summary>
        public bool IsImage(byte[] dados)
        {
            if (dados == null) return false;
            return Comeca(dados, new byte[] { 0xFF, 0xD8, 0xFF })
                || Comeca(dados, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A })
                || Comeca(dados, new byte[] { 0x47, 0x49, 0x46, 0x38 })
                || Comeca(dados, new byte[] { 0x42, 0x4D })
                || Comeca(dados, new byte[] { 0x49, 0x49, 0x2A, 0x00 })
                || Comeca(dados, new byte[] { 0x4D, 0x4D, 0x00, 0x2A });
        }

        private static bool Comeca(byte[] dados, byte[] assinatura, int posicao = 0)
        {
            return dados.Length >= posicao + assinatura.Length
                && !assinatura.Where((b, i) => dados[posicao + i] != b).Any();
        }
    }
}
