/*
 * Renders the purchase-requisition approval page with the same steps as the order approval. It
 * loads the requisition and the user through one Repositorio and throws if either is missing. It
 * then fills the header placeholders and expands the commented item-row template once per item.
 * Rows carry only description, unit and quantity; no values or total row are produced.
 */
using System;
using System.Net;
using DataAccess.Context;
using DataTransfer.DTO;
using WebDocumentos.Properties;
using Domain.Compras;
using Domain.Administracao;

namespace WebDocumentos.ViewModel
{
    public class AprovacaoDeRequisicaoDeCompraViewModel
    {
        private readonly Repositorio repositorio = new Repositorio();

        public string GeraHtml(string nomeDoBancoDeDados, string uidRequisicao, int idUsuario, string mensagem)
        {
            string documento = Resources.AprovacaoDeRequisicaoDeCompra;

            var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(uidRequisicao);
            if (requisicao == null)
                throw new Exception("Requisição não encontrada!");
            // Gives the requisition the same repository instance this view model queries with.
            requisicao.Repositorio = repositorio;

            var usuario = repositorio.Usuarios.Consulta(idUsuario);
            if (usuario == null)
                throw new Exception("Usuário não encontrado!");
            usuario.Repositorio = repositorio;

            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));
            documento = documento.Replace("{url}", "/Documentos/RequisicoesDeCompras/Aprova");

            documento = documento.Replace("{nomeDoBancoDeDados}", WebUtility.HtmlEncode(nomeDoBancoDeDados));
            documento = documento.Replace("{uidRequisicao}", WebUtility.HtmlEncode(uidRequisicao));
            documento = documento.Replace("{idUsuario}", idUsuario.ToString());
            documento = documento.Replace("{nomeDoUsuario}", WebUtility.HtmlEncode(usuario.Nome));
            documento = documento.Replace("{mensagem}", WebUtility.HtmlEncode(mensagem ?? string.Empty));

            documento = documento.Replace("{numeroDaRequisicao}", requisicao.Id.ToString());
            documento = documento.Replace("{nomeDoSolicitante}", WebUtility.HtmlEncode(requisicao.NomeDoSolicitante));

            // Cuts the commented row template out and strips its opening key and "-->" to get the
            // bare row markup.
            string blocoItens = extraiTemplante(documento, "<!--template itens");
            string itensDaPlanilha = blocoItens.Replace("<!--template itens", string.Empty).Replace("-->", string.Empty);
            string idados = string.Empty;

            foreach (RequisicaoDeCompraBO.Item i in requisicao.Itens)
            {
                string iplan = itensDaPlanilha;
                iplan = iplan.Replace("{especificacao}", WebUtility.HtmlEncode(i.NomeDoItem));
                iplan = iplan.Replace("{abreviaturaDaUnidade}", WebUtility.HtmlEncode(i.UnidadeDeMedida.Abreviatura));
                // Two to four decimals, so 1.5 becomes "1.50".
                iplan = iplan.Replace("{quantidade}", i.Quantidade.ToString("#,##0.00##"));
                
                idados += iplan;                
            }

            // With no items the block is replaced by an empty string, leaving the table with no
            // rows.
            documento = documento.Replace(blocoItens, idados);

            return documento;
        }

        /// <summary>
        /// Takes the text from the key to the first "--&gt;" in the whole document, so that
        /// "--&gt;" must close this block. A missing key makes Substring throw.
        /// </summary>
        private string extraiTemplante(string documento, string chave)
        {
            int inicio = documento.IndexOf(chave, StringComparison.Ordinal);
            int fim = documento.IndexOf("-->", StringComparison.Ordinal) + 3;
            int tamanho = fim - inicio;

            return documento.Substring(inicio, tamanho);
        }
    }
}
