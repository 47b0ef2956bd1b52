/*
 * Feeds generated inputs to the document services: the PDF merger, the NF-e deserializer and its
 * version check, the multipart form parser and the content-based file type checker. The PDF
 * builder writes a one-page file with an exact cross-reference table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Infra.NFe;
using Infra.Pdf;
using Infra.Service;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Files the services receive and return: uploaded forms, NF-e XML, PDFs to consolidate.
    /// </summary>
    public class DocumentosTests
    {
        /// <summary>
        /// Builds the catalog (object 1), the page tree (2), the page (3) and the content stream
        /// (4). The MediaBox sits on the page tree and reaches the page only by inheritance.
        /// </summary>
        private static byte[] Pdf(string texto)
        {
            // Object numbers follow array order plus one. The stream Length is 22 plus the text:
            // 14 characters before the text and 7 after make 21, and one more covers the newline
            // ahead of endstream.
            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 300 200] >>",
                "<< /Type /Page /Parent 2 0 R /Contents 4 0 R >>",
                string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", 22 + texto.Length, "BT 20 100 Td (" + texto + ") Tj ET"),
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                // Each offset is taken before its object is written. ASCII gives one byte per
                // character, so the builder's length is the byte offset the xref table needs.
                posicoes.Add(pdf.Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objetos[i]);
            }
            int xref = pdf.Length;
            // The table starts at object 0, a free entry with generation 65535, hence one more
            // entry than there are objects.
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objetos.Length + 1);
            foreach (var p in posicoes) pdf.AppendFormat("{0:0000000000} 00000 n \n", p);
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objetos.Length + 1, xref);
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        [Fact]
        public void PdfMergerJoinsThePagesInOrder()
        {
            // ISO-8859-1 maps every byte to one character, so the merged bytes decode without loss
            // for the text searches.
            var resultado = Encoding.GetEncoding("ISO-8859-1").GetString(new PdfMerger().Merge(new List<byte[]> { Pdf("PRIMEIRO"), Pdf("SEGUNDO") }));

            // Object numbers are matched loosely because the merger renumbers them; only two kids
            // and a count of 2 are required.
            Assert.Matches(@"/Type /Pages /Kids \[\d+ 0 R \d+ 0 R\] /Count 2", resultado);
            Assert.True(resultado.IndexOf("PRIMEIRO", StringComparison.Ordinal) < resultado.IndexOf("SEGUNDO", StringComparison.Ordinal));
            // The inherited MediaBox moves into each page, which now points to the new tree.
            Assert.Equal(2, Regex.Matches(resultado, @"/Parent 1 0 R /MediaBox \[0 0 300 200\]").Count);
            Assert.ThrowsAny<Exception>(() => new PdfMerger().Merge(new List<byte[]> { Encoding.ASCII.GetBytes("texto") }));
        }

        /// <summary>
        /// A 4.00 invoice inside nfeProc, carrying only the fields read below; the second item has
        /// no discount.
        /// </summary>
        private const string NFe400 =
            "<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"4.00\"><NFe><infNFe Id=\"NFe35240512345678000190550010000012341000012345\" versao=\"4.00\">" +
            "<ide><natOp>VENDA</natOp><serie>1</serie><nNF>1234</nNF><dhEmi>2024-05-10T10:00:00-03:00</dhEmi><tpNF>1</tpNF><tpAmb>1</tpAmb></ide>" +
            "<emit><CNPJ>12345678000190</CNPJ><xNome>Auto Pecas</xNome><enderEmit><xLgr>Rua A</xLgr><nro>10</nro><xBairro>Centro</xBairro><cMun>3550308</cMun><xMun>Sao Paulo</xMun><UF>SP</UF><CEP>01001000</CEP><fone>1133334444</fone></enderEmit><IE>123</IE></emit>" +
            "<dest><CPF>52998224725</CPF><xNome>Fazenda</xNome><enderDest><xLgr>Estrada</xLgr><nro>1</nro><xBairro>Rural</xBairro><cMun>5103403</cMun><xMun>Cuiaba</xMun><UF>MT</UF></enderDest></dest>" +
            "<det nItem=\"1\"><prod><cProd>1</cProd><vProd>100.00</vProd><vDesc>15.00</vDesc></prod></det>" +
            "<det nItem=\"2\"><prod><vProd>50.50</vProd></prod></det>" +
            "<cobr><dup><nDup>001</nDup><dVenc>2024-06-10</dVenc></dup></cobr>" +
            "<infAdic><infCpl>OS 77 PLACA ABC1234</infCpl></infAdic></infNFe></NFe></nfeProc>";

        [Fact]
        public void NFeDeserializerReadsTheLayoutOfItsVersion()
        {
            var objeto = new NFeDeserializer().Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(NFe400)));

            Assert.True(new VerificadorDeVersaoDeNFe().IsVersaoSuportada(objeto.GetType()));
            // The returned object is the nfe400 infNFe type. Coded fields such as tpAmb and tpNF
            // come back as enum members, while amounts and dates stay strings.
            var nfe = Assert.IsType<nfe400.TNFeInfNFe>(objeto);
            Assert.Equal(nfe400.TAmb._1, nfe.ide.tpAmb);
            Assert.Equal(nfe400.TNFeInfNFeIdeTpNF.Item1, nfe.ide.tpNF);
            Assert.Equal("1234", nfe.ide.nNF);
            // CNPJ and CPF both land in the Item field, for the issuer and the recipient alike.
            Assert.Equal("12345678000190", nfe.emit.Item);
            Assert.Equal("52998224725", nfe.dest.Item);
            Assert.Equal("SP", nfe.emit.enderEmit.UF.ToString());
            Assert.Equal(new[] { "100.00", "50.50" }, nfe.det.Select(d => d.prod.vProd));
            Assert.Null(nfe.det[1].prod.vDesc);
            Assert.Equal("2024-06-10", nfe.cobr.dup.Single().dVenc);
            Assert.Equal("OS 77 PLACA ABC1234", nfe.infAdic.infCpl);
            Assert.Equal(44, nfe.Id.Substring(3).Length);
        }

        [Fact]
        public void NFeDeserializerRefusesOtherVersions()
        {
            // Replace changes both versao attributes, on nfeProc and on infNFe, so no 4.00 marker
            // is left.
            var xml = NFe400.Replace("versao=\"4.00\"", "versao=\"1.10\"");
            Assert.ThrowsAny<Exception>(() => new NFeDeserializer().Deserialize(new MemoryStream(Encoding.UTF8.GetBytes(xml))));
            Assert.False(new VerificadorDeVersaoDeNFe().IsVersaoSuportada(typeof(string)));
        }

        [Fact]
        public void MultipartParserSplitsTheUploadedForm()
        {
            var corpo = "--XyZ\r\n" +
                "Content-Disposition: form-data; name=\"NotaFiscalDePecasPdf\"; filename=\"C:\\docs\\nota.pdf\"\r\nContent-Type: application/pdf\r\n\r\n%PDF-1.4 dados\r\n" +
                "--XyZ\r\n" +
                "Content-Disposition: form-data; name=\"BoletosBancarios\"; filename=\"\"\r\n\r\n\r\n" +
                "--XyZ\r\n" +
                "Content-Disposition: form-data; name=\"outro\"\r\n\r\nvalor\r\n" +
                "--XyZ--\r\n";
            // The boundary is taken from the body itself, and only the named fields are collected,
            // so outro is dropped.
            var parser = new MultipartParser(new MemoryStream(Encoding.UTF8.GetBytes(corpo)), new List<string> { "NotaFiscalDePecasPdf", "BoletosBancarios" });

            Assert.True(parser.Success);
            Assert.Equal(2, parser.StreamContents.Count);
            var pdf = parser.StreamContents[0];
            Assert.True(pdf.IsFile);
            // The client-side folder path is cut off the file name and the extension comes without
            // its dot. The data stops before the CRLF ahead of the next boundary.
            Assert.Equal("nota.pdf", pdf.FileName);
            Assert.Equal("pdf", pdf.FileExtension);
            Assert.Equal("%PDF-1.4 dados", Encoding.UTF8.GetString(pdf.Data));
            Assert.True(string.IsNullOrEmpty(parser.StreamContents[1].FileName));
            Assert.False(new MultipartParser(new MemoryStream(Encoding.UTF8.GetBytes("nada")), null).Success);
        }

        [Theory]
        [InlineData("<?xml version=\"1.0\"?><a><b/></a>", true, false)]
        [InlineData("<a><b></a>", false, false)]
        [InlineData("%PDF-1.7\n...", false, true)]
        public void FileTypeCheckerLooksAtTheContent(string conteudo, bool xml, bool pdf)
        {
            var dados = Encoding.ASCII.GetBytes(conteudo);
            var checker = new FileTypeChecker();
            // IsXml needs well-formed markup, so an unclosed element fails. IsPdf looks for the
            // %PDF header. The image check rejects text and accepts the four bytes given.
            Assert.Equal(xml, checker.IsXml(dados));
            Assert.Equal(pdf, checker.IsPdf(dados));
            Assert.False(checker.IsImage(dados));
            Assert.True(checker.IsImage(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }));
        }
    }
}
