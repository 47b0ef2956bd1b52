/*
 * Returns the confirmation page shown after attachments are sent, filling only the logo link with
 * the URL-escaped database name, where null becomes empty.
 */
using System;
using DataAccess.Context;
using WebDocumentos.Properties;

namespace WebDocumentos.ViewModel
{
    public class FeedbackAnexosDaOrdemDeServicoDORNEVOViewModel
    {
        public string GeraHtml(string nomeDoBancoDeDados)
        {
            string documento = Resources.FeedbakAnexosDaOrdemDeServicoDORNEVO;

            documento = documento.Replace("{logotipo}", $"Logotipo?nomeDoBancoDeDados={Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty)}");

            return documento;
        }
    }
}
