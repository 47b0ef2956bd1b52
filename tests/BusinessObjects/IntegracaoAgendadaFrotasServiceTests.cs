/*
 * Builds a fleet-system database holding one billed service order and its quote, and registers it
 * as the only integration origin of a new client. It then runs one integration tick and checks
 * what was recorded: the order is imported, the origin and the reading each count one order, and
 * the reading has an exception whose text holds "não encontrado". The other origins are deleted
 * first because a tick reads every registered origin.
 */
using System;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class IntegracaoAgendadaFrotasServiceTests
    {
        [Fact]
        public void EachTickBringsInTheFleetSystemsNewOrdersAndRecordsTheReadingsExceptions()
        {
            const string banco = "veldevik_frotas_integracao";
            Ambiente.BancoDeFrotas(banco,
                "INSERT INTO ordem_servico (sequencia, numero, data_faturamento, situacao, cnpj_orgao_empenho, valor_pecas, valor_servicos, valor_total) VALUES (1, 7001, '2054-02-10', 'Faturada', '11444777000161', 300, 200, 500)",
                "INSERT INTO orcamento (sequencia, numero_os, numero_orcamento, cnpj_fornecedor, valor_pecas, valor_servicos, valor_total) VALUES (1, 7001, 1, '99888777000166', 300, 200, 500)");

            var idCliente = Ambiente.NoBanco(db =>
            {
                // Only this test's origin is read: every origin's database is read in one go.
                db.GetTable<OrigemDeIntegracaoEntity>().DeleteAllOnSubmit(db.GetTable<OrigemDeIntegracaoEntity>().ToList());
                var cliente = new ClienteFornecedorEntity { Nome = "PREFEITURA COM FROTA", Cnpj = "22333444000181", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                // The origin points at the local server and at the database built above, with the
                // port and credentials the tick will use to read it.
                db.GetTable<OrigemDeIntegracaoEntity>().InsertOnSubmit(new OrigemDeIntegracaoEntity { IdCliente = cliente.Id, NomeDoServidor = "localhost", Porta = 3306, NomeDoBancoDeDados = banco, NomeDoUsuario = "veldevik", Senha = "veldevik", DiasVencimentoFaturas = 10 });
                new ParametroDeSistemaRepository().AtualizaParametro("DORNEVO_LEITURA_ATIVA", "1");
                return cliente.Id;
            });

            // Runs one tick synchronously, with null as its state argument.
            new IntegracaoAgendadaFrotasService(new Repositorio()).ExecutaIntegracao(null);

            Ambiente.NoBanco(db =>
            {
                Assert.Equal(1, db.GetTable<OrigemDeIntegracaoEntity>().Single(o => o.IdCliente == idCliente).NumeroDeOrdensDeServico);
                Assert.Equal(7001, db.GetTable<OrdemDeServicoFrotasEntity>().Single(o => o.IdCliente == idCliente).Numero);
                var leitura = db.GetTable<LeituraFrotasEntity>().Single(l => l.IdCliente == idCliente);
                Assert.Equal(1, leitura.NumeroDeOrdensDeServico);
                // Only a fragment of the description is checked, so any exception of this reading
                // whose text contains it will pass.
                Assert.Contains(db.GetTable<ExcecaoFrotasEntity>().Where(e => e.IdLeitura == leitura.Id).Select(e => e.Descricao).ToList(), d => d.Contains("não encontrado"));
                return 0;
            });
        }
    }
}
