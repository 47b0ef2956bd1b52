/*
 * Builds a fleet service order and a supplier invoice whose item points at that order's purchase
 * item, then runs one supplier return tick. It reads back the row the run wrote into the fleet
 * database's nota_fiscal_fornecedor table. The order and the invoice item are linked by the shared
 * value 905501, held in IdItemDeOrdemDeCompraPecas on the order and IdItemDeOrdemDeCompra on the
 * item. The invoice checkpoint is set just below the new invoice's Id, which places this invoice
 * right after it.
 */
using System;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Entity;
using DataAccess.Repository;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class RetornoFornecedoresFrotasServiceTests
    {
        [Fact]
        public void EachTickSendsTheSupplierInvoicesOfFleetOrdersToTheFleetSystem()
        {
            const string banco = "veldevik_frotas_fornecedores";
            Ambiente.BancoDeFrotas(banco);

            Ambiente.NoBanco(db =>
            {
                // Only this test's origin is written to.
                db.GetTable<OrigemDeIntegracaoEntity>().DeleteAllOnSubmit(db.GetTable<OrigemDeIntegracaoEntity>().ToList());
                // The CNPJ given here is one of the three keys the final query uses to find the
                // row sent to the fleet system.
                var cliente = new ClienteFornecedorEntity { Nome = "MUNICIPIO COM FROTA", Cnpj = "33444555000172", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                db.GetTable<OrigemDeIntegracaoEntity>().InsertOnSubmit(new OrigemDeIntegracaoEntity { IdCliente = cliente.Id, NomeDoServidor = "localhost", Porta = 3306, NomeDoBancoDeDados = banco, NomeDoUsuario = "veldevik", Senha = "veldevik", DiasVencimentoFaturas = 10 });
                // Numero 8055 is the service order number the final query matches as numero_os.
                db.GetTable<OrdemDeServicoFrotasEntity>().InsertOnSubmit(new OrdemDeServicoFrotasEntity { Uid = Guid.NewGuid(), IdCliente = cliente.Id, Numero = 8055, DataDaEntrada = new DateTime(2055, 1, 5), IdItemDeOrdemDeCompraPecas = 905501 });
                // The invoice is submitted on its own first so that its Id exists for the item's
                // IdNota and for the checkpoint below.
                var nota = new NotaFiscalDeCompraEntity { IdFornecedor = 1, IdAnoAgricola = 1, DataDeEmissao = new DateTime(2055, 1, 20), DataDeEntrada = new DateTime(2055, 1, 21), NumeroNotaFiscal = 5501 };
                db.GetTable<NotaFiscalDeCompraEntity>().InsertOnSubmit(nota);
                db.SubmitChanges();
                // The item's ValorFinalLiquido of 420.50 is the value expected in the fleet
                // database.
                db.GetTable<ItemDeNotaFiscalDeCompraEntity>().InsertOnSubmit(new ItemDeNotaFiscalDeCompraEntity { IdNota = nota.Id, Quantidade = 1m, IdItemDeOrdemDeCompra = 905501, ValorFinalLiquido = 420.50m });
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("DORNEVO_RETORNO_FORNECEDORES_ATIVO", "1");
                // Storing nota.Id - 1 as the last invoice id puts this invoice right after the
                // checkpoint; for example, an Id of 12 stores "11".
                parametros.AtualizaParametro("DORNEVO_ID_ULTIMA_NF_FORNECEDOR_RETORNADA", (nota.Id - 1).ToString());
                return 0;
            });

            // The tick is run once, with null.
            new RetornoFornecedoresFrotasService().ExecutaRetorno(null);

            // The query returns a single column, and Convert.ToDecimal turns it into the decimal
            // that is compared with the item's 420.50.
            Assert.Equal(420.50m, Convert.ToDecimal(Ambiente.NoBancoDeFrotas(banco, "SELECT valor FROM nota_fiscal_fornecedor WHERE cnpj = '33444555000172' AND numero_os = '8055' AND numero_nota = '5501'")));
            // The payments' and cancellations' checkpoints advance only when the whole run commits.
            Assert.NotNull(Ambiente.NoBanco(db => new ParametroDeSistemaRepository().ValorDeParametro("DORNEVO_ID_ULTIMA_TRANSACAO_FORNECEDOR_RETORNADA")));
        }
    }
}
