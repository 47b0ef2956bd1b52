/*
 * One integration test for the purchase requisitions list. A first unit of work, opened without a
 * session, creates a profile, a user, a company and the user's access to that company through
 * Repositorio. It then writes the requisition, orders, invoice and delivery rows straight through
 * the data context and creates a session for that user. A second unit is opened with that
 * session's id to run RequisicoesDeComprasReader. The session is removed after that unit is
 * finalized.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The purchase requisitions list read through the views that count a requisition's items by
    /// approval and receipt and give its last order and delivery.
    /// </summary>
    [Collection("MariaDB")]
    public class VisoesDeComprasTests
    {
        [Fact]
        public void TheRequisitionsListTellsPurchaseAndDeliveryInProgressAndTheLastOrderAndDeliveryDates()
        {
            // Declared outside the first try so both values are still in scope for the second unit
            // of work.
            int idRequisicao;
            global::Domain.dto.Session sessao;
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var perfil = new PerfilBO { Nome = "COMPRAS 2050" };
                repositorio.Perfis.SalvaPerfil(perfil);
                // Saved so the profile has an id before the user refers to it.
                repositorio.SubmitChanges();
                var usuario = new UsuarioBO { Nome = "REQUISICOES 2050", Senha = "x", IdPerfil = perfil.Id, Ativo = true, Repositorio = repositorio };
                repositorio.Usuarios.SalvaUsuario(usuario);
                var empresa = new EmpresaBO { Nome = "FAZENDA REQUISICOES 2050", CnpjCpf = "33.333.333/0001-33", Ativa = true };
                repositorio.Empresas.SalvaEmpresa(empresa);
                // The user and company need ids before the access permission that links them is
                // saved.
                repositorio.SubmitChanges();
                repositorio.PermissoesDeAcessoAEmpresas.SalvaPermissoesDoUsuario(usuario.Id, new[] { new PermissaoDeAcessoAEmpresaBO { IdEmpresa = empresa.Id, IdUsuario = usuario.Id } });
                repositorio.SubmitChanges();

                // Two items: the first taken whole into an approved order and partly delivered, the
                // second only into a cancelled order.
                var db = WorkingUnit.GetDb();
                var requisicao = new RequisicaoDeCompraEntity { Data = new DateTime(2050, 1, 3), IdEmpresa = empresa.Id, IdUsuario = usuario.Id, SituacaoDaRequisicao = "Aprovada", Titulo = "PECAS 2050" };
                db.GetTable<RequisicaoDeCompraEntity>().InsertOnSubmit(requisicao);
                db.SubmitChanges();
                var alta = new ItemDeRequisicaoDeCompraEntity { IdRequisicaoDeCompra = requisicao.Id, NomeDoItem = "FILTRO", IdUnidadeDeMedida = 1, Quantidade = 10m, Prioridade = "Alta" };
                var normal = new ItemDeRequisicaoDeCompraEntity { IdRequisicaoDeCompra = requisicao.Id, NomeDoItem = "CORREIA", IdUnidadeDeMedida = 1, Quantidade = 4m, Prioridade = "Normal" };
                // Both orders use fixed supplier and currency ids of 1. No rows for those ids are
                // written here.
                var aprovada = new OrdemDeCompraEntity { IdEmpresa = empresa.Id, IdFornecedor = 1, IdMoeda = 1, DataDeElaboracao = new DateTime(2050, 2, 1), Situacao = 1 };
                var cancelada = new OrdemDeCompraEntity { IdEmpresa = empresa.Id, IdFornecedor = 1, IdMoeda = 1, DataDeElaboracao = new DateTime(2050, 3, 1), Situacao = 4 };
                db.GetTable<ItemDeRequisicaoDeCompraEntity>().InsertAllOnSubmit(new[] { alta, normal });
                db.GetTable<OrdemDeCompraEntity>().InsertAllOnSubmit(new[] { aprovada, cancelada });
                db.SubmitChanges();
                var itemAprovado = new ItemDeOrdemDeCompraEntity { IdOrdem = aprovada.Id, Discriminacao = "FILTRO", IdUnidadeDeMedida = 1, Quantidade = 10m };
                var itemCancelado = new ItemDeOrdemDeCompraEntity { IdOrdem = cancelada.Id, Discriminacao = "CORREIA", IdUnidadeDeMedida = 1, Quantidade = 4m };
                // The invoice's entry date, not its emission date, is the date later expected as
                // the last delivery.
                var nota = new NotaFiscalDeCompraEntity { IdFornecedor = 1, IdAnoAgricola = 1, DataDeEmissao = new DateTime(2050, 2, 9), DataDeEntrada = new DateTime(2050, 2, 10), NumeroNotaFiscal = 2050 };
                db.GetTable<ItemDeOrdemDeCompraEntity>().InsertAllOnSubmit(new[] { itemAprovado, itemCancelado });
                db.GetTable<NotaFiscalDeCompraEntity>().InsertOnSubmit(nota);
                db.SubmitChanges();
                var itemDaNota = new ItemDeNotaFiscalDeCompraEntity { IdNota = nota.Id, Quantidade = 4m };
                // These origin rows link each order item to the requisition item it came from.
                // This is how the orders reach the requisition.
                db.GetTable<OrigemDeItemDeOrdemDeCompraEntity>().InsertAllOnSubmit(new[]
                {
                    new OrigemDeItemDeOrdemDeCompraEntity { IdItemDeOrdem = itemAprovado.Id, IdItemDeRequisicao = alta.Id, Quantidade = 10m },
                    new OrigemDeItemDeOrdemDeCompraEntity { IdItemDeOrdem = itemCancelado.Id, IdItemDeRequisicao = normal.Id, Quantidade = 4m }
                });
                db.GetTable<ItemDeNotaFiscalDeCompraEntity>().InsertOnSubmit(itemDaNota);
                db.SubmitChanges();
                // Only 4 of the approved item's 10 are delivered, so delivery stays partial.
                db.GetTable<EntregaDeCompraEntity>().InsertOnSubmit(new EntregaDeCompraEntity { IdItemDeOrdemDeCompra = itemAprovado.Id, Origem = 1, IdOrigem = itemDaNota.Id, Quantidade = 4m, PrecoUnitario = 1m });
                db.SubmitChanges();
                idRequisicao = requisicao.Id;

                var credenciais = new CredenciaisDeUsuario { NomeDoBancoDeDados = BancoDeTestes.Nome, NomeDoUsuario = usuario.Nome, NomeDoComputadorCliente = "PC", NomeDoUsuarioNoWindows = "teste" };
                // The session is created before this first unit ends and is used to open the
                // second one.
                sessao = SessionController.CreateSession(BancoDeTestes.Nome, usuario, credenciais);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            // The read runs in a fresh unit tied to the session, apart from the unit that wrote
            // the rows.
            WorkingUnit.Init(sessao.SessionId);
            try
            {
                // An empty filter. The result is narrowed below by the requisition id.
                var lista = new RequisicoesDeComprasReader().ListaRequisicoes(new FiltroDeRequisicoesDeComprasDTO());

                var item = lista.Itens.Single(i => i.IdRequisicao == idRequisicao);
                // Two items, of which only FILTRO has Alta priority.
                Assert.Equal(2, item.NumeroDeItens);
                Assert.Equal(1, item.NumeroDeItensComPrioridadeAlta);
                Assert.Equal("Em andamento", item.SituacaoDaCompra);
                Assert.Equal("Em andamento", item.SituacaoDaEntrega);
                // The cancelled order is dated a month later, yet the approved order's date is the
                // one reported.
                Assert.Equal(new DateTime(2050, 2, 1), item.DataDaUltimaOrdem.Value.Date);
                // This matches the invoice's entry date, not its emission date the day before.
                Assert.Equal(new DateTime(2050, 2, 10), item.DataDaUltimaEntrega.Value.Date);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
                // The session is removed after the unit that used it has been finalized.
                SessionController.RemoveSession(sessao);
            }
        }
    }
}
