/*
 * Renders the purchase-order approval page. It loads the order and the user through one
 * Repositorio and throws if either is missing. It then fills the header placeholders and expands
 * the commented item-row template once per item, plus a TOTAL row. Finally it adds notices about
 * items without requisitions and, for dual-authority orders, about the first approval.
 * extraiTemplante cuts the item block out of the already-filled document, and the later Replace
 * swaps that exact text for the generated rows.
 */
using System;
using System.Linq;
using System.Net;
using DataAccess.Context;
using Domain.Compras;
using Domain.Administracao;
using WebDocumentos.Properties;

namespace WebDocumentos.ViewModel
{
    public class AprovacaoDeOrdemDeCompraViewModel
    {
        /// <summary>
        /// One repository per view-model instance. It is also assigned to the loaded order and user
        /// so they share this same instance.
        /// </summary>
        private readonly Repositorio repositorio = new Repositorio();
        public string GeraHtml(string nomeDoBancoDeDados, string uidOrdemDeCompra, int idUsuario, string mensagem)
        {
            string documento = Resources.AprovacaoDeOrdemDeCompra;

            var ordem = repositorio.OrdensDeCompras.Consulta(uidOrdemDeCompra);
            // A missing order or user stops rendering with a plain Exception before any
            // placeholder is filled.
            if (ordem == null)
                throw new Exception("Ordem não encontrada!");
            ordem.Repositorio = repositorio;

            var usuario = repositorio.Usuarios.Consulta(idUsuario);
            if (usuario == null)
                throw new Exception("Usuário não encontrado!");
            usuario.Repositorio = repositorio;

            documento = documento.Replace("{logotipo}", "Logotipo?nomeDoBancoDeDados=" + Uri.EscapeDataString(nomeDoBancoDeDados ?? string.Empty));
            documento = documento.Replace("{url}", "/Documentos/OrdensDeCompras/Aprova");

            documento = documento.Replace("{nomeDoBancoDeDados}", WebUtility.HtmlEncode(nomeDoBancoDeDados));
            documento = documento.Replace("{uidOrdemDeCompra}", WebUtility.HtmlEncode(uidOrdemDeCompra));
            documento = documento.Replace("{idUsuario}", idUsuario.ToString());
            documento = documento.Replace("{nomeDoUsuario}", WebUtility.HtmlEncode(usuario.Nome));
            documento = documento.Replace("{mensagem}", WebUtility.HtmlEncode(mensagem ?? string.Empty));

            documento = documento.Replace("{numeroDaOC}", ordem.Id.ToString());
            documento = documento.Replace("{nomeDoFornecedor}", WebUtility.HtmlEncode(ordem.Fornecedor.Nome));
            documento = documento.Replace("{enderecoDeEntrega}", WebUtility.HtmlEncode(ordem.EnderecoDeEntrega));
            documento = documento.Replace("{condicoesDePagamento}", WebUtility.HtmlEncode(ordem.CondicaoDePagamento));
            documento = documento.Replace("{valorTotal}", ordem.Total.ToString("#,##0.00"));

            // The row template is held inside an HTML comment. Stripping the opening key and the
            // "-->" leaves the bare row markup to copy per item.
            string blocoItens = extraiTemplante(documento, "<!--template itens");
            string itensDaPlanilha = blocoItens.Replace("<!--template itens", string.Empty).Replace("-->", string.Empty);
            string idados = string.Empty;
            foreach (OrdemDeCompraBO.ItemBO i in ordem.Itens)
            {
                string iplan = itensDaPlanilha;
                iplan = iplan.Replace("{especificacao}", WebUtility.HtmlEncode(i.NomeDoItem));
                iplan = iplan.Replace("{abreviaturaDaUnidade}", WebUtility.HtmlEncode(i.UnidadeDeMedida.Abreviatura));
                // "#,##0.00##" shows two to four decimals: 1.5 becomes "1.50" and 2.12345 becomes
                // "2.1235".
                iplan = iplan.Replace("{quantidade}", i.Quantidade.ToString("#,##0.00##"));
                iplan = iplan.Replace("{valorDaCompra}", i.ValorDaCompra.ToString("#,##0.00"));

                idados += iplan;
            }

            {
                // The summary row reuses the item template with the label TOTAL, a blank unit and
                // quantity, and the order total as its value.
                string iplan = itensDaPlanilha;
                iplan = iplan.Replace("{especificacao}", "TOTAL");
                iplan = iplan.Replace("{abreviaturaDaUnidade}", string.Empty);
                iplan = iplan.Replace("{quantidade}", string.Empty);
                iplan = iplan.Replace("{valorDaCompra}", ordem.Total.ToString("#,##0.00"));
                // Every occurrence of the text "cell" in this row's markup becomes "sumario", so
                // the total row's markup differs from the item rows'.
                iplan = iplan.Replace("cell", "sumario");

                idados += iplan;
            }

        // The whole commented block, markers included, is replaced by the generated rows. With no
        // items, only the TOTAL row remains.
        documento = documento.Replace(blocoItens, idados);

            // The notice appears if at least one item has null or empty Origens.
            string mensagemDeOrdemSemRequisicao = ordem.Itens.Any(i => i.Origens == null || !i.Origens.Any()) ? "Ordem emitida sem requisição de compra!" : string.Empty;
            documento = documento.Replace("{mensagemDeOrdemSemRequisicao}", mensagemDeOrdemSemRequisicao);

            // For orders without dual authority the placeholder is simply cleared.
            string primeiraAprovacao = ordem.IsRequerDuplaAlcada ? obtemDadosDaPrimeiraAprovacao(ordem) : string.Empty;
            documento = documento.Replace("{primeiraAprovacao}", primeiraAprovacao);

            return documento;
        }

        /// <summary>
        /// Returns the text from the key to the end of the first "--&gt;" anywhere in the document,
        /// so no other "--&gt;" may appear before the key's block. If the key is absent, IndexOf
        /// gives -1 and Substring throws.
        /// </summary>
        private string extraiTemplante(string documento, string chave)
        {
            int inicio = documento.IndexOf(chave, StringComparison.Ordinal);
            int fim = documento.IndexOf("-->", StringComparison.Ordinal) + 3;
            int tamanho = fim - inicio;

            return documento.Substring(inicio, tamanho);
        }

        /// <summary>
        /// Uses the first entry of Aprovacoes in collection order, or a pending message when there
        /// are none. The approver's name is HTML-encoded because the string goes straight into the
        /// page.
        /// </summary>
        private string obtemDadosDaPrimeiraAprovacao(OrdemDeCompraBO ordem)
        {
            if (!ordem.Aprovacoes.Any())
                return "Primeira aprovação ainda não realizada";

            var aprovacao = ordem.Aprovacoes.First();
            return $"Primeira aprovação em {aprovacao.DataEHora:dd/MM/yyyy HH:mm} por {WebUtility.HtmlEncode(aprovacao.NomeDoUsuario)}";
        }
    }
}
