/*
 * Renders the supplier's upload page for a fleet service order and checks its content. The test
 * seeds a client, a supplier and an order with a fresh uid, then calls the view model with the uid
 * as text. The work unit is opened on the test database without a session and finalized in
 * finally.
 */
using System;
using DataAccess.Context;
using DataAccess.Entity;
using Tests.DataAccess;
using WebDocumentos.ViewModel;
using Xunit;

namespace Tests.WebDocumentos
{
    /// <summary>
    /// The supplier's upload page of a fleet service order, filled from the order read by its uid.
    /// </summary>
    [Collection("MariaDB")]
    public class AnexosDaOrdemDeServicoTests
    {
        [Fact]
        public void TheUploadPageShowsTheOrderAndOpensOnlyTheFieldsTheOrderAsksFor()
        {
            var uid = Guid.NewGuid();
            // Opens the work unit that WorkingUnit.GetDb and the view model use. The finally block
            // closes it even when an assertion fails.
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var cliente = new ClienteFornecedorEntity { Nome = "PREFEITURA", Juridica = true, IsCliente = true, Ativo = true };
                // The ampersand in the name and the 14-digit CNPJ are checked below: the ampersand
                // comes out escaped and the CNPJ formatted.
                var fornecedor = new ClienteFornecedorEntity { Nome = "AUTO PECAS & CIA", Cnpj = "12345678000195", Juridica = true, IsFornecedor = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertAllOnSubmit(new[] { cliente, fornecedor });
                db.SubmitChanges();
                db.GetTable<OrdemDeServicoFrotasEntity>().InsertOnSubmit(new OrdemDeServicoFrotasEntity
                {
                    Uid = uid, Numero = 4521, DataDaEntrada = new DateTime(2026, 3, 2), IdCliente = cliente.Id, IdFornecedor = fornecedor.Id,
                    ValorBrutoPecas = 1200.5m, ValorLiquidoPecas = 1100m, IsExigePdf = true, IsFornecedorEmiteBoleto = true
                });
                db.SubmitChanges();

                // The order is looked up by its uid string.
                var html = new AnexosDaOrdemDeServicoDORNEVOViewModel().GeraHtml("fazenda", uid.ToString(), null);

                Assert.Contains("<h1>Ordem de serviço 4521</h1>", html);
                Assert.Contains("AUTO PECAS &amp; CIA (12.345.678/0001-95)", html);
                // Amounts use a comma thousands separator and two decimals. Services has no value,
                // so its paragraph is empty, and the total equals the gross parts value of
                // 1200.50, not the net 1100.
                Assert.Contains("<p>Peças: 1,200.50</p>", html);
                Assert.Contains("<p>Serviços: </p>", html);
                Assert.Contains("<p>Total: 1,200.50</p>", html);
                // IsExigePdf opens only the parts PDF input. The other upload fields stay inside
                // HTML comments. The boleto block is not commented out because
                // IsFornecedorEmiteBoleto is set.
                Assert.Contains("<p><label>NF peças (pdf) <input type=\"file\" name=\"NotaFiscalDePecasPdf\"></label></p>", html);
                Assert.Contains("<!-- NotaFiscalDePecasXml", html);
                Assert.Contains("<!-- NotaFiscalDeServicosPdf", html);
                Assert.Contains("<!-- NotaFiscalComplementar", html);
                Assert.DoesNotContain("<!-- BoletosBancarios", html);
                Assert.Contains("uidOrdemDeServico=" + uid, html);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
