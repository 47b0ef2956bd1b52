/*
 * Builds the attachment-submission page for a service order by filling a resource template. It
 * loads the order through OrdemDeServicoFrotasReader, substitutes the text placeholders, and then
 * reveals optional sections according to the order's flags. Each optional section sits between a
 * marker pair such as "<!-- NotaFiscalDePecasXml" and "NotaFiscalDePecasXml -->". Deleting both
 * markers makes the enclosed HTML live; leaving them keeps it commented out.
 */
using System;
using System.Net;
using DataAccess.Context;
using WebDocumentos.Properties;
using DataTransfer.DTO;
using DataAccess.Reader;
using DataTransfer.Interfaces;
using Infra.Service;

namespace WebDocumentos.ViewModel
{
    public class AnexosDaOrdemDeServicoDORNEVOViewModel
    {
        public string GeraHtml(string nomeDoBancoDeDados, string uidOrdemDeServico, string mensagem)
        {
            string documento = Resources.AnexosDaOrdemDeServicoDORNEVO;

            var ordem = new OrdemDeServicoFrotasReader().ConsultaOrdem(uidOrdemDeServico);

            // A null message becomes empty, and HTML-encoding makes characters such as < and &
            // show as text instead of markup.
            documento = documento.Replace("{mensagem}", WebUtility.HtmlEncode(mensagem ?? string.Empty));

            documento = documento.Replace("{nomeDoBancoDeDados}", WebUtility.HtmlEncode(nomeDoBancoDeDados));

            documento = documento.Replace("{uidOrdemDeServico}", WebUtility.HtmlEncode(uidOrdemDeServico));
            // The order number is numeric, so it is inserted without encoding.
            documento = documento.Replace("{numeroDaOS}", ordem.DetalhesDaOrdem.Numero.ToString());
            documento = documento.Replace("{nomeDoFornecedor}", WebUtility.HtmlEncode(ordem.DetalhesDoFornecedor.Nome));
            documento = documento.Replace("{cnpjDoFornecedor}", WebUtility.HtmlEncode(new FormatadorDeCnpjCpf().Formata(ordem.DetalhesDoFornecedor.Cnpj)));
            // "#,##0.00" uses the current culture's separators, so with invariant culture 1234.5
            // becomes "1,234.50". A null ValorBruto leaves the field empty.
            documento = documento.Replace("{valorPecas}", ordem.ItensDaOrdem.Pecas.ValorBruto?.ToString("#,##0.00") ?? string.Empty);
            documento = documento.Replace("{valorServicos}", ordem.ItensDaOrdem.Servicos.ValorBruto?.ToString("#,##0.00") ?? string.Empty);
            documento = documento.Replace("{valorTotal}", ordem.ItensDaOrdem.Total.ValorBruto?.ToString("#,##0.00") ?? string.Empty);

            documento = documento.Replace("{url}", "/Documentos/OrdensDeServicos/RecebeAnexos");
            // The database name is URL-escaped here because it lands in a query string, while the
            // {nomeDoBancoDeDados} field above is HTML-encoded for the page.
            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));

            // Example: an order with parts that requires both XML and PDF reveals both parts
            // sections. An order without parts reveals neither, whatever it requires.
            if (ordem.IsContemPecas && ordem.IsExigeXml)
                documento = documento.Replace("<!-- NotaFiscalDePecasXml", "").Replace("NotaFiscalDePecasXml -->", "");
            if (ordem.IsContemPecas && ordem.IsExigePdf)
                documento = documento.Replace("<!-- NotaFiscalDePecasPdf", "").Replace("NotaFiscalDePecasPdf -->", "");

            if (ordem.IsContemServicos && ordem.IsExigeXml)
                documento = documento.Replace("<!-- NotaFiscalDeServicosXml", "").Replace("NotaFiscalDeServicosXml -->", "");
            if (ordem.IsContemServicos && ordem.IsExigePdf)
                documento = documento.Replace("<!-- NotaFiscalDeServicosPdf", "").Replace("NotaFiscalDeServicosPdf -->", "");

            // The complementary-invoice section appears only when PDF is required and at least one
            // loss value is positive. A null loss value compares as false.
            if ((ordem.ItensDaOrdem.PrejuizoPecas.ValorBruto > 0 || ordem.ItensDaOrdem.PrejuizoServicos.ValorBruto > 0) && ordem.IsExigePdf)
                documento = documento.Replace("<!-- NotaFiscalComplementar", "").Replace("NotaFiscalComplementar -->", "");

            if (ordem.IsExigeRse)
                documento = documento.Replace("<!-- RequisicaoDeServicosExternos", "").Replace("RequisicaoDeServicosExternos -->", "");

            if (ordem.IsExigeAutorizacaoDeServico)
                documento = documento.Replace("<!-- AutorizacaoDeServico", "").Replace("AutorizacaoDeServico -->", "");

            // This section depends on the supplier's flag, not on the order's requirements.
            if (ordem.DetalhesDoFornecedor.IsEmiteBoleto)
                documento = documento.Replace("<!-- BoletosBancarios", "").Replace("BoletosBancarios -->", "");

            return documento;
        }
    }

}
