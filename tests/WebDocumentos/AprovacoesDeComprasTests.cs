/*
 * Renders the approval pages for a purchase order and a purchase requisition, each found by its
 * uid, and checks their HTML. Seeded names contain &, < and >, so the escaped output is checked
 * too. The tests cover the order's total row, the first-approval line and the notice for an order
 * without a requisition, the requisition's item block, and the errors raised when the document or
 * the user cannot be found. Each test opens a work unit on the test database and finalizes it in
 * finally.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using Domain.entity;
using Tests.DataAccess;
using WebDocumentos.ViewModel;
using Xunit;

namespace Tests.WebDocumentos
{
    /// <summary>
    /// The approval pages an approver opens from the e-mail link: the purchase order's and the
    /// purchase requisition's, each read by its uid.
    /// </summary>
    [Collection("MariaDB")]
    public class AprovacoesDeComprasTests
    {
        /// <summary>
        /// System parameter that the order test sets per case. It is deleted in finally so it does
        /// not carry over into other tests.
        /// </summary>
        private const string Alcada = "ALCADA_APROVACAO_COMPRAS";

        /// <summary>
        /// Cases: with no parameter, both lines are empty. With "2" and neither an approval nor a
        /// requisition, the page shows both the missing-approval text and the no-requisition
        /// notice. With "2", an approval and a requisition, it shows the first approval with its
        /// time and the escaped user name, and no notice.
        /// </summary>
        [Theory]
        [InlineData(null, false, true, "", "")]
        [InlineData("2", false, false, "Primeira aprovação ainda não realizada", "Ordem emitida sem requisição de compra!")]
        [InlineData("2", true, true, "Primeira aprovação em 05/03/2050 14:07 por ANA &amp; BIA", "")]
        public void TheOrderPageShowsTheOrderItsTotalRowTheFirstApprovalForDoubleSignOffAndAnOrderWithoutRequisition(string alcada, bool comAprovacao, bool comRequisicao, string primeiraAprovacao, string aviso)
        {
            var uid = Guid.NewGuid();
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // The & in the user's name and the angle brackets in the supplier's name test the
                // page's HTML escaping.
                var usuario = new UsuarioEntity { Nome = "ANA & BIA", Senha = "x", Ativo = true };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FERRAGENS <SUL>", Juridica = true, IsFornecedor = true, Ativo = true };
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "KG", IsAtiva = true, Multiplo = 1 };
                db.GetTable<UsuarioEntity>().InsertOnSubmit(usuario);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                if (alcada != null)
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = Alcada, Valor = alcada });
                db.SubmitChanges();
                var ordem = new OrdemDeCompraEntity { Uid = uid, IdFornecedor = fornecedor.Id, IdEmpresa = 1, IdMoeda = 1, DataDeElaboracao = new DateTime(2050, 3, 1), EnderecoDeEntrega = "RUA A, 10", CondicaoDePagamento = "30 DIAS", Total = 1500m };
                db.GetTable<OrdemDeCompraEntity>().InsertOnSubmit(ordem);
                db.SubmitChanges();
                var item = new ItemDeOrdemDeCompraEntity { IdOrdem = ordem.Id, Discriminacao = "ARAME", IdUnidadeDeMedida = unidade.Id, Quantidade = 2.5m, ValorDaCompra = 1500m };
                db.GetTable<ItemDeOrdemDeCompraEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // An origin row ties the order item to a requisition item. Without it the page
                // shows the no-requisition notice.
                if (comRequisicao)
                    db.GetTable<OrigemDeItemDeOrdemDeCompraEntity>().InsertOnSubmit(new OrigemDeItemDeOrdemDeCompraEntity { IdItemDeOrdem = item.Id, IdItemDeRequisicao = 1, Quantidade = 2.5m });
                // An APROVAÇÃO transaction on the order's screen with IdOrigem set to the order id
                // stands for the first approval.
                if (comAprovacao)
                    db.GetTable<TransacaoRealizada>().InsertOnSubmit(new TransacaoRealizada { Tela = "ORDENS DE COMPRAS", Transacao = "APROVAÇÃO", IdOrigem = ordem.Id, NomeDoUsuario = "ANA & BIA", DataEHora = new DateTime(2050, 3, 5, 14, 7, 0) });
                db.SubmitChanges();

                var html = new AprovacaoDeOrdemDeCompraViewModel().GeraHtml("fazenda", uid.ToString(), usuario.Id, null);

                Assert.Contains("<h1>Ordem de compra " + ordem.Id + "</h1>", html);
                Assert.Contains("<p>Fornecedor: FERRAGENS &lt;SUL&gt;</p>", html);
                Assert.Contains("<p>Condições de pagamento: 30 DIAS</p>", html);
                // Quantity 2.5 is shown as 2.50 and 1500 as 1,500.00.
                Assert.Contains("<td class=\"cell\">ARAME</td><td class=\"cell\">KG</td><td class=\"cell\">2.50</td><td class=\"cell\">1,500.00</td>", html);
                Assert.Contains("<td class=\"sumario\">TOTAL</td><td class=\"sumario\"></td><td class=\"sumario\"></td><td class=\"sumario\">1,500.00</td>", html);
                Assert.Contains("<p>Usuário: ANA &amp; BIA</p>", html);
                // Line endings are normalized to \n so that the notice line and the approval line,
                // which follow each other, match on any platform. When both texts are empty the
                // expected text is two empty paragraphs.
                Assert.Contains("<p>" + aviso + "</p>\n<p>" + primeiraAprovacao + "</p>", html.Replace("\r\n", "\n"));
                Assert.Contains("action=\"/Documentos/OrdensDeCompras/Aprova\"", html);
            }
            finally
            {
                // A fresh GetDb is needed here because the try block's variable is out of scope.
                var db = WorkingUnit.GetDb();
                db.GetTable<ParametroDeSistemaEntity>().DeleteAllOnSubmit(db.GetTable<ParametroDeSistemaEntity>().Where(p => p.Nome == Alcada).ToList());
                db.SubmitChanges();
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// A requisition with one item must show that item's row. A requisition without items must
        /// drop the row, and in both cases no template marker or placeholder may remain.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheRequisitionPageListsItsItemsOrDropsTheItemBlockWhenItHasNone(bool comItens)
        {
            var uid = Guid.NewGuid();
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var usuario = new UsuarioEntity { Nome = "CARLOS", Senha = "x", Ativo = true };
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "UN", IsAtiva = true, Multiplo = 1 };
                db.GetTable<UsuarioEntity>().InsertOnSubmit(usuario);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                var requisicao = new RequisicaoDeCompraEntity { Uid = uid, Data = new DateTime(2050, 4, 1), IdEmpresa = 1, NomeDoSolicitante = "JOAO & FILHOS" };
                db.GetTable<RequisicaoDeCompraEntity>().InsertOnSubmit(requisicao);
                db.SubmitChanges();
                if (comItens)
                    db.GetTable<ItemDeRequisicaoDeCompraEntity>().InsertOnSubmit(new ItemDeRequisicaoDeCompraEntity { IdRequisicaoDeCompra = requisicao.Id, NomeDoItem = "PARAFUSO <M8>", IdUnidadeDeMedida = unidade.Id, Quantidade = 1234.5m });
                db.SubmitChanges();

                // The last argument is a message for the page, and it is expected back as a
                // paragraph.
                var html = new AprovacaoDeRequisicaoDeCompraViewModel().GeraHtml("fazenda", uid.ToString(), usuario.Id, "Senha incorreta!");

                Assert.Contains("<h1>Requisição de compra " + requisicao.Id + "</h1>", html);
                Assert.Contains("<p>Solicitante: JOAO &amp; FILHOS</p>", html);
                Assert.Contains("<p>Senha incorreta!</p>", html);
                Assert.Contains("name=\"uidRequisicao\" value=\"" + uid + "\"", html);
                // The item row appears exactly when comItens is true. 1234.5 is shown as 1,234.50
                // and the angle brackets are escaped.
                Assert.Equal(comItens, html.Contains("<tr><td>PARAFUSO &lt;M8&gt;</td><td>UN</td><td>1,234.50</td></tr>"));
                Assert.DoesNotContain("template itens", html);
                Assert.DoesNotContain("{especificacao}", html);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Cases: a uid that does not parse as a Guid stops the order page. A valid order with user
        /// id -1 stops it on the user. A well-formed uid matching no requisition stops the
        /// requisition page.
        /// </summary>
        [Theory]
        [InlineData("ordem", "nao-e-guid", true, "Ordem não encontrada!")]
        [InlineData("ordem", null, false, "Usuário não encontrado!")]
        [InlineData("requisicao", "00000000-0000-0000-0000-000000002050", true, "Requisição não encontrada!")]
        public void AMissingDocumentOrUserStopsThePage(string pagina, string uidDado, bool usuarioExiste, string mensagem)
        {
            var uid = Guid.NewGuid();
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var usuario = new UsuarioEntity { Nome = "DIANA", Senha = "x", Ativo = true };
                db.GetTable<UsuarioEntity>().InsertOnSubmit(usuario);
                db.GetTable<OrdemDeCompraEntity>().InsertOnSubmit(new OrdemDeCompraEntity { Uid = uid, IdEmpresa = 1, IdMoeda = 1, DataDeElaboracao = new DateTime(2050, 5, 1) });
                db.SubmitChanges();
                // -1 is used as a user id that matches no row.
                var idUsuario = usuarioExiste ? usuario.Id : -1;
                var texto = uidDado ?? uid.ToString();

                // Record.Exception returns null when nothing is thrown. erro?.Message is then null
                // and cannot equal the expected message.
                var erro = pagina == "ordem"
                    ? Record.Exception(() => new AprovacaoDeOrdemDeCompraViewModel().GeraHtml("fazenda", texto, idUsuario, null))
                    : Record.Exception(() => new AprovacaoDeRequisicaoDeCompraViewModel().GeraHtml("fazenda", texto, idUsuario, null));

                Assert.Equal(mensagem, erro?.Message);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
