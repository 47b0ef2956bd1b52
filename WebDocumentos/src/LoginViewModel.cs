/*
 * Fills the login page template with the database name, the form target "Login" and the logo link
 * for that database.
 */
using System;
using System.Net;
using WebDocumentos.Properties;
using DataAccess.Context;

namespace WebDocumentos.ViewModel
{
    public class LoginViewModel
    {
        public string GeraHtml(string nomeDoBancoDeDados)
        {
            string documento = Resources.Login;

            // The name is HTML-encoded for the page here, while the logo link below URL-escapes
            // the same value for its query string.
            documento = documento.Replace("{nomeDoBancoDeDados}", WebUtility.HtmlEncode(nomeDoBancoDeDados));
            documento = documento.Replace("{url}", "Login");
            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));

            return documento;
        }
    }
}
