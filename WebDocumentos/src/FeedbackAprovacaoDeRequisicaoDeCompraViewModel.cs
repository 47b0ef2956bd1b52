/*
 * Builds the confirmation page shown after acting on a purchase requisition, filling the logo link
 * and a message chosen by the action taken.
 */
using System;
using DataAccess.Context;
using DataTransfer.DTO;
using WebDocumentos.Properties;

namespace WebDocumentos.ViewModel
{
    public class FeedbackAprovacaoDeRequisicaoDeCompraViewModel
    {
        public string GeraHtml(string nomeDoBancoDeDados, string acao)
        {
            string documento = Resources.FeedbackAprovacaoDeRequisicaoDeCompra;

            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));

            // Matching is exact and case-sensitive. A null action, or any value other than
            // "Aprovar", "Reprovar" or "SolicitarProvidencias", leaves the {mensagem} placeholder
            // in the page unreplaced.
            switch (acao)
            {
                case "Aprovar":
                    documento = documento.Replace("{mensagem}", "Aprovação registrada");
                    break;

                case "Reprovar":
                    documento = documento.Replace("{mensagem}", "Reprovação registrada");
                    break;

                case "SolicitarProvidencias":
                    documento = documento.Replace("{mensagem}", "Requisição retornada para providências");
                    break;
            }

            return documento;
        }
    }
}
