/*
 * Integration tests, run against the test MariaDB database, for the fleet integration settings and
 * the fleet work orders. Each test opens a working unit without a session on the test database and
 * closes it in a finally block, so the unit is released even when an assertion fails. The first
 * test saves the settings twice and changes a counter directly in the table between the two saves.
 * This shows that the second save deletes the origins dropped from the list and leaves the counter
 * of a kept origin alone. The second test writes a work order with one quote through the
 * repository, then reads it back by its Uid and by the quote's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Compras;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The fleet-system integration: its settings saved from the screen and read back, and the
    /// work orders brought in read back with their quotes.
    /// </summary>
    [Collection("MariaDB")]
    public class FrotasTests
    {
        [Fact]
        public void SavedIntegrationSettingsReadBackAndAnOriginLeftOutIsDeletedWhileAKeptOneKeepsItsReadingCounter()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                // Client 8101 gets a full connection and is kept. Client 8102 gets only a server
                // and port, which is enough to be saved and then removed.
                var origem = new ParametrosDeIntegracaoFrotasDTO.Origem { IdCliente = 8101, NomeDoServidor = "localhost", Porta = 3306, NomeDoBancoDeDados = "dornevo", NomeDoUsuario = "u", Senha = "s", DiasVencimentoFaturas = 10 };
                var removida = new ParametrosDeIntegracaoFrotasDTO.Origem { IdCliente = 8102, NomeDoServidor = "localhost", Porta = 3306 };
                new ParametrosDeIntegracaoFrotasRepository().SalvaParametros(new ParametrosDeIntegracaoFrotasDTO { RetornoClientesAtivo = true, IntervaloEntreRetornosClientes = 15, Origens = new List<ParametrosDeIntegracaoFrotasDTO.Origem> { origem, removida } });

                // The settings are read back instead of reusing the saved DTO, because the read
                // gives each origin its stored Id, which the direct table update below needs.
                var salvos = new ParametrosDeIntegracaoFrotasReader().ConsultaParametros();
                var mantida = salvos.Origens.Single(o => o.IdCliente == 8101);
                // The counter is set on the entity itself, bypassing the repository. Since salvos
                // was read before this change, the final check shows that saving salvos again
                // leaves the 40 in place.
                WorkingUnit.GetDb().GetTable<global::DataAccess.Entity.OrigemDeIntegracaoEntity>().Single(o => o.Id == mantida.Id).NumeroDeOrdensDeServico = 40;
                WorkingUnit.GetDb().SubmitChanges();
                // Dropping 8102 from the list is what the next save has to turn into a delete.
                salvos.Origens.RemoveAll(o => o.IdCliente == 8102);
                // Only the flag changes. IntervaloEntreRetornosClientes stays untouched, so it
                // must still read 15 after the save.
                salvos.RetornoClientesAtivo = false;
                new ParametrosDeIntegracaoFrotasRepository().SalvaParametros(salvos);

                var lidos = new ParametrosDeIntegracaoFrotasReader().ConsultaParametros();
                Assert.False(lidos.RetornoClientesAtivo);
                Assert.Equal(15, lidos.IntervaloEntreRetornosClientes);
                Assert.DoesNotContain(lidos.Origens, o => o.IdCliente == 8102);
                Assert.Equal(40, lidos.Origens.Single(o => o.IdCliente == 8101).NumeroDeOrdensDeServico);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void WorkOrdersBroughtInReadBackByUidAndByQuoteWithTheirQuotes()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                // The order has Sequencia 7 and its quote has Sequencia 3, so the assertions can
                // tell which value ends up in SequenciaDeOrcamento.
                var ordem = new OrdemDeServicoFrotasBO { IdCliente = 8201, NumeroDaOS = 512, Medicao = 2, DataDeFaturamento = new DateTime(2024, 5, 6), SituacaoOS = "Faturada", ValorDasPecas = 300m, ValorDosServicos = 200m, ValorTotal = 500m, Sequencia = 7 };
                ordem.AdicionaOrcamento(new OrdemDeServicoFrotasBO.Orcamento { IdCliente = 8201, NumeroDaOS = 512, Medicao = 2, NumeroDoOrcamento = 1, CnpjDoFornecedor = "11222333000144", ValorDasPecas = 300m, ValorDosServicos = 200m, ValorTotal = 500m, Sequencia = 3 });
                new Repositorio().OrdensDeServicosFrotas.IncluiOrdens(new[] { ordem });
                // Submitted here so that the table lookup below finds the new row.
                WorkingUnit.GetDb().SubmitChanges();

                // Found by IdCliente 8201, a client id that no other test here writes. The Uid is
                // not set by the test, so it has to be read back from the row.
                var uid = WorkingUnit.GetDb().GetTable<global::DataAccess.Entity.OrdemDeServicoFrotasEntity>().Single(o => o.IdCliente == 8201).Uid;
                // ConsultaOrdem takes the Uid as a string.
                var lida = new OrdemDeServicoFrotasRepository().ConsultaOrdem(uid.ToString());
                var doOrcamento = new OrdemDeServicoFrotasRepository().ConsultaOrdemDoOrcamento(lida.Orcamentos.Single().Id);

                Assert.Equal(512, lida.NumeroDaOS);
                Assert.Equal(300m, lida.ValorDasPecas);
                // The read order's SequenciaDeOrcamento is 3, the quote's Sequencia, not the 7 of
                // the order.
                Assert.Equal(3, lida.SequenciaDeOrcamento);
                // Looking up by the quote's Id leads back to the same order.
                Assert.Equal(lida.Id, doOrcamento.Id);
                Assert.Equal("11222333000144", doOrcamento.Orcamentos.Single().CnpjDoFornecedor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
