/*
 * Produces the confirmation page after a purchase-order approval. Its only placeholder is the logo
 * link, and a null database name yields an empty query value.
 */
using System;
using DataAccess.Context;
using WebDocumentos.Properties;

namespace WebDocumentos.ViewModel
{
    public class FeedbackAprovacaoDeOrdemDeCompraViewModel
    {
        public string GeraHtml(string nomeDoBancoDeDados)
        {
            string documento = Resources.FeedbakAprovacaoDeOrdemDeCompra;

            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));

            return documento;
        }
    }
}
